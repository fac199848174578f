/*
 * Drives the hero detail screen. Set stores the hero in vo and fills the stars, stats, experience,
 * skill texts and quick-evolve hint. It reloads the Spine model when the model's name differs from
 * Hero_ plus CardId. The asset loads asynchronously through ResManager, and the callback applies
 * it only if vo still has the requested CardId. HeroResLoaded then renames the model, which is
 * what later Set calls compare against. Show resets the scroll bar and, if level data is not yet
 * read, reads it before filling the experience bar. Clicking the model plays a random animation
 * other than the previous one and shows a quote for three seconds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 卡片详情界面.
/// </summary>
public class HeroCardDetailView : BaseView
{
    #region 组件

    /// <summary>
    /// 按钮回调事件.
    /// </summary>
    public StringDelegate onClickBtn;

    /// <summary>
    /// 卡片信息.
    /// </summary>
    public HeroConfig vo;

    /// <summary>
    /// 升级按钮.
    /// </summary>
    public GameObject upgradeBtn;

    /// <summary>
    /// 进化按钮.
    /// </summary>
    public GameObject evolveBtn;

    /// <summary>
    /// 快速进化提示
    /// </summary>
    public UISprite evolveTipSp;

    /// <summary>
    /// 技能强化按钮.
    /// </summary>
    public GameObject upgradeSkillBtn;

    /// <summary>
    /// 帮助按钮.
    /// </summary>
    public GameObject skillHelpBtn;

    /// <summary>
    /// 展示按钮.
    /// </summary>
    public GameObject LianxieBtn;

    /// <summary>
    /// 出售按钮.
    /// </summary>
    public GameObject ResouceBtn;

    /// <summary>
    /// 按钮根节点.
    /// </summary>
    public GameObject btnRoot;

    /// <summary>
    /// 金币数额控件.
    /// </summary>
    public GameObject CoinObj;

    /// <summary>
    /// 星级.
    /// </summary>
    private List<UISprite> star;

    /// <summary>
    /// 经验条.
    /// </summary>
    private UISlider expSlider;

    /// <summary>
    /// 经验.
    /// </summary>
    private UILabel expLabel;


    /// <summary>
    /// 技能等级.
    /// </summary>
    private UILabel skillLevelLabel;

    /// <summary>
    /// 技能强化金币.
    /// </summary>
    private UILabel skillCoinLabel;
    #region 英雄数值标签

    /// <summary>
    /// 等级.
    /// </summary>
    private UILabel levelLabel;

    /// <summary>
    /// 阵营.
    /// </summary>
    private UILabel jobLabel;

    /// <summary>
    /// 攻击.
    /// </summary>
    private UILabel attackLabel;

    /// <summary>
    /// 暴击.
    /// </summary>
    private UILabel critLabel;

    /// <summary>
    /// 攻击速度.
    /// </summary>
    private UILabel attackSpeedLabel;

    /// <summary>
    /// 生命.
    /// </summary>
    private UILabel hpLabel;

    #endregion

    /// <summary>
    /// 角色名.
    /// </summary>
    private UILabel nameLabel;
    private UILabel leadLabel;
    private UILabel fightLabel;


    /// <summary>
    /// 主技能简介文本.
    /// </summary>
    public UILabel skillTexinglabel;

    /// <summary>
    /// CD.
    /// </summary>
    public UILabel skillCdlabel;

    /// <summary>
    /// 队长技能简介文本.
    /// </summary>
    private UILabel skillDetailLabel1;

    /// <summary>
    /// 辅助技能简介文本.
    /// </summary>
    private UILabel skillDetailLabel2;

    /// <summary>
    /// 模型根节点.
    /// </summary>
    private GameObject model;

    /// <summary>
    /// 模型.
    /// </summary>
    public SkeletonAnimation modelAnim;

    #endregion

    /// <summary>
    /// 下滑控制条.
    /// </summary>
    private UIScrollBar bar;

    public int step;
    public UIScrollBar myScrollBar;

    /// <summary>
    /// Holds the index, 0 to 3, of the last animation a click played. It starts at 0, so the first
    /// click never picks Attack.
    /// </summary>
    public int CurrentAniIndex;

    public HeroCardDetailView(GameObject go)
        : base(go)
    {
    }

    public UILabel talkLab;
    public GameObject taleObj;
    public UISprite resourceBtnSp; // 分解按钮的图片

    /// <summary>
    /// 初始化静态.
    /// </summary>
    protected override void InitStatic()
    {
        this.model = this.mTrans.Find("Hero/Model").gameObject;
        MouseClickEvent.Get(this.mTrans.Find("Hero/Model/ModelClick").gameObject, 1).onClick = OnClickModel;
        this.modelAnim = this.model.GetComponent<SkeletonAnimation>();
        this.jobLabel = this.mTrans.Find("Hero/Job/Label").GetComponent<UILabel>();
        this.attackLabel = this.mTrans.Find("Hero/Attack/Label").GetComponent<UILabel>();
        this.attackSpeedLabel = this.mTrans.Find("Hero/AttackSpeed/Label").GetComponent<UILabel>();
        this.hpLabel = this.mTrans.Find("Hero/HP/Label").GetComponent<UILabel>();
        this.levelLabel = this.mTrans.Find("Hero/Level").GetComponent<UILabel>();
        this.nameLabel = this.mTrans.Find("Hero/NameLab").GetComponent<UILabel>();
        this.leadLabel = this.mTrans.Find("Hero/LeadLab").GetComponent<UILabel>();
        this.fightLabel = this.mTrans.Find("Hero/FightLab").GetComponent<UILabel>();
        // The quote bubble starts hidden, and OnClickModel shows it.
        taleObj = this.mTrans.Find("Hero/Talk").gameObject;
        taleObj.SetActive(false);
        this.talkLab = this.mTrans.Find("Hero/Talk/Label").GetComponent<UILabel>();

        this.bar = this.mTrans.Find("ClipView/ScrollBar").GetComponent<UIScrollBar>();

        Transform panel = this.mTrans.Find("ClipView/Panel");

        this.btnRoot = panel.Find("Hero/Btn").gameObject;
        this.upgradeBtn = this.btnRoot.transform.Find("Upgrade").gameObject;
        this.evolveBtn = this.btnRoot.transform.Find("Evolve").gameObject;
        // The quick-evolve hint is toggled through its alpha in Set, not through activation.
        this.evolveTipSp = this.btnRoot.transform.Find("Evolve/TipSp").GetComponent<UISprite>();      
        this.upgradeSkillBtn = this.btnRoot.transform.Find("UpgradeSkill").gameObject;
        this.skillHelpBtn = this.btnRoot.transform.Find("SkillHelp").gameObject;
        LianxieBtn = panel.Find("Hero/Showlian").gameObject;
        ResouceBtn = panel.Find("Hero/resourceBtn").gameObject;
        resourceBtnSp = ResouceBtn.transform.Find("Sprite").GetComponent<UISprite>();
        this.star = new List<UISprite>();
        for (int i = 0; i < 5; i++)
        {
            this.star.Add(panel.Find("Hero/Star/star" + i).GetComponent<UISprite>());
        }

        // Star slot 0 is always lit. Set rewrites only slots 1 to 4.
        this.star[0].spriteName = "star1";

        this.expSlider = panel.Find("Hero/ExpBar").GetComponent<UISlider>();
        this.expLabel = panel.Find("Hero/ExpBar/Label").GetComponent<UILabel>();

        this.skillLevelLabel = panel.Find("Hero/Skill/Level").GetComponent<UILabel>();
        this.skillTexinglabel = panel.Find("Hero/Skill/Panel1/Texing").GetComponent<UILabel>();
        this.skillCdlabel = panel.Find("Hero/Skill/CD").GetComponent<UILabel>();
        this.skillCoinLabel = panel.Find("Hero/Skill/Coin").GetComponent<UILabel>();

        this.skillDetailLabel1 = panel.Find("Skill/LeaderSkill/Detail/Label").GetComponent<UILabel>();
        this.skillDetailLabel2 = panel.Find("Skill/AssistSkill/Detail/Label").GetComponent<UILabel>();

        CoinObj = panel.Find("Hero/Skill/Coin").gameObject;
        // This is the same ScrollBar component as bar. Show resets it through bar, and Set writes
        // it through myScrollBar.
        myScrollBar = this.mTrans.Find("ClipView/ScrollBar").GetComponent<UIScrollBar>();
    }

    private void OnClickModel(GameObject source)
    {
        // Picks an index different from the previous one and resets the slots to setup pose so
        // attachment changes from the last clip are cleared. Attack, Skill and Win then queue a
        // looping Idle, while Walk loops until the next click.
        CurrentAniIndex = GetRandomValue(CurrentAniIndex);
        modelAnim.skeleton.SetSlotsToSetupPose();
        switch (CurrentAniIndex)
        {
            case 0:
                modelAnim.state.SetAnimation(0, "Attack", false);
                modelAnim.state.AddAnimation(0, "Idle", true, 0);
                break;
            case 1:
                modelAnim.state.SetAnimation(0, "Skill", false);
                modelAnim.state.AddAnimation(0, "Idle", true, 0);
                break;
            case 2:
                modelAnim.state.SetAnimation(0, "Walk", true);
                break;
            case 3:
                modelAnim.state.SetAnimation(0, "Win", false);
                modelAnim.state.AddAnimation(0, "Idle", true, 0);
                break;
        }
        taleObj.SetActive(true);
        // heroTalks is filled by Set, so Set must run before a click. The int Random.Range
        // excludes its maximum, so value is a valid index.
        int value = Random.Range(0, heroTalks.Length);
        talkLab.text = heroTalks[value];
        // The bubble hides after 3 seconds through hideTalk.
        LeanTween.delayedCall(3, hideTalk);
    }

    void hideTalk()
    {
        taleObj.SetActive(false);
    }
    private string[] heroTalks;

    int GetRandomValue(int currenIndex)
    {
        // The int Random.Range(0, 4) yields 0 to 3, and a repeat of the current index rerolls
        // recursively. With current 2, the result is 0, 1 or 3.
        var value = Random.Range(0, 4);
        if (currenIndex == value)
        {
            return GetRandomValue(currenIndex);
        }
        else
        {
            return value;
        }

    }

    /// <summary>
    /// 显示.
    /// </summary>
    /// <param name="isShow">是否显示.</param>
    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow)
        {
            this.bar.value = 0;
            // The model is moved to the 3D UI layer if it is not already there.
            if (this.model.layer != LayerMask.NameToLayer("3D UI"))
            {
                this.model.layer = LayerMask.NameToLayer("3D UI");
            }

            if (DataReader.skillLevelConfigList != null && this.vo != null)
            {
                // Skill cost is looked up at SkillKillLevel + 2, the same key Set uses, so skill
                // level 0 asks GetSkillLevelUpCoin(2).
                this.skillCoinLabel.text = DataReader.GetSkillLevelUpCoin(this.vo.SkillKillLevel + 2).ToString();
            }

            if (DataReader.levelDataConfig == null)
            {
                // The callback reads this.vo when it runs, so it shows whichever hero Set stored
                // last. The float cast gives a fractional fill, so Exp 50 of 200 is 0.25.
                DataReader.ReadLevelData(delegate(List<LevelDataConfig> data)
                {
                    if (this.vo != null)
                    {
                        this.expLabel.text = "英雄经验：" + this.vo.Exp + "/" +
                                             UIDataManager.Instance.GetLevelUpExp(this.vo.Level, this.vo.LvData.Quality);
                        this.expSlider.value = (float)this.vo.Exp/
                                               UIDataManager.Instance.GetLevelUpExp(this.vo.Level, this.vo.LvData.Quality);
                    }
                });
            }
        }
    }

    private void HeroResLoaded(ResLoader data)
    {
        //根据Resload信息判断是否下载成功(可根据需求决定是否重新去请求动态/静态库)
        if (data.loadError == false && (this.model.name != "Hero_" + this.vo.CardId))
        {
            // A failed load, or a model already named for this card, is skipped.
            GameObject obj;
            // WWW loads take the bundle's mainAsset, while other load types use gameObj directly.
            if (data.resType == ResLoader.RESTYPE.WWW)
            {
                obj = (GameObject) data.www.assetBundle.mainAsset;
            }
            else
            {
                obj = data.gameObj;
            }

            // HeroManager.MySkeletonAnimation is filled from the prefab's Model child when it was
            // left unset.
            if (obj.GetComponent<HeroManager>().MySkeletonAnimation == null)
            {
                obj.GetComponent<HeroManager>().MySkeletonAnimation =
                    obj.transform.FindChild("Model").GetComponent<SkeletonAnimation>();
            }

            var dataAsset = obj.GetComponent<HeroManager>().MySkeletonAnimation.skeletonDataAsset;
            // Only the skeleton data asset is copied into the existing modelAnim. Clear and Reset
            // then rebuild it, and the mix times are set on the rebuilt state, for example Attack
            // to Idle blending over 0.5 s.
            this.modelAnim.skeletonDataAsset = dataAsset;
            this.modelAnim.skeletonDataAsset.Clear();
            this.modelAnim.Reset();
            this.modelAnim.state.Data.SetMix("Attack", "Idle", 0.5f);
            this.modelAnim.state.Data.SetMix("Walk", "Idle", 0.5f);
            this.modelAnim.state.Data.SetMix("Skill", "Idle", 0.35f);
            this.modelAnim.state.Data.SetMix("Attack", "Walk", 0.2f);
            this.modelAnim.state.SetAnimation(0, "Idle", true);
            // The name Hero_ plus CardId marks this card's model as loaded for Set and for the
            // skip check above.
            this.model.name = "Hero_" + this.vo.CardId;
            this.model.SetActive(true);
            // Card id 40125 sits at x 0 and every other card at x 49, keeping the current y.
            float posx = this.vo.CardId == "40125" ? 0 : 49;
            this.model.transform.localPosition = new Vector3(posx, this.model.transform.localPosition.y, 0);
        }
    }

    /// <summary>
    /// 设置.
    /// </summary>
    /// <param name="vo">卡片VO.</param>
    public void Set(HeroConfig vo)
    {
        if (vo == null)
        {
            return;
        }

        this.vo = vo;

       var talks = vo.BaseData.HeroQuotations;
        // Quotes are split on a single backslash character.
        heroTalks = talks.Split(new[]{'\\'});

        // Only a different card triggers a load. The model stays hidden until HeroResLoaded
        // activates it.
        if (model.name != "Hero_" + vo.CardId)
        {
            //将当前模型设置为隐藏，等资源加载完成之后再显示
            model.SetActive(false);
            // loadCardId captures the requested id, so a late callback for a hero no longer shown
            // is dropped.
            string loadCardId = vo.CardId;
            ResManager.Instance.getHeorRes(vo.CardId, (res) =>
            {
                if (this.vo != null && this.vo.CardId == loadCardId)
                {
                    HeroResLoaded(res);
                }
            });
        }
        else
        {
            this.model.SetActive(true);
        }

        CardsQualityDataConfig levelData = vo.LvData;
        int quality = vo.LvData.Quality;
        // For a qualifying name, quality 4 is drawn as quality 5, giving 3 full stars instead of 2
        // plus star0. This is the same case CardItemView handles through starCount.
        if (Config.GetIsFirstCardName(vo.Name) && quality == 4)
            quality = 5;
        int starCount = (quality + 1) / 2;
        int maxStarCount = (vo.MaxQuality + 1) / 2;
        this.star[0].spriteName = "star1";
        for (int i = 1; i < 5; i++)
        {
            if (i < starCount)
            {
                this.star[i].spriteName = "star1";
            }
            else if (i == starCount && quality % 2 == 0)
            {
                this.star[i].spriteName = "star0";
            }
            else if (i < maxStarCount)
            {
                this.star[i].spriteName = "stardesat";
            }
            else
            {
                // Unlike CardItemView, slots beyond the maximum get an empty sprite name instead
                // of alpha 0.
                this.star[i].spriteName = string.Empty;
            }
        }

        this.fightLabel.text = "战斗力:" + vo.HeroFightNum();
        this.leadLabel.text = "领导力:" + vo.LvData.Leadership;
        this.nameLabel.text = vo.Name;

        // Level 0 is written back into the HeroConfig as 1, not just displayed as 1.
        if (vo.Level == 0)
        {
            vo.Level = 1;
        }
        this.levelLabel.text = "LV." + vo.Level + "/" + vo.LvData.MaxLv;


        if (DataReader.levelDataConfig != null)
        {
            this.expLabel.text = "英雄经验：" + vo.Exp + "/" + UIDataManager.Instance.GetLevelUpExp(vo.Level, vo.LvData.Quality);
            this.expSlider.value = (float)vo.Exp / UIDataManager.Instance.GetLevelUpExp(vo.Level, vo.LvData.Quality);
        }
        else
        {
            this.expLabel.text = string.Empty;
            this.expSlider.value = 0;
        }

        // Skill level is shown 1-based against hero level, so SkillKillLevel 4 at level 10 reads
        // 5/10.
        this.skillLevelLabel.text = (vo.SkillKillLevel + 1) + "/" + vo.Level;
        this.skillCdlabel.text = (vo.LvData.SkillKill != null) ? vo.LvData.SkillKill.SkillCD + "s" : string.Empty;
        if (DataReader.skillLevelConfigList != null)
        {
            this.skillCoinLabel.text = DataReader.GetSkillLevelUpCoin(vo.SkillKillLevel + 2).ToString();
        }
        else
        {
            this.skillCoinLabel.text = string.Empty;
        }

        this.jobLabel.text = Language.CountrySign[Mathf.Clamp(vo.Country - 1, 0, Language.CountrySign.Length - 1)];
        this.attackLabel.text = "攻击：" + vo.GetAtkData();
        this.attackSpeedLabel.text = "攻速：" + vo.CardsBattle.AttackTime + "秒";
        this.hpLabel.text = "生命：" + vo.GetHpData();


        if (vo.LvData.SkillKill != null)
        {
            var cost = vo.GetSkillKillData();
            string desc = vo.LvData.SkillKill.Desc;
            int count = 0;
            if (cost == null)
            {
                cost = new List<int>();
            }
            // Each value replaces its {n} placeholder with green-marked text, with count tracking
            // the index. A placeholder without a value stays as literal text.
            foreach (var i in cost)
            {
                desc = desc.Replace("{" + count + "}", "[32CD32]" + cost[count] + "[-]");
                count++;
            }

            skillTexinglabel.text = desc;
        }
        else
        {
            this.skillTexinglabel.text = string.Empty;
        }

        if (vo.LvData.SkillCaptain != null)
        {
            var cost = vo.GetSkillCaptionData();
            if (cost == null)
            {
                cost = new List<int>();
            }

            var desc = vo.LvData.SkillCaptain.Desc;
            int count = 0;
            foreach (int i in cost)
            {
                desc = desc.Replace("{" + count + "}", "[32CD32]" + cost[count] + "[-]");
                count++;
            }

            skillDetailLabel1.text = desc;
        }
        else
        {
            this.skillDetailLabel1.text = string.Empty;
        }

        if (vo.LvData.SkillVice != null)
        {
            var values = vo.GetSkillViceData();
            if (values == null)
            {
                values = new List<int>();
            }

            // The vice skill fills at most three placeholders through string.Format, with 0 for
            // any missing value.
            this.skillDetailLabel2.text = string.Format(vo.LvData.SkillVice.Desc, values.Count > 0 ? values[0] : 0,
                values.Count > 1 ? values[1] : 0, values.Count > 2 ? values[2] : 0);
        }
        else
        {
            this.skillDetailLabel2.text = string.Empty;
        }


        // myScrollBar is set to 10 when CardDetailMediator's current tab is Atlas.
        if (CardDetailMediator.Instance.currTab == CardDetailView.Tab.Atlas)
        {
            myScrollBar.value = 10;
        }

        // The hint is hidden by default. Materials are checked from last to first, and the hint
        // shows on the first one whose Level the hero meets and whose _id differs from HeadCard.
        // For example, hero level 20 against material level 25 keeps it hidden.
        evolveTipSp.alpha = 0;
        var baseHeroes = UITool.FindEvolveMaterials(vo);
        if (baseHeroes != null)
        {
            for (int i = baseHeroes.Count - 1; i >= 0; i--)
            {
                var baseHero = baseHeroes[i];
                if (vo.Level >= baseHero.Level && UIDataManager.Instance.HeadCard._id!=baseHero._id)
                {
                    
                   evolveTipSp.alpha = 1;

                    break;
                }
            }
        }
    }
}
