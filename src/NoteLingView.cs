/*
 * Drives an NGUI panel for raising a hero's ZhuLingLevel, which runs from 0 to 5. InitStatic finds
 * its widgets, and every button click leaves the panel through onClickBtn as the clicked
 * GameObject's name. OnMainCardChange refreshes all text, sprites, the stone progress bar and the
 * stone tooltips for a hero. It compares the hero with a copy one level higher and reads stone
 * counts and upgrade requirements from UIDataManager, leaving hero, setId and showBtn set for the
 * subscriber. MoeveDetailPanel slides the stat panel between a raised and a lowered position.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

public class NoteLingView : BasePanel {

    /// <summary>
    /// Receives the name of whichever bound button was clicked. While it is null, clicks are
    /// ignored.
    /// </summary>
    public StringDelegate onClickBtn;
    public GameObject closeBtn;
    public CardItemView mainCard;
    HeroConfig mainVO; 	
	UILabel currHp;
	UILabel currATK; 
    UILabel MethodLab;
    UILabel DefenseLab;
    UILabel CritLab;
    UILabel AntiknockLab;
    UILabel HitLab;
    UILabel DodgeLab;
    public  UISprite currName;
    public  UISprite currSpriteIcon;

    public  UILabel currGold;
    public  UISprite currIcon;
    public  UISprite currGoldIcon;
    public  UILabel currGoldILab;

    public UILabel nextHp;
    public UILabel nextATK;
    public UISprite nextName;
    public UISprite nextSpriteIcon;
    public UILabel currCoin;
    public UISprite nextIcon;

	public UILabel combatLab;
	public UILabel pageLab;
    public UILabel goldLab;
    public UILabel coinLab;
    public UILabel conutLab;
    public UILabel labName;

    public UISprite progressBarIcon;//按钮下方的灵石图片
    public GameObject btn0;
    public GameObject btn;
    public GameObject noteLingBtn;//升级按钮 

    public UISlider progressBar;//灵石进度条
    List<int> filterIndex;
    List<int> materialIndex;
    int mainIndex;
    string mainID;
    public NoteLingItemView noteLingItemView;
    public NoteLingComeCopy noteLingComeCopy;

    GameObject go;//灵石浮层
    GameObject go1;//副本掉落

    GameObject goldIcon;
    GameObject coinIcon;
    GameObject countIcon;

    public ZhuLingBuff buff;

    /// <summary>
    /// The last non-null hero passed to OnMainCardChange. A null call leaves it unchanged.
    /// </summary>
    public HeroConfig hero;

    /// <summary>
    /// Local-unit step for each slide of the property panel. It is also the size of the clip offset
    /// while the panel is raised.
    /// </summary>
    private float moveDistance=35;

    //menu内关闭按钮标签
    public bool showBtn = true;

    //属性面板上下移动按钮标签
    bool isUp = true;

    public GameObject moveBtn;
    public GameObject PropertyPanel;

    public GameObject mainCardGo;

    bool isLoading;

    /// <summary>
    /// The _id of the last non-null hero passed to OnMainCardChange.
    /// </summary>
    public string setId;
    public GameObject animation;
    public NoteLingView(GameObject go) : base(go)
    {
        materialIndex = new List<int>();
        filterIndex = new List<int>();
    }

    /// <summary>
    /// Looks up every widget by its path under the panel root, so renaming or moving a prefab child
    /// breaks the matching line. A path that matches nothing gives a null Transform, and the
    /// .gameObject or GetComponent call on it throws. Some fields share one node: currGold and
    /// goldLab are both the Gold label, currCoin and coinLab are both the Coin label, and mainCard
    /// and mainCardGo wrap the same Main object.
    /// </summary>
    protected override void InitStatic() 
	{ 
        closeBtn = mTrans.Find("Btn_Close").gameObject;

	    mainCard = new CardItemView (mTrans.Find ("Tab/Upgrade/Card/Main").gameObject);
        mainCardGo = mTrans.Find("Tab/Upgrade/Card/Main").gameObject;
        // Clicking the main card opens the overlay held by noteLingItemView.
        mainCard.onClick = OnMainCardClicked;

        currName = mTrans.Find("Tab/Upgrade/Detail/CurrLevel/Sprite").GetComponent<UISprite>();

        currSpriteIcon = mTrans.Find("Tab/Upgrade/Detail/CurrLevel/SpriteIcon").GetComponent<UISprite>();

        currIcon = mTrans.Find("Tab/Upgrade/Detail/CurrLevel/Icon").GetComponent<UISprite>();

	    currGold = mTrans.Find ("Tab/Upgrade/Detail/Gold").GetComponent<UILabel>();

        currGoldIcon = mTrans.Find("Tab/Upgrade/Detail/Gold/Icon").GetComponent<UISprite>();

        currGoldILab = mTrans.Find("Tab/Upgrade/Detail/Gold/Label").GetComponent<UILabel>();

        nextHp = mTrans.Find("Tab/Upgrade/Detail/NextLevel/HP").GetComponent<UILabel>();

        nextATK = mTrans.Find("Tab/Upgrade/Detail/NextLevel/ATK").GetComponent<UILabel>();

        nextName = mTrans.Find("Tab/Upgrade/Detail/NextLevel/Sprite").GetComponent<UISprite>();

        nextSpriteIcon = mTrans.Find("Tab/Upgrade/Detail/NextLevel/SpriteIcon").GetComponent<UISprite>();

        nextIcon = mTrans.Find("Tab/Upgrade/Detail/NextLevel/Icon").GetComponent<UISprite>();

	    currCoin = mTrans.Find ("Tab/Upgrade/Detail/Coin").GetComponent<UILabel>();

        combatLab = mTrans.Find("Tab/Upgrade/Detail/Label_Combat").GetComponent<UILabel>();

        pageLab = mTrans.Find("Tab/Upgrade/Detail/ProgressBar/Label_page").GetComponent<UILabel>();

        progressBarIcon = mTrans.Find("Tab/Upgrade/Detail/ProgressBar/Icon").GetComponent<UISprite>();

        labName = mTrans.Find("Tab/Upgrade/Detail/ProgressBar/Label_Name").GetComponent<UILabel>();

        btn0 = mTrans.Find("Tab/Upgrade/ModeSelect/Btn0").gameObject;

        btn = mTrans.Find("Tab/Upgrade/Detail/Button").gameObject;

        noteLingBtn = mTrans.Find("Tab/Upgrade/Detail/Button_NoteLing").gameObject;

        goldLab = mTrans.Find("Tab/Upgrade/Detail/Gold").GetComponent<UILabel>();

        coinLab = mTrans.Find("Tab/Upgrade/Detail/Coin").GetComponent<UILabel>();

        conutLab = mTrans.Find("Tab/Upgrade/Detail/Count").GetComponent<UILabel>();
        progressBar = mTrans.Find("Tab/Upgrade/Detail/ProgressBar").GetComponent<UISlider>();

        buff = mTrans.Find("ZhuLing").GetComponent<ZhuLingBuff>();

        // The skeleton animation object that OnMainCardChange toggles when enough stones for the
        // next level are held.
        animation = mTrans.Find("New SkeletonAnimation").gameObject;

        go = mTrans.Find("Tab/BackSprite").gameObject;
        go1 = mTrans.Find("Tab/ComeCopy").gameObject;

        // Both sub-views wrap the child objects found just above. OnMainCardChange later tells
        // noteLingComeCopy which stone type to show.
        noteLingItemView = new NoteLingItemView(go);
        noteLingComeCopy = new NoteLingComeCopy(go1);

        goldIcon = mTrans.Find("Tab/Upgrade/Detail/Gold/Icon").gameObject;
        coinIcon = mTrans.Find("Tab/Upgrade/Detail/Coin/Icon").gameObject;
        countIcon = mTrans.Find("Tab/Upgrade/Detail/Count/Icon").gameObject;

        moveBtn= mTrans.Find("Tab/Upgrade/Detail/MoveBtn").gameObject;
        PropertyPanel = mTrans.Find("Tab/Upgrade/Detail/Property").gameObject;

        currHp = mTrans.Find("Tab/Upgrade/Detail/Property/HP").GetComponent<UILabel>();
        currATK = mTrans.Find("Tab/Upgrade/Detail/Property/ATK").GetComponent<UILabel>();
        MethodLab = mTrans.Find("Tab/Upgrade/Detail/Property/Method").GetComponent<UILabel>();
        DefenseLab = mTrans.Find("Tab/Upgrade/Detail/Property/Defense").GetComponent<UILabel>();
        CritLab = mTrans.Find("Tab/Upgrade/Detail/Property/Crit").GetComponent<UILabel>();
        AntiknockLab = mTrans.Find("Tab/Upgrade/Detail/Property/Antiknock").GetComponent<UILabel>();
        HitLab = mTrans.Find("Tab/Upgrade/Detail/Property/Hit").GetComponent<UILabel>();
        DodgeLab = mTrans.Find("Tab/Upgrade/Detail/Property/Dodge").GetComponent<UILabel>();
    }

    /// <summary>
    /// All five buttons share one handler, so the subscriber tells them apart by GameObject name
    /// alone. Renaming a button in the prefab changes what the subscriber receives.
    /// </summary>
    protected override void AddEvent() 
	{   
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(btn0).onClick = OnBtnClicked;
        MouseClickEvent.Get(btn).onClick = OnBtnClicked;
        MouseClickEvent.Get(noteLingBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(moveBtn).onClick = OnBtnClicked;
    }

	private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    /// <summary>
    /// Hides the noteLingItemView overlay when given Button_close; any other name has no effect.
    /// </summary>
    void OnClickBtn(string btnName)
    {
        switch (btnName)
        {
            case "Button_close":
                noteLingItemView.Show(false);
                break;


        }
    }

    void OnMainCardClicked(BaseItem source)
    {     
        noteLingItemView.Show(true);
    }

    /// <summary>
    /// After the base show, forces the UIPanel to refresh, but only when showing and when
    /// newBattleWin.newBattleWinLab equals 1.
    /// </summary>
    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow && newBattleWin.newBattleWinLab == 1)
        {
            cachedGO.GetComponent<UIPanel>().Refresh();
        }
    }

    /// <summary>
    /// Builds a preview copy one infusion level up to compare against. ZhuLingLevel stops at 5,
    /// which is how the max state is detected below.
    /// </summary>
    public void OnMainCardChange(HeroConfig source)
    {       
        // hc stays null for a null source. Every use of it below sits inside a source != null
        // branch.
        HeroConfig hc = null;
        if (source != null)
        {
            var hs = source.HeroToSimlep();
            // A level-2 hero gives a level-3 copy, so the later source.ZhuLingLevel <
            // hc.ZhuLingLevel test is true. A level-5 hero gives a level-5 copy, so the test is
            // false.
            if (hs.ZhuLingLevel != 5)
            {
                hs.ZhuLingLevel++;
            }
            hc = hs.GetHeroConfigFromSimple(true, 0);
        }

        if (source != null)
        {
            hero = source;
            // showBtn is set back to true here, before the max-level branch further down may clear
            // it.
            mainCard.ResetItemVO(source);
            showBtn = true;

            setId = source._id;
            // Each stat label shows the current value, an arrow, then the next-level value, with
            // the two halves in different NGUI color tags and [-] closing each tag. The (int)
            // casts cut fractions, so Life 1200.7 now and 1350.2 next prints 1200 then 1350. The
            // combat line floors the next fight number.
            if (source.ZhuLingLevel < hc.ZhuLingLevel)
            {
                currHp.text = "生命：[FF6347]" + (int)source.CardsBattle.Life + "[-]" + "[82e855]→" + (int)hc.CardsBattle.Life + "[-]";
                currATK.text = "攻击：[FF6347]" + (int)source.CardsBattle.Attack + "[-]" + "[82e855]→" + (int)hc.CardsBattle.Attack + "[-]";
                MethodLab.text = "法强：[FF6347]" + (int)source.CardsBattle.Method + "[-]" + "[82e855]→" + (int)hc.CardsBattle.Method + "[-]";
                DefenseLab.text = "防御：[FF6347]" + (int)source.CardsBattle.Defense + "[-]" + "[82e855]→" + (int)hc.CardsBattle.Defense + "[-]";
                CritLab.text = "暴击：[FF6347]" + (int)source.CardsBattle.Crit + "[-]" + "[82e855]→" + (int)hc.CardsBattle.Crit + "[-]";
                AntiknockLab.text = "抗暴：[FF6347]" + (int)source.CardsBattle.Antiknock + "[-]" + "[82e855]→" + (int)hc.CardsBattle.Antiknock + "[-]";
                HitLab.text = "命中：[FF6347]" + (int)source.CardsBattle.Hit + "[-]" + "[82e855]→" + (int)hc.CardsBattle.Hit + "[-]";
                DodgeLab.text = "闪避：[FF6347]" + (int)source.CardsBattle.Dodge + "[-]" + "[82e855]→" + (int)hc.CardsBattle.Dodge + "[-]";
                combatLab.text = "[FF6347]" + source.HeroFightNum() + "[-]" + " [82e855]→ " + (int)Mathf.Floor(hc.HeroFightNum()) + "[-]";

            }
            else
            {
                // At max level both sides of each arrow show the hero's own values, so the number
                // does not change.
                currHp.text = "生命：[FF6347]" + (int)source.CardsBattle.Life + "[-]" + "[82e855]→" + (int)source.CardsBattle.Life + "[-]";
                currATK.text = "攻击：[FF6347]" + (int)source.CardsBattle.Attack + "[-]" + "[82e855]→" + (int)source.CardsBattle.Attack + "[-]";
                MethodLab.text = "法强：[FF6347]" + (int)source.CardsBattle.Method + "[-]" + "[82e855]→" + (int)source.CardsBattle.Method + "[-]";
                DefenseLab.text = "防御：[FF6347]" + (int)source.CardsBattle.Defense + "[-]" + "[82e855]→" + (int)source.CardsBattle.Defense + "[-]";
                CritLab.text = "暴击：[FF6347]" + (int)source.CardsBattle.Crit + "[-]" + "[82e855]→" + (int)source.CardsBattle.Crit + "[-]";
                AntiknockLab.text = "抗暴：[FF6347]" + (int)source.CardsBattle.Antiknock + "[-]" + "[82e855]→" + (int)source.CardsBattle.Antiknock + "[-]";
                HitLab.text = "命中：[FF6347]" + (int)source.CardsBattle.Hit + "[-]" + "[82e855]→" + (int)source.CardsBattle.Hit + "[-]";
                DodgeLab.text = "闪避：[FF6347]" + (int)source.CardsBattle.Dodge + "[-]" + "[82e855]→" + (int)source.CardsBattle.Dodge + "[-]";
                combatLab.text = "[FF6347]" + source.HeroFightNum() + "[-]" + " [82e855]→ " + (int)Mathf.Floor(source.HeroFightNum()) + "[-]";
            }

            // Level n shows sprite set n+1 as current and n+2 as next, so level 0 shows
            // NoteLing01, NoteLing1 and kuang1 against NoteLing02, NoteLing2 and kuang2. Level 5
            // shows set 06 on both sides. Any level outside 0 to 5 leaves the sprites as they
            // were.
            if (source.ZhuLingLevel == 0)
            {
                currName.spriteName = "NoteLing01";
                currIcon.spriteName = "NoteLing1";
                currSpriteIcon.spriteName = "kuang1";
                nextName.spriteName = "NoteLing02";
                nextIcon.spriteName = "NoteLing2";
                nextSpriteIcon.spriteName = "kuang2";

            }
            else if (source.ZhuLingLevel == 1)
            {
                currName.spriteName = "NoteLing02";
                currIcon.spriteName = "NoteLing2";
                currSpriteIcon.spriteName = "kuang2";
                nextName.spriteName = "NoteLing03";
                nextIcon.spriteName = "NoteLing3";
                nextSpriteIcon.spriteName = "kuang3";
            }
            else if (source.ZhuLingLevel == 2)
            {
                currName.spriteName = "NoteLing03";
                currIcon.spriteName = "NoteLing3";
                currSpriteIcon.spriteName = "kuang3";
                nextName.spriteName = "NoteLing04";
                nextIcon.spriteName = "NoteLing4";
                nextSpriteIcon.spriteName = "kuang4";
            }
            else if (source.ZhuLingLevel == 3)
            {
                currName.spriteName = "NoteLing04";
                currIcon.spriteName = "NoteLing4";
                currSpriteIcon.spriteName = "kuang4";
                nextName.spriteName = "NoteLing05";
                nextIcon.spriteName = "NoteLing5";
                nextSpriteIcon.spriteName = "kuang5";
            }
            else if (source.ZhuLingLevel == 4)
            {
                currName.spriteName = "NoteLing05";
                currIcon.spriteName = "NoteLing5";
                currSpriteIcon.spriteName = "kuang5";
                nextName.spriteName = "NoteLing06";
                nextIcon.spriteName = "NoteLing6";
                nextSpriteIcon.spriteName = "kuang6";
            }
            else if (source.ZhuLingLevel == 5)
            {
                currName.spriteName = "NoteLing06";
                currIcon.spriteName = "NoteLing6";
                currSpriteIcon.spriteName = "kuang6";
                nextName.spriteName = "NoteLing06";
                nextIcon.spriteName = "NoteLing6";
                nextSpriteIcon.spriteName = "kuang6";
            }

            //主城主界面的3个灵石的数量
            if (UIDataManager.Instance.role.ZhuLingStone == null)
            {
                // With no stone list on the role, all three counts and the page text read zero and
                // the bar is empty. The ready animation is hidden and the drop view is pointed at
                // type 1.
                coinLab.text = "0";
                goldLab.text = "0";
                conutLab.text = "0";
                pageLab.text = "0/0";
                progressBar.value = 0;
                noteLingComeCopy.ShowCardChange("1", 1);
                 

                NGUITools.SetActive(animation,false);
            }
            else
            {
                // Stones are matched by Name. The 1级 count goes to goldLab, 2级 to coinLab and 3级
                // to conutLab, and an absent entry shows 0.
                ZhuLingStoneConfig zzhuLingConfig = UIDataManager.Instance.role.ZhuLingStone.Find(a => a.Name == "1级");

                if (zzhuLingConfig != null)
                {
                    goldLab.text = zzhuLingConfig.Count.ToString();
                }
                else
                {
                    goldLab.text = "0";
                }

                ZhuLingStoneConfig zhuLingConfig = UIDataManager.Instance.role.ZhuLingStone.Find(a => a.Name == "2级");
                if (zhuLingConfig != null)
                {
                    coinLab.text = zhuLingConfig.Count.ToString();
                }
                else
                {
                    coinLab.text = "0";
                }
                ZhuLingStoneConfig czhuLingConfig = UIDataManager.Instance.role.ZhuLingStone.Find(a => a.Name == "3级");
                if (czhuLingConfig != null)
                {
                    conutLab.text = czhuLingConfig.Count.ToString();
                }
                else
                {
                    conutLab.text = "0";
                }


                // zu is the requirement for the next level: zu.Type names the stone kind and
                // zu.Count the amount needed. The held amount is the Count of the role stone whose
                // _id equals zu.Type as text. It stays 0 if either lookup finds nothing.
                ZhuLingStoneUpgradeConfig zu = UIDataManager.Instance.GetZhuLingUpgradeConfig((source.ZhuLingLevel + 1));

                int zucount = 0;//英雄下面进度条该显示的个数

                if (zu != null)
                {
                    ZhuLingStoneConfig stoneConfig = UIDataManager.Instance.role.ZhuLingStone.Find(o => o._id == zu.Type.ToString());
                    if (stoneConfig != null)
                    {
                        zucount = stoneConfig.Count;
                    }
                }


                // Below max, the bar shows held over needed: holding 3 of 10 gives 0.3 and the
                // page text 3/10. The icon and name label come from zu.Type.
                if (source.ZhuLingLevel < hc.ZhuLingLevel)
                {
                    //进度条显示

                    progressBar.value = (float)zucount / (float)zu.Count;


                    pageLab.text = zucount.ToString() + "/" + zu.Count.ToString();

                    progressBarIcon.spriteName = "NoteLingSprite" + zu.Type;
                    labName.text = zu.Type + "级灵石:";
                    NGUITools.SetActive(animation, false);

                    // The ready animation shows only when at least the required count is held and
                    // that count is above zero. It is switched off just above, so a previous
                    // hero's state does not carry over.
                    if (zucount >= zu.Count && zucount!=0)
                    {
                        NGUITools.SetActive(animation, true);
                    }

                 


                }
                else
                {
                    // At max level the bar is full with no count or icon, the name label reads
                    // Max, and showBtn is cleared.
                    progressBar.value = 1;
                    pageLab.text = string.Empty;

                    NGUITools.SetActive(animation, false);
                    progressBarIcon.spriteName = string.Empty;
                    labName.text = "Max";
                    showBtn = false;
                }
                // The drop view is updated whenever a next-level requirement exists, whichever
                // branch ran above.
                if (zu != null)
                {
                    noteLingComeCopy.ShowCardChange(zu.Type.ToString(), zu.Type);
                   
                }
            }

        }
        else
        {
            // A null hero sets mainID to null and mainIndex to -1 and reduces the two main stat
            // labels to their prefixes. The other labels keep their previous text.
            mainID = null;
            mainIndex = -1;
            currHp.text = "生命：";
            currATK.text = "攻击：";
        }

        //灵石tips
        ZhuLingStoneConfig ZhuLingStonegold = UIDataManager.Instance.GetZhuLingConfig("1级");
        ZhuLingStoneConfig ZhuLingStonesilvers = UIDataManager.Instance.GetZhuLingConfig("2级");
        ZhuLingStoneConfig ZhuLingStonenote = UIDataManager.Instance.GetZhuLingConfig("3级");
     
        // Tooltips are registered for null and non-null heroes alike. Each of the three stone
        // icons gets the static config for its grade, in the same order as the counts above: 1级 on
        // goldIcon, 2级 on coinIcon, 3级 on countIcon.
        TipsManger.Instance.RegisterTips(goldIcon, ZhuLingStonegold, Vector3.zero, TipsManger.Layer.NORMAL);

        TipsManger.Instance.RegisterTips(coinIcon, ZhuLingStonesilvers, Vector3.zero, TipsManger.Layer.NORMAL);

        TipsManger.Instance.RegisterTips(countIcon, ZhuLingStonenote, Vector3.zero, TipsManger.Layer.NORMAL);
    }


    /// <summary>
    /// Each call flips between raised and lowered. Raising adds moveDistance to the panel's local y
    /// but caps it at 50, so from 17 it goes to 50 rather than 52. Lowering subtracts it with a
    /// floor of 17. Over 0.4 seconds the clip offset y tweens to -35 when raising and back to 0
    /// when lowering, so the clip window stays in place while the content moves. The button is
    /// mirrored vertically and its collider center moved to match.
    /// </summary>
    public void MoeveDetailPanel()
    {
        float targetY;
        if (isUp)
        {
            isUp = false;
            targetY = (PropertyPanel.transform.localPosition.y + moveDistance > 50) ? 50 : PropertyPanel.transform.localPosition.y + moveDistance;

            LeanTween.moveLocalY(PropertyPanel, targetY, 0.4f);

            LeanTween.value(PropertyPanel, value, PropertyPanel.GetComponent<UIPanel>().clipOffset.y, -moveDistance, 0.4f);
            moveBtn.transform.localScale = new Vector3(1, -1, 1);
            moveBtn.GetComponent<BoxCollider>().center = new Vector3(-237.6f, -35, 0f);
        }
        else
        {
            targetY = (PropertyPanel.transform.localPosition.y - moveDistance < 17) ? 17 : PropertyPanel.transform.localPosition.y - moveDistance;
            LeanTween.moveLocalY(PropertyPanel, targetY, 0.4f);
            LeanTween.value(PropertyPanel, value, PropertyPanel.GetComponent<UIPanel>().clipOffset.y, 0, 0.4f);

            isUp = true;
            moveBtn.transform.localScale = new Vector3(1, 1, 1);
            moveBtn.GetComponent<BoxCollider>().center = new Vector3(-237.6f, 35, 0f);
        }
    }


    /// <summary>
    /// LeanTween.value callback for MoeveDetailPanel. It writes each tweened number into the clip
    /// offset y and keeps x at 0.
    /// </summary>
    private void value(float val)
    {
        PropertyPanel.GetComponent<UIPanel>().clipOffset = new Vector2(0, val);
    }
}
