/*
 * Fills one paired-skill row: the skill name, an unlock line that compares the hero's star count
 * with openQuality, the partner hero's name, and the effect text. The star count is (Quality + 1)
 * / 2 with integer division, so qualities 3 and 4 both give 2 stars. In the effect text each {i}
 * placeholder in Desc is replaced, in order, by the i-th entry of Values wrapped in a colour tag.
 */
using System;
using UnityEngine;



    public class CardSkillItem : BaseView
    {
        public UILabel nameLab;
        public UILabel getLab;
        public UILabel desLab;
        public UILabel HPLab;
        public UILabel AttackLab;
        private String effectStr;
        private String openStr;
        private int openQuality;
        public CardSkillItem(GameObject go)
            : base(go)
        {
            nameLab = mTrans.Find("Namelab").GetComponent<UILabel>();
            getLab = mTrans.Find("GetLab").GetComponent<UILabel>();
            desLab = mTrans.Find("GetLab2").GetComponent<UILabel>();
            HPLab = mTrans.Find("HPLab").GetComponent<UILabel>();
            AttackLab = mTrans.Find("AttackLab").GetComponent<UILabel>();
            AttackLab.text = String.Empty;
        }

        protected override void InitStatic()
        {
        }

        protected override void AddEvent()
        {
        }
        public void setLianXieSkillItemConfig(LianXieSkillConfig parama,HeroConfig heroConfig)
        {
            CardsQualityDataConfig qaulityconfig = heroConfig.LvData;
            int star = (int) ((qaulityconfig.Quality + 1)/2);
            openStr = (star >= openQuality) ? "[32CD32](已解锁)[-]" : "[FF6A6A](未解锁)[-]";

            nameLab.text = parama.SkillName;
            getLab.color = Color.white;
            getLab.text = "[D15FEE]" + heroConfig.Name + openQuality + "星时解锁" + openStr + "[-]";
            desLab.text = "与武将[FF6A6A]"+parama.TargetHeroNameSt+"[-]同队时,获得";
            effectStr = parama.Desc;
            int eachi = 0;
            foreach (int vual in parama.Values)
            {
                effectStr = effectStr.Replace("{" + eachi + "}", "[32CD32]" + vual + "[-]");
                eachi = eachi + 1;
            }

            HPLab.text = effectStr;
            
        }



    }
