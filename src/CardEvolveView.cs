/*
 * Shows a card evolution screen. When the main card slot changes, OnMainCardChange fills the
 * current and next-quality stat and skill labels, works out the coin cost, and looks for an
 * evolution material, keeping its id in materialIDs. OnBtnClicked checks that there is a main
 * card, a material and enough coin before it sends the evolve request, and on success it swaps the
 * slots to show the evolved card. Show loads the cost table on first display and prices it from
 * currLevelData, so a card picked before the table arrives still gets a price. MoeveDetailPanel
 * slides the property panel up or down with LeanTween, changing direction on each click.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CardEvolveView : BaseView
{
    /// <summary> 当前主卡</summary>
    public CardItemView mainCard;
    /// <summary>
    /// Step in local units for each slide of the property panel; also the clip offset target when
    /// sliding up.
    /// </summary>
    private float moveDistance=120;
    public StringDelegate onClickBtn;


    /// <summary>
    /// Rebuilt copy of the selected main card; null means nothing is selected, and the evolve
    /// handler then refuses to run.
    /// </summary>
    private HeroConfig mainVO;
    /// <summary>
    /// The evolved card, looked up in the bag by the main card's id after a successful request.
    /// </summary>
    private HeroConfig effectVO;
    /// <summary> 用来显示素材卡</summary>
    private HeroConfig materialShowVO;
    /// <summary> 材料卡</summary>
    private HeroConfig materialVO;
    private GameObject confirmBtn;
    private CardGridItem materialCard;
    private CardItemView effectCard;
    private UISprite mask;

    private UILabel confirmBtnLabel;

    private UILabel currHp;
    private UILabel nextHp;

    private UILabel currATK;
    private UILabel nextATK;

    private UILabel currSkill;
    private UILabel nextSkill;

    private UILabel currSkill2;
    private UILabel nextSkill2;
    private UILabel costCoin;


    /// <summary> 筛选用到的数组 </summary>
    private List<int> filterIndex = new List<int>();
    /// <summary> 筛选用到的数组 </summary>
    private List<string> filterCardId = new List<string>();
    /// <summary> 提交服务器的数组 </summary>
    private List<string> materialIDs = new List<string>();
    /// <summary> 失败提示的信息 </summary>
    private string evolveFailTips;
    /// <summary> 特性技描述 </summary>
    public UILabel skillDetailLabel2;
    /// <summary>
    /// Coin price for the current quality, compared with the role's coin before sending; 0 when the
    /// cost table or level data is missing.
    /// </summary>
    private int costCoinNum;
    /// <summary> 下级的卡牌的数据 </summary>
    private HeroConfig nextVo;

    //统帅技卡牌简介
    private HeroSimpleConfig simpleconfig;



    #region
    public UILabel hp;
    public UILabel atk;
    public UILabel defense;
    public UILabel method;
    public UILabel hit;
    public UILabel dodge;
    public UILabel crit;
    public UILabel antiknock;


    public UILabel leftLab1;
    public UILabel leftLab2;

    public UILabel rightLab1;
    public UILabel rightLab2;


    public GameObject PropertyPanel;
    public GameObject moveBtn;

    #endregion
    /// <summary>
    /// Active only while a material has been found for the current main card.
    /// </summary>
    private GameObject skeletonAnimation;
    /// <summary>
    /// Quality data of the current main card, kept so Show can price the card when the cost table
    /// loads later.
    /// </summary>
    private CardsQualityDataConfig currLevelData;

    private List<HeroConfig> teamCardList;
    /// <summary>
    /// The card object as it came from the item, before rebuilding; written back into the bag at
    /// the end of OnMainCardChange.
    /// </summary>
    private HeroConfig BackUpHero;

    /// <summary>
    /// 上下箭头
    /// </summary>
    private bool isUp = true;

    public CardEvolveView(GameObject go)
        : base(go)
    {
        // Created once and refilled on each main card change, so the material slot always receives
        // this same object.
        materialShowVO = new HeroConfig();
    }

    protected override void InitStatic()
    {
        confirmBtn = mTrans.Find("Btn_Confirm").gameObject;
        mainCard = new CardItemView(mTrans.Find("Card/Main").gameObject, null);
        mainCard.onClick = OnMainCardClicked;
        materialCard = new CardGridItem(mTrans.Find("Card/Material").gameObject, null);
        effectCard = new CardItemView(mTrans.Find("Card/Effect").gameObject, null);

        mask = mTrans.Find("Card/Material/Mask").GetComponent<UISprite>();

        currHp = mTrans.Find("Detail/CurrLevel/HP/Label").GetComponent<UILabel>();
        nextHp = mTrans.Find("Detail/NextLevel/HP/Label").GetComponent<UILabel>();

        currATK = mTrans.Find("Detail/CurrLevel/ATK/Label").GetComponent<UILabel>();
        nextATK = mTrans.Find("Detail/NextLevel/ATK/Label").GetComponent<UILabel>();

        currSkill = mTrans.Find("Detail/CurrLevel/Skill/Label").GetComponent<UILabel>();
        nextSkill = mTrans.Find("Detail/NextLevel/Skill/Label").GetComponent<UILabel>();

        currSkill2 = mTrans.Find("Detail/CurrLevel/Skill2/Label").GetComponent<UILabel>();

        nextSkill2 = mTrans.Find("Detail/NextLevel/Skill2/Label").GetComponent<UILabel>();
        //统帅技简介
        skillDetailLabel2 = mTrans.Find("Detail/SkillLab").GetComponent<UILabel>();
        #region
        hp = mTrans.Find("Detail1/Property/HP").GetComponent<UILabel>();
        atk = mTrans.Find("Detail1/Property/ATK").GetComponent<UILabel>();
        defense = mTrans.Find("Detail1/Property/Defense").GetComponent<UILabel>();
        method = mTrans.Find("Detail1/Property/Method").GetComponent<UILabel>();
        hit = mTrans.Find("Detail1/Property/Hit").GetComponent<UILabel>();
        dodge = mTrans.Find("Detail1/Property/Dodge").GetComponent<UILabel>();
        crit = mTrans.Find("Detail1/Property/Crit").GetComponent<UILabel>();
        antiknock = mTrans.Find("Detail1/Property/Antiknock").GetComponent<UILabel>();

        costCoin = mTrans.Find("Detail1/Coin/Label").GetComponent<UILabel>();


        leftLab1 = mTrans.Find("Sprite_Left/Sprite/Label_1").GetComponent<UILabel>();
        leftLab2 = mTrans.Find("Sprite_Left/Sprite/Label_2").GetComponent<UILabel>();
        rightLab1 = mTrans.Find("Sprite_Right/Sprite/Label_1").GetComponent<UILabel>();
        rightLab2 = mTrans.Find("Sprite_Right/Sprite/Label_2").GetComponent<UILabel>();


        moveBtn = mTrans.Find("MoveBtn").gameObject;
        PropertyPanel = mTrans.Find("Detail1/Property").gameObject;
        #endregion

        skeletonAnimation = mTrans.Find("New SkeletonAnimation").gameObject;
    }

    /// <summary>
    /// Static, so it outlives this view; set to 1 when the coin shortage prompt opens the buy gold
    /// view.
    /// </summary>
    public static int CardEvolveCount=0;
    protected override void AddEvent()
    {
        MouseClickEvent.Get(confirmBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(moveBtn).onClick = OnBtnClick;
        // Every change of the main card's data reruns OnMainCardChange, which rebuilds all labels
        // and the material choice.
        mainCard.onVOChange = OnMainCardChange;
    }

    void OnBtnClick(GameObject source)
    {
        MoeveDetailPanel();

    }

    void OnMainCardChange(BaseItem source)
    {
        // A null source leaves all state as it was; a source whose itemVO is null clears the
        // screen below instead.
        if (source == null)
        {
            return;
        }

        mainVO = source.itemVO as HeroConfig;
        BackUpHero = mainVO;
        //当主卡为空时，不能进化，确定按钮不显示
        if (mainVO == null)
        {
            // With no main card: hide the button and animation, reset the labels to bare captions,
            // and empty the material and effect slots.
            confirmBtn.SetActive(false);
            NGUITools.SetActive(skeletonAnimation, false);

            currHp.text = "生命：";
            currATK.text = "攻击：";
            currSkill.text = "特性技：";
            currSkill2.text = "统帅技：";

            nextHp.text = "生命：";
            nextATK.text = "攻击：";
            nextSkill.text = "特性技：";
            nextSkill2.text = "统帅技：";
            costCoin.text = string.Empty;
            materialCard.ResetItemVO(null);

            effectCard.ResetItemVO(null);
            return;

        }
        //深拷贝  用途：1.主卡的简易数据。2用来获取下一级卡牌的新数据

        HeroSimpleConfig temp = mainVO.HeroToSimlep();
        //装手置空
        temp.UseEquipment = null;
        // mainVO now points at a copy rebuilt from the simple config with UseEquipment cleared, so
        // the figures below come from that copy while BackUpHero keeps the original object.
        mainVO = temp.GetHeroConfigFromSimple(true,0);


        confirmBtn.SetActive(true);
        // The material slot displays the main card's name, level, character, country and quality
        // data.
        materialShowVO.CardId = mainVO.CardId;
        materialShowVO.BaseData = new CardsBaseDataConfig();
        materialShowVO.BaseData.Name = mainVO.Name;
        materialShowVO.Level = mainVO.Level;
        materialShowVO.BaseData.Character = mainVO.Character;
        materialShowVO.Country = mainVO.Country;
        materialShowVO.LvData = mainVO.LvData;

        //获取当前级别的数据
        materialCard.ResetItemVO(materialShowVO);
        effectCard.ResetItemVO(null);
        currLevelData = mainVO.LvData;

        // The cost row is quality minus one, clamped into the table: with 5 rows, quality 3 picks
        // row 2, quality 0 picks row 0 and quality 9 picks row 4. A missing table or missing level
        // data gives 0.
        costCoinNum = UIDataManager.Instance.evolveCostList != null && currLevelData != null ? UIDataManager.Instance.evolveCostList[Mathf.Clamp(currLevelData.Quality - 1, 0, UIDataManager.Instance.evolveCostList.Count - 1)].Coin : 0;

        costCoin.text = costCoinNum.ToString();
        // Shown stat is the base battle value plus level times the current quality's growth; for
        // example Life 100, Level 10 and LifeInit 5 give 150.
        currHp.text = "生命：" + (mainVO.CardsBattle.Life + mainVO.Level * currLevelData.LifeInit);
        currATK.text = "攻击：" + (mainVO.CardsBattle.Attack + mainVO.Level * currLevelData.AttackInit);
        currSkill.text = "特性技： Lv." + (mainVO.LvData.SkillVice != null ? mainVO.LvData.SkillVice.Quality.ToString() : string.Empty);
        currSkill2.text = "统帅技： Lv." + (mainVO.LvData.SkillCaptain != null ? mainVO.LvData.SkillCaptain.Level.ToString() : string.Empty);

        //升级后的数据下一级的数据
        CardsConfig baseConfigMain = UIDataManager.Instance.GetHeroBaseConfigByName(mainVO.Name);
        //深拷贝得到新数据
        HeroSimpleConfig nextNewData = mainVO.HeroToSimlep();
        // The next-level copy raises quality by one without clamping; the growth lookup below is
        // clamped instead.
        nextNewData.Quality = mainVO.LvData.Quality + 1;
        HeroConfig nextMainVO = nextNewData.GetHeroConfigFromSimple(true, 0);

        //获得下一等级数据
        int nextQuality = Mathf.Clamp(mainVO.LvData.Quality + 1, 0, mainVO.MaxQuality);
        // Growth data for quality plus one, clamped to MaxQuality: with MaxQuality 5 at quality 5
        // the lookup uses 5 again, so the next column repeats the current growth.
        CardsQualityDataConfig dataNextCurrQuality = baseConfigMain.GetLvDataByQuality(nextQuality);

        // The next column pairs the next-quality copy's battle values with the current level times
        // the next quality's growth.
        nextHp.text = "生命：" + (nextMainVO.CardsBattle.Life + mainVO.Level * dataNextCurrQuality.LifeInit);
        nextATK.text = "攻击：" + (nextMainVO.CardsBattle.Attack + mainVO.Level * dataNextCurrQuality.AttackInit);
        nextSkill.text = "特性技： Lv." + (dataNextCurrQuality.SkillVice != null ? dataNextCurrQuality.SkillVice.Quality.ToString() : string.Empty);
        nextSkill2.text = "统帅技： Lv." + (dataNextCurrQuality.SkillCaptain != null ? dataNextCurrQuality.SkillCaptain.Level.ToString() : string.Empty);

        //显示主卡属性
        #region
        hp.text = "生命：[e75f5f]" + ((int)(mainVO.CardsBattle.Life + mainVO.Level * currLevelData.LifeInit)).ToString() + "[-]→[76fd5d]" + ((int)(nextMainVO.CardsBattle.Life + mainVO.Level * dataNextCurrQuality.LifeInit)).ToString()+"[-]";
        // Each property line shows the current value in red, an arrow, then the next value in
        // green, cast to int, using the same formulas as the Detail labels.
        atk.text = "攻击：[e75f5f]" + ((int)(mainVO.CardsBattle.Attack + mainVO.Level * currLevelData.AttackInit)).ToString() + "[-]→[76fd5d]" + ((int)(nextMainVO.CardsBattle.Attack + mainVO.Level * dataNextCurrQuality.AttackInit)).ToString() + "[-]";
        defense.text = "防御：[e75f5f]" + ((int)(mainVO.CardsBattle.Defense + mainVO.Level * currLevelData.DefenseInit)).ToString() + "[-]→[76fd5d]" + ((int)(nextMainVO.CardsBattle.Defense + mainVO.Level * dataNextCurrQuality.DefenseInit)).ToString() + "[-]"; method.text = "法强：[e75f5f]" + ((int)(mainVO.CardsBattle.Method + mainVO.Level * currLevelData.MethodInit)).ToString() + "[-]→[76fd5d]" + ((int)(nextMainVO.CardsBattle.Method + mainVO.Level * dataNextCurrQuality.MethodInit)).ToString() + "[-]"; hit.text = "命中：[e75f5f]" + ((int)(mainVO.CardsBattle.Hit + mainVO.Level * currLevelData.HitInit)).ToString() + "[-]→[76fd5d]" + ((int)(nextMainVO.CardsBattle.Hit + mainVO.Level * dataNextCurrQuality.HitInit)).ToString() + "[-]";
        dodge.text = "闪避：[e75f5f]" + ((int)(mainVO.CardsBattle.Dodge + mainVO.Level * currLevelData.DodgeInit)).ToString() + "[-]→[76fd5d]" + ((int)(nextMainVO.CardsBattle.Dodge + mainVO.Level * dataNextCurrQuality.DodgeInit)).ToString() + "[-]";
        crit.text = "暴击：[e75f5f]" + ((int)(mainVO.CardsBattle.Crit + mainVO.Level * currLevelData.CritInit)).ToString() + "[-]→[76fd5d]" + ((int)(nextMainVO.CardsBattle.Crit + mainVO.Level * dataNextCurrQuality.CritInit)).ToString() + "[-]";
        antiknock.text = "抗暴：[e75f5f]" + ((int)(mainVO.CardsBattle.Antiknock + mainVO.Level * currLevelData.AntiknockInit)).ToString() + "[-]→[76fd5d]" + ((int)(nextMainVO.CardsBattle.Antiknock + mainVO.Level * dataNextCurrQuality.AntiknockInit)).ToString() + "[-]";
        #endregion
        //显示主卡技能信息
        #region
        List<int> temp1;
        // isXXXXXX is true at top quality; nextVo is then not rebuilt and the right-hand labels
        // show the max-reached text instead.
        bool isXXXXXX=false;
        if (mainVO.LvData.Quality == mainVO.MaxQuality)
        {
            isXXXXXX = true;
        }
        else
        {
            isXXXXXX = false;
            // simpleconfig and nextVo are fields, rebuilt here at quality plus one so the
            // right-hand skill texts read the next quality's data.
            simpleconfig = mainVO.HeroToSimlep();
            simpleconfig.Quality = mainVO.LvData.Quality + 1;
            nextVo = simpleconfig.GetHeroConfigFromSimple(true, 0);

        }
  
        //显示特性技信息
        if (mainVO.LvData.SkillVice != null)
        {
            temp1 = mainVO.GetSkillViceData();
            if (temp1 == null)
            {
                temp1 = new List<int>();
            }

            // The description is formatted with the first three values, with 0 for any that are
            // missing: values [15] give {0}=15, {1}=0, {2}=0.
            leftLab1.text ="[cc00ff]特性技 [-]" + string.Format(mainVO.LvData.SkillVice.Desc, temp1.Count > 0 ? temp1[0] : 0, temp1.Count > 1 ? temp1[1] : 0, temp1.Count > 2 ? temp1[2] : 0);

            if (isXXXXXX)
            {
                rightLab1.text = "已升到最高级";
            }
            else
            {
                temp1 = nextVo.GetSkillViceData();
                if (temp1 == null)
                {
                    temp1 = new List<int>();
                }
                rightLab1.text = "[cc00ff]特性技 [-]" + string.Format(nextVo.LvData.SkillVice.Desc, temp1.Count > 0 ? temp1[0] : 0, temp1.Count > 1 ? temp1[1] : 0, temp1.Count > 2 ? temp1[2] : 0);
            }

        }
        else
        {
            // Without a trait skill only the right label is set; leftLab1 keeps whatever text it
            // had.
            rightLab1.text = "[cc00ff]特性技 [-]" ;
        }

        if (mainVO.LvData.SkillCaptain != null)
        {
            temp1 = mainVO.GetSkillCaptionData();
            if (temp1==null)
            {
                temp1 = new List<int>();
            }

            // Each {n} placeholder is replaced in turn by the nth value, so any number of values
            // is filled: [3, 8] turns {0} into 3 and {1} into 8. Placeholders with no value stay
            // as written.
            string ss = mainVO.LvData.SkillCaptain.Desc;
            int count = 0;
            foreach (var item in temp1)
            {
                ss = ss.Replace("{" + count.ToString() + "}", item.ToString());
                count++;
            }

           
            leftLab2.text = "[ff0000]统帅技 [-]" + ss;

            if (isXXXXXX)
            {
                rightLab2.text = "已升到最高级";
            }
            else
            {
                temp1 = nextVo.GetSkillCaptionData();
                if(temp1==null)
                {
                    temp1 = new List<int>();
                }

                // The next leader skill text uses string.Format with the first three values
                // instead, with 0 for missing ones.
                rightLab2.text = "[ff0000]统帅技 [-]" + string.Format(nextVo.LvData.SkillCaptain.Desc, temp1.Count > 0 ? temp1[0] : 0, temp1.Count > 1 ? temp1[1] : 0, temp1.Count > 2 ? temp1[2] : 0);
            }
        }
        else
        {
            rightLab2.text = "[ff0000]统帅技 [-]";
        }
        #endregion
        //清空材料id
        materialIDs.Clear();
        #region 显示进化的材料信息
        //查找进化的材料
        materialVO = UITool.FindEvolveMaterial(mainVO, out evolveFailTips);
        // FindEvolveMaterial returns the material or null and sets evolveFailTips, which
        // OnBtnClicked shows when materialIDs is empty; materialIDs was just cleared, so it holds
        // at most this one id.
        if (materialVO != null) //如果有进化的材料
        {
            NGUITools.SetActive(skeletonAnimation, true);
            // A found material hides the mask (alpha 0); with none the mask is fully opaque.
            mask.alpha = 0f;
            materialIDs.Add(materialVO._id);
        }
        else
        {
            mask.alpha = 1f;
            NGUITools.SetActive(skeletonAnimation, false);
        }
        #endregion
        //刷新背包的信息
        var i = UIDataManager.Instance.Bag.FindIndex(((a) => { return a._id == BackUpHero._id; }));

        // Writes the item's original card object back into the bag slot with the same _id, so the
        // bag keeps that object and not the rebuilt copy.
        UIDataManager.Instance.Bag[i] = BackUpHero;
    }

    /// <summary>
    /// 进化操作
    /// </summary>
    /// <param name="source"></param>
    void OnBtnClicked(GameObject source)
    {
        // Checks run in order: main card, then material, then enough coin; each failure shows a
        // message and sends nothing.
        if (mainVO == null)
        {
            UITool.ShowFloatMsg(string.Format("请选择{0}的主卡", "进化"), 2f);
            return;
        }

        if (materialIDs.Count <= 0)
        {
            UITool.ShowFloatMsg(evolveFailTips, 2f);
            return;
        }

        if (UIDataManager.Instance.role.RoleInfo.Coin < costCoinNum)
        {

            // A false state opens the buy gold view and sets CardEvolveCount to 1; a true state
            // does nothing. In both cases no request is sent.
            MsgBox.Instance.Show((state) =>
            {
                if (state)
                {
                }
                else
                {
                    Facade.Instance.SendNotification(NotificationName.OPEN_BUYGOLD_VIEW);
                    CardEvolveCount = 1;
                }
            }, string.Empty, "金币不足,是否元宝购买？", "关闭", "购买金币", false);
            return;
        }


        UITool.ShowLoading(true, true);

        // Coin balance and coin type are stored before the request, and LogUserCoin records them
        // after success.
        StatisticsManager.Instance.remain_Coin = UIDataManager.Instance.role.RoleInfo.Coin;
        StatisticsManager.Instance.CoinType = 52;


        // Only the main card's id and the material id list are sent; every bag change waits for
        // the response.
        Cmds1.EvolveCard(new UseCards1() { MajorCard = mainVO._id, MaterialCards = materialIDs }, (data) =>
            {
                UITool.ShowLoading(false, true);
                // On success the material's equipment goes back to the role and the material
                // leaves the bag before the reward data is merged; the evolved card is then found
                // by the main card's id.
                UIDataManager.Instance.role.BackEquipment(materialVO);
                UIDataManager.Instance.Bag.Remove(materialVO);
                UIDataManager.Instance.AddRewardData(data, true, true);
                effectVO = UIDataManager.Instance.Bag.FirstOrDefault((HeroConfig t) => t._id == mainVO._id);

                //播放进化动画
                UITool.jinHua.Setup(mainVO, effectVO);

                // The animation gets the pre-evolve copy and the evolved card; then both input
                // slots are emptied and the effect slot shows the result.
                mainCard.ResetItemVO(null);
                materialCard.ResetItemVO(null);

                effectCard.ResetItemVO(effectVO);
              
                StatisticsManager.Instance.LogUserCoin();

                // If the evolved card has reached top quality, the forge is closed.
                if (UIDataManager.Instance.GetCardReachMaxQuailty(effectVO))
                {
                    Facade.Instance.SendNotification(NotificationName.CLOSE_FORGE);
                }

            }, null);
        // Runs right after the request is sent, without waiting for the response.
        NewGuildManager.Instance.removeGuild(cachedGO, true);


    }

    private void OnMainCardClicked(BaseItem source)
    {

    }
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            // The cost table is loaded only once; if a main card was chosen before it arrived, the
            // callback prices it from currLevelData with the same clamped index as
            // OnMainCardChange.
            if (UIDataManager.Instance.evolveCostList == null)
            {
                DataReader.ReadEvolvCostList((List<EvolveCardCostConfig> data) =>
                {
                    UIDataManager.Instance.evolveCostList = data;
                    costCoinNum = data != null && currLevelData != null ? data[Mathf.Clamp(this.currLevelData.Quality - 1, 0, data.Count - 1)].Coin : 0;
                    costCoin.text = costCoinNum.ToString();
                });
            }

        }
        else
        {
            // Hiding the view clears the main card slot.
            mainCard.ResetItemVO(null);
        }
    }

    /// <summary>
    /// Toggles on each call. Going up adds moveDistance to the panel's y, capped at 195, and tweens
    /// the clip offset to -moveDistance. Going down subtracts it, with 67 as the floor, and tweens
    /// the offset back to 0.
    /// </summary>
    public void MoeveDetailPanel()
    {
        float endY;
        if (isUp)
        {
            isUp = false;
            // Example: y 100 plus 120 is 220, which is above 195, so the panel stops at 195.
            if (PropertyPanel.transform.localPosition.y + moveDistance > 195)
            {
                endY = 195;
            }
            else
            {
                endY = PropertyPanel.transform.localPosition.y + moveDistance;
            }
            LeanTween.moveLocalY(PropertyPanel, endY, 0.3f);

            LeanTween.value(PropertyPanel, value, PropertyPanel.GetComponent<UIPanel>().clipOffset.y, -moveDistance, 0.3f);

            // The button is mirrored vertically and the sign of the collider centre's y flips with
            // it, so centre y times scale y stays 35 in both states and the hit area stays in
            // place.
            moveBtn.transform.localScale = new Vector3(1, -1, 1);
            moveBtn.GetComponent<BoxCollider>().center = new Vector3(-147.06f, -35, 0);

        }
        else
        {
            // Example: y 195 minus 120 is 75, which is not below 67, so the panel ends at 75.
            if (PropertyPanel.transform.localPosition.y - moveDistance < 67)
            {
                endY = 67;
            }
            else
            {
                endY = PropertyPanel.transform.localPosition.y - moveDistance;
            }
            LeanTween.moveLocalY(PropertyPanel, endY, 0.3f);

            LeanTween.value(PropertyPanel, value, PropertyPanel.GetComponent<UIPanel>().clipOffset.y, 0, 0.3f);

            isUp = true;

            moveBtn.transform.localScale = new Vector3(1, 1, 1);
            moveBtn.GetComponent<BoxCollider>().center = new Vector3(-147.06f, 35, 0);
        }
    }

    /// <summary>
    /// LeanTween.value calls this on each tween step with the interpolated value, which becomes the
    /// panel's vertical clip offset.
    /// </summary>
    void value(float val)
    {
        PropertyPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, val);
    }

}
