/*
 * Shows the skill panel of a hero. SetVO fills the active skill's level, cooldown, price and
 * description, then the captain and vice skill texts. For each of those two it also shows a
 * preview built from the same hero one quality higher, or a top-level note when the hero is
 * already at MaxQuality. The upgrade button only forwards its name through onClickBtn, and the
 * owner of the view does the upgrade.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

    public class CardSkillView : BaseView
    {
        public StringDelegate onClickBtn;

        public GameObject upgradeSkillBtn;

        public UILabel skillLevelLabel; // 技能等级
        public UILabel skillCdlabel;// 技能CD
        public UILabel skillCoinLabel;// 技能升级所需金币
        public UILabel skillDetailLabel1;// 技能的详细信息
        public UILabel skillDetailLabel2;// 统率技能的详细信息
        public UILabel nextSkillTongShuailabel;// 下一级统率的详细信息
        public UILabel skillTexinglabe; // 特性技能的详细信息
        public UILabel nextSkillTexinglabe; // 下一级的特性技能
        private HeroSimpleConfig simpleconfig;
        private HeroConfig nextVo;


        public CardSkillView(GameObject go) : base(go)
        {
        }

        protected override void InitStatic()
        {
            skillLevelLabel = mTrans.Find("Skill/HeroSkill/Level").GetComponent<UILabel>();
            skillCdlabel = mTrans.Find("Skill/HeroSkill/CD").GetComponent<UILabel>();
            skillCoinLabel = mTrans.Find("Skill/HeroSkill/Coin").GetComponent<UILabel>();
            skillDetailLabel1 = mTrans.Find("Skill/HeroSkill/Texing").GetComponent<UILabel>();
            upgradeSkillBtn = mTrans.Find("Skill/HeroSkill/Btn/UpgradeSkill").gameObject;
            skillTexinglabe = mTrans.Find("Skill/AssistSkill/Detail/Lab").GetComponent<UILabel>();
            nextSkillTexinglabe = mTrans.Find("Skill/AssistSkill/Detail/NextLabel").GetComponent<UILabel>();
            skillDetailLabel2 = mTrans.Find("Skill/LeaderSkill/Detail/Label").GetComponent<UILabel>();
            nextSkillTongShuailabel = mTrans.Find("Skill/LeaderSkill/Detail/NextLabel").GetComponent<UILabel>();
        }

        protected override void AddEvent()
        {
            MouseClickEvent.Get(upgradeSkillBtn).onClick = OnBtnClicked;
            MouseClickEvent.Get(upgradeSkillBtn).needCheckTime = false;
        }

        void OnBtnClicked(GameObject source)
        {
            switch (source.name)
            {
                case "UpgradeSkill":
                    if (this.onClickBtn != null)
                    {
                        this.onClickBtn(source.name);
                    }
                    break;
            }

        }

        public void SetVO(HeroConfig vo)
        {
            if (DataReader.skillLevelConfigList != null)
            {
                // Same cost lookup that the mediator charges: the shown level plus one. Without
                // the level table loaded, the label is left empty.
                this.skillCoinLabel.text = DataReader.GetSkillLevelUpCoin(vo.SkillKillLevel + 2).ToString();
            }
            else
            {
                this.skillCoinLabel.text = String.Empty;
            }

            // Shown as skill level over card level, for example "9/10" for SkillKillLevel 8 at
            // level 10.
            this.skillLevelLabel.text = (vo.SkillKillLevel + 1) + "/" + vo.Level;
            // A null SkillKill leaves the CD label empty.
            this.skillCdlabel.text = (vo.LvData.SkillKill != null) ? vo.LvData.SkillKill.SkillCD + "s" : String.Empty;

            if (vo.LvData.SkillKill != null)
            {
                List<int> skillKillV = vo.GetSkillKillData();
                String str = vo.LvData.SkillKill.Desc;
                int eachi = 0;
                if (skillKillV == null)
                {
                    skillKillV = new List<int>();
                }
                // The i-th value replaces {i} in Desc; placeholders without a value stay in the
                // text.
                foreach (int each in skillKillV)
                {

                    str = str.Replace("{" + eachi + "}", "[32CD32]" + skillKillV[eachi] + "[-]");
                    eachi = eachi + 1;
                }
                this.skillDetailLabel1.text = str;
            }
            else
            {
                this.skillDetailLabel1.text = String.Empty;
            }


            bool isMaxQulity = false;
            // Below MaxQuality, nextVo is a copy of the hero rebuilt at Quality + 1, used only for
            // the "next level" previews below.
            if (vo.LvData.Quality == vo.MaxQuality)
            {
                isMaxQulity = true;
            }
            else
            {
                isMaxQulity = false;
                simpleconfig = vo.HeroToSimlep();
                simpleconfig.Quality = vo.LvData.Quality + 1;
                nextVo = simpleconfig.GetHeroConfigFromSimple(true, 0);
            }
            if (vo.LvData.SkillCaptain != null)
            {
                 List<int> SkillCaptainV= vo.GetSkillCaptionData();
                if (SkillCaptainV == null)
                {
                    SkillCaptainV = new List<int>();
                }
                int value1 = vo.LvData.SkillCaptain.Value1;
                int value2 = vo.LvData.SkillCaptain.Value2;
                // When both values are nonzero the description is formatted with both. Otherwise
                // the single nonzero one is used: Value1 0 and Value2 15 formats with 15.
                int value3 = (value1 == 0) ? value2 : value1;
                String descStr =  UITool.GetSkillCaptainDesc(vo.Name);
                if (value1 != 0 && value2 != 0)
                {
                    this.skillDetailLabel2.text = string.Format(descStr, value1,value2);
                }
                else
                {
                    this.skillDetailLabel2.text = string.Format(descStr, value3);
                }





                if (isMaxQulity)
                {
                    this.nextSkillTongShuailabel.text = "[32CD32]已升到最高级[-]";
                }
                else
                {
                    SkillCaptainV = nextVo.GetSkillCaptionData();
                    value1 = nextVo.LvData.SkillCaptain.Value1;
                     value2 = nextVo.LvData.SkillCaptain.Value2;
                    value3 = (value1 == 0) ? value2 : value1;
                    descStr = UITool.GetSkillCaptainDesc(nextVo.Name);
                    if (SkillCaptainV == null)
                    {
                        SkillCaptainV = new List<int>();
                    }
                    if (value1 != 0 && value2 != 0)
                    {
                        this.nextSkillTongShuailabel.text = "[9966FF]下一等级 :[-]" + "[32CD32]" + string.Format(descStr, value1, value2) + "[-]";
                    }
                    else
                    {
                        this.nextSkillTongShuailabel.text = "[9966FF]下一等级 :[-]" + "[32CD32]" + string.Format(descStr, value3) + "[-]";
                    }

                }

            }
            else
            {

                this.skillDetailLabel2.text = String.Empty;
                this.nextSkillTongShuailabel.text = String.Empty;
            }


            if (vo.LvData.SkillVice != null)
            {
                 List<int> SkillViceV=vo.GetSkillViceData();
                if (SkillViceV == null)
                {
                    SkillViceV= new List<int>();
                }
                // Up to three vice values fill {0}..{2}; missing entries are formatted as 0.
                skillTexinglabe.text = String.Format(vo.LvData.SkillVice.Desc, (SkillViceV.Count > 0) ? SkillViceV[0] : 0, (SkillViceV.Count > 1) ? SkillViceV[1] : 0, (SkillViceV.Count > 2) ? SkillViceV[2] : 0); ;
                if (isMaxQulity)
                {
                    nextSkillTexinglabe.text = "[32CD32]已升到最高级[-]";
                }
                else
                {
                    SkillViceV = nextVo.GetSkillViceData();

                    if (SkillViceV == null)
                    {
                        SkillViceV = new List<int>();
                    }
                    // The preview uses nextVo's own SkillVice description and values at the next
                    // quality.
                    nextSkillTexinglabe.text = "[9966FF]下一等级 :[-]" + "[32CD32]" + String.Format(nextVo.LvData.SkillVice.Desc, (SkillViceV.Count > 0) ? SkillViceV[0] : 0, (SkillViceV.Count > 1) ? SkillViceV[1] : 0, (SkillViceV.Count > 2) ? SkillViceV[2] : 0) + "[-]";
                    
                }
            }
            else
            {
                skillTexinglabe.text = String.Empty;
                nextSkillTexinglabe.text = String.Empty;
            }
        }
    }
