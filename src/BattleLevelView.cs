/*
 * Drives the battle level-select screen: twelve chapter pages sit in one horizontally scrolling
 * panel, and each page holds eight clickable sections. The player's last cleared chapter and stage
 * for the current mode, read from the role info, decide which chapters and sections are enabled
 * and where the hint marker goes. Hard mode uses the same pages but adds 50 to the chapter number
 * in every lookup of stars, rewards and stages. Scrolling is driven through UICenterOnChild, and
 * its finished event is the only place the current chapter is recomputed. That recompute then
 * refreshes the title, the arrow buttons and the star reward counter.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using PureMVC.Interfaces;
using PureMVC.Patterns;


public class BattleLevelView : BaseView {
    /// <summary>
    /// Set by the constructor; other code reaches the view's cachedGO through it to clear guide
    /// markers.
    /// </summary>
    public static BattleLevelView instace;
    public const int sectionMax = 8;
    public const int chapterMax = 12;
    /// <summary>
    /// One-based current chapter, written only by OnPanelStopMove; it stays 0 until the first
    /// scroll stop.
    /// </summary>
    private int mChapter = 0;
    /// <summary>
    /// Working copies of the active mode's progress. UpdateProgress changes them in place: it
    /// strips the hard offset, turns chapter 0 into 1 and turns stage 8 into 0.
    /// </summary>
    private int lastStage;
    private int lastChapter;
    /// <summary>
    /// Used as sprite names for the title, indexed by currChapter - 1.
    /// </summary>
    private string[] levelNames = new string[] { "第1章-初到乱世", "第2章-董卓讨伐", "第3章-下邳之战","第4章-官渡之战", "第5章-火烧新野", "第6章-长坂坡之战",
                                 "第7章-赤壁之战1", "第8章-赤壁之战2", "第9章-合肥之战", "第10章-潼关之战", "第11章-汉中之战", "第12章-襄樊之战", 
                                 };
    private GameObject PassRewardBtn;
    public List<string> RewardStrList;
    public List<string> RewardSpList;
    public StarPasssConfig StarPasssConfig;
    public BattlePassReward PassReward;
    private GameObject NormalBtn;
    private GameObject HardBtn;

    private GameObject JYBG;
    private GameObject PTBG;

    private GameObject BtnLeft;
    private GameObject BtnRight;

    private Transform panelTrans;
    private UIPanel Mypanel;
    private UISprite titleSprite;

    private UILabel StarGetAmount;

    private SpringPanel mapPanel;

    private List<LevelChapterView> chapterList;

    private UICenterOnChild centerOnChild;

    /// <summary>
    /// Panel x position at init, the origin that OnPanelStopMove measures scroll distance from.
    /// </summary>
    private float startPos;

    public BattleLevelView(GameObject go) : base(go) {
        instace = this;
    }

    public int currChapter {
        get { return mChapter; }
    }


    /// <summary>
    /// When set, the next CenterToTaskChapter call without a pending task redraws progress once,
    /// then clears it.
    /// </summary>
    private bool updateProgress = true;
    private bool firstOpen = true;
    private bool isLoading;

    #region UI

    //进度-----------------------------------------process
    protected override void InitStatic() {
        PTBG = mTrans.Find("Title/PTBG").gameObject;
        JYBG = mTrans.Find("Title/JYBG").gameObject;
        PassReward = mTrans.Find("PassReward").GetComponent<BattlePassReward>();
        PassReward.Init();
        PassRewardBtn = mTrans.Find("ModeBtn/Reword/RewardSprite").gameObject;

        NormalBtn = mTrans.Find("ModeBtn/NormalBtn").gameObject;
        HardBtn = mTrans.Find("ModeBtn/HardBtn").gameObject;
        StarGetAmount = mTrans.Find("ModeBtn/Reword/StarAmount").GetComponent<UILabel>();

        titleSprite = mTrans.Find("Title/Title").GetComponent<UISprite>();

        BtnLeft = mTrans.Find("Title/BtnShow/Btn_Left").gameObject;
        BtnRight = mTrans.Find("Title/BtnShow/Btn_Right").gameObject;

        chapterList = new List<LevelChapterView>();
        panelTrans = mTrans.Find("ClipView/Panel");
        startPos = panelTrans.localPosition.x;
        mapPanel = panelTrans.gameObject.AddComponent<SpringPanel>();//最开始为false，一旦在scrollView里激活，就使其有弹性效果
        Mypanel = panelTrans.GetComponent<UIPanel>();
        centerOnChild = panelTrans.GetComponent<UICenterOnChild>();

        // Children Chapter0..Chapter11 get one-based chapter numbers 1..12.
        for (int i = 0; i < chapterMax; i++) {
            chapterList.Add(new LevelChapterView(panelTrans.Find("Chapter" + i).gameObject, i + 1));
        }

    }

    protected override void AddEvent() {
        MouseClickEvent.Get(BtnLeft).onClick = OnClickBtnLeft;
        MouseClickEvent.Get(BtnRight).onClick = OnClickBtnRight;
        MouseClickEvent.Get(NormalBtn).onClick = OnClickNormalBtn;
        MouseClickEvent.Get(HardBtn).onClick = OnClickHardBtn;

        MouseClickEvent.Get(PassRewardBtn).onClick = OnClickPassRewardBtn;

        // OnPanelStopMove also re-enables the arrow colliders that the arrow clicks turn off.
        centerOnChild.onFinished += OnPanelStopMove;

    }

    /// <summary>
    /// Hard mode passes the offset id, so ShowPassReward receives 1..12 or 51..62.
    /// </summary>
    void OnClickPassRewardBtn(GameObject ob) {
        switch (UIDataManager.Instance.Battle_Type) {
            case UIDataManager.BattleType.Normal:
                
                ShowPassReward(currChapter);
                break;
            case UIDataManager.BattleType.Hard:
                ShowPassReward(currChapter + 50);
                break;
        }
    }

    public void ShowPassReward(int Pass_chapter)
    {

        int PlayerStarAmount = 0;

        switch (UIDataManager.Instance.Battle_Type)
        {
            case UIDataManager.BattleType.Normal:
                // The list index removes the mode offset, but GetStarAmount is given the offset
                // id. Hard chapter 53 gives index 2 and star lookup 53.
                PlayerStarAmount = chapterList[Pass_chapter - 1].GetStarAmount(Pass_chapter);
                break;
            case UIDataManager.BattleType.Hard:
                PlayerStarAmount = chapterList[Pass_chapter - 51].GetStarAmount(Pass_chapter);
                break;
        }
        PassReward.gameObject.SetActive(true);
        PassReward.starAmount = PlayerStarAmount;
        PassReward.Pass_chapter = Pass_chapter;
        StarPasssConfig = DataReader.StarPasssConfigs.Find(c => { return c.Chapter == Pass_chapter; });

        PassReward.SetVO(StarPasssConfig);

        NewGuildManager.Instance.removeGuild(BattleLevelView.instace.cachedGO);
        
    }

    /// <summary>
    /// Takes a one-based display chapter. Star and config lookups use the mode id, and the list
    /// index uses the display number. With no matching config the label is left as it was.
    /// </summary>
    public void SetRewardStarShow(int m_chapter) {
        
            int chapter = m_chapter;
            if (UIDataManager.Instance.Battle_Type == UIDataManager.BattleType.Hard) {
                chapter = m_chapter + 50;
            }
            StarPasssConfig = DataReader.StarPasssConfigs.Find(c => { return c.Chapter == chapter; });
            if(StarPasssConfig == null)
            {
                return;
            }
            StarGetAmount.text = string.Format("{0}/{1}", chapterList[m_chapter - 1].GetStarAmount(chapter), StarPasssConfig.Condition);
            // Example: condition 20 and 15 stars selects gold1. At 20 or more, the sprite depends
            // on whether checkHasGetALLStar reports the chapter's reward as taken.
            if (StarPasssConfig.Condition > chapterList[m_chapter - 1].GetStarAmount(chapter)) {
                PassRewardBtn.GetComponent<UISprite>().spriteName = "1_0001_gold1";
            } else {
                PassRewardBtn.GetComponent<UISprite>().spriteName = BattlePassReward.checkHasGetALLStar(chapter) ? "1_0002_gold3" : "1_0004_gold2";
            }
        
    }


    /// <summary>
    /// Setting MoveToLastChapter makes UpdateProgress scroll to the player's frontier chapter for
    /// the new mode.
    /// </summary>
    void OnClickNormalBtn(GameObject ob) {
        UIDataManager.Instance.Battle_Type = UIDataManager.BattleType.Normal;

        lastChapter = UIDataManager.Instance.role.RoleInfo.LastChapter;
        lastStage = UIDataManager.Instance.role.RoleInfo.LastStage;
        
        UIDataManager.Instance.MoveToLastChapter = true;
        UpdateProgress();
        PTBG.SetActive(true);
        JYBG.SetActive(false);
    }

    void OnClickHardBtn(GameObject ob) {
        UIDataManager.Instance.Battle_Type = UIDataManager.BattleType.Hard;

        lastChapter = UIDataManager.Instance.role.RoleInfo.HardLastChapter;
        lastStage = UIDataManager.Instance.role.RoleInfo.HardLastStage;

        UIDataManager.Instance.MoveToLastChapter = true;
        UpdateProgress();
        PTBG.SetActive(false);
        JYBG.SetActive(true);
        NewGuildManager.Instance.removeGuild(BattleLevelView.instace.cachedGO);
    }

    /// <summary>
    /// currChapter is one-based, so currChapter - 2 is the zero-based index of the previous page;
    /// on chapter 4 it gives index 2, chapter 3. The collider stays off until the scroll finishes,
    /// so clicks during the animation are ignored.
    /// </summary>
    void OnClickBtnLeft(GameObject ob) {
        BtnLeft.collider.enabled = false;
        CenterToChapter(currChapter - 2);
    }

    void OnClickBtnRight(GameObject ob) {
        BtnRight.collider.enabled = false;
        CenterToChapter(currChapter);
    }
    
    /// <summary>
    /// Takes a zero-based index, clamped to 0..11. The reward counter updates at once, but mChapter
    /// changes only when the centering animation finishes.
    /// </summary>
    private void CenterToChapter(int chapterIndex) {
        chapterIndex = Mathf.Clamp(chapterIndex, 0, chapterMax - 1);
        SetRewardStarShow(chapterIndex + 1);
        
       centerOnChild.CenterOn(chapterList[chapterIndex].cachedTrans);
        Mypanel.Refresh();
    }



#endregion

    /// <summary>
    /// Brings toggles, background and progress in line with the mode stored in UIDataManager, since
    /// it may have changed while the view was hidden.
    /// </summary>
    public override void Show(bool isShow) {
        base.Show(isShow);
        if (isShow) {
            switch (UIDataManager.Instance.Battle_Type) {
                case UIDataManager.BattleType.Normal:
                    lastChapter = UIDataManager.Instance.role.RoleInfo.LastChapter;
                    lastStage = UIDataManager.Instance.role.RoleInfo.LastStage;
                    NormalBtn.GetComponent<UIToggle>().value = true;
                    HardBtn.GetComponent<UIToggle>().value = false;
                    PTBG.SetActive(true);
                    JYBG.SetActive(false);
                    SetRewardStarShow(currChapter);
                    break;
                case UIDataManager.BattleType.Hard:
                    lastChapter = UIDataManager.Instance.role.RoleInfo.HardLastChapter;
                    lastStage = UIDataManager.Instance.role.RoleInfo.HardLastStage;
                    NormalBtn.GetComponent<UIToggle>().value = false;
                    HardBtn.GetComponent<UIToggle>().value = true;
                    PTBG.SetActive(false);
                    JYBG.SetActive(true);
                    SetRewardStarShow(currChapter);
                    break;
            }

            // On first open the progress work runs from a timer callback that removes itself, so
            // it fires once. Later opens run it directly.
            if (firstOpen) {
                TimerMgr.Instance.AddCallBack(InitProgress, TimerMgr.RepeatType.OneTenthSecond);
                firstOpen = false;
            } else {
                CenterToTaskChapter();
            }
        }
    }

    /// <summary>
    /// A pending task chapter takes priority and is consumed: 53 becomes 3, which centers index 2,
    /// and isTask is cleared. Otherwise progress is redrawn only if the updateProgress flag was
    /// raised.
    /// </summary>
    private void CenterToTaskChapter() {
        
        if (UIDataManager.Instance.isTask) {
            UpdateProgress();
            int chapterTask = UIDataManager.Instance.taskChapter;
            if (chapterTask > 50) {
                chapterTask -= 50;
            }
                CenterToChapter(chapterTask - 1);
            UIDataManager.Instance.isTask = false;

        } else if(updateProgress){
            UpdateProgress();
            updateProgress = false;
        }
    }

    private void InitProgress() {
        TimerMgr.Instance.RemoveCallBack(InitProgress, TimerMgr.RepeatType.OneTenthSecond);
        CenterToTaskChapter();
    }

    /// <summary>
    /// Only raises the flag; the chapter argument is not read here.
    /// </summary>
    public void RecordUpdateProgress(int chapter) {
        updateProgress = true;
    }

    /// <summary>
    /// Converts stored progress into enabled chapters and sections. It needs lastChapter and
    /// lastStage already loaded for the current mode.
    /// </summary>
    private void UpdateProgress() {
        if (lastChapter > 50) {
            lastChapter -= 50;
        }
        if (lastChapter == 0) {
            lastChapter = 1;
        }
        // The hard button is shown only when the role's limit dictionary contains the HardStage
        // key.
        HardBtn.SetActive(UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.HardStage) ? true : false);
        //----恩解决：添加条件： 判断上一章是否打完
        int realmax = (lastChapter <= chapterMax && lastStage != sectionMax) ? lastChapter - 1 : lastChapter;

        int realStage = this.lastStage;

        // The flag is not cleared here, so every redraw recenters while it stays set.
        if (UIDataManager.Instance.MoveToLastChapter) {
            Log.Cly("UIDataManager.Instance.MoveToLastChapter:" + UIDataManager.Instance.MoveToLastChapter, string.Empty);
            CenterToChapter(realmax);
        }
        ShowBtN(lastChapter, this.lastStage);

        for (int i = 0; i < chapterMax; i++) {
            LevelChapterView chapterView = chapterList[i];
            bool enabled = false;
            // Pages up to the frontier are fully unlocked, and their stars are fetched with id i+1
            // in Normal mode or i+51 otherwise. Type value 0 is treated as Normal.
            if (i <= realmax) {
                enabled = true;
                chapterView.UnlockSection(sectionMax);
                chapterView.ShowStar(((int)UIDataManager.Instance.Battle_Type == 0) ? i + 1 : i + 51);
            }
            chapterView.Show(enabled);
            // A finished chapter makes the next page the frontier, which must start from stage 0
            // and show only its first section.
            if (this.lastStage == 8) {
                this.lastStage = 0;
            }
            // The frontier page replaces its full unlock with a partial one. Stage 5 enables
            // sections 0..5 and puts the tip on index 5. The tip is skipped while a guide step
            // with a follow-up is running.
            if (i == realmax) {
                chapterView.UnlockSection(this.lastStage);
                if (NewGuildManager.isGuilding) {
                    if (NewGuildManager.Instance.CurGuildConfig != null && NewGuildManager.Instance.CurGuildConfig.NextGuide != string.Empty) {
                        continue;
                    }
                }
                chapterView.TipsShow(this.lastStage);
            }
        }

        // A one-shot request from the battle mediator to scroll back to the last chapter.
        if (BattleMediator.Instance.needBackTofirst) {
            BattleMediator.Instance.needBackTofirst = false;
            CenterToChapter(lastChapter - 1);
            Log.Cly(realStage + "sectionMax. .curStage:" + sectionMax, string.Empty);
        }
        
        Mypanel.Refresh();//强制刷新ScrollView
    }


    /// <summary>
    /// Left is hidden on chapter 1. Right shows before the last chapter, or on it once all eight
    /// stages are cleared. Last chapter 3 at stage 8, viewed from chapter 3, shows right.
    /// </summary>
    void ShowBtN(int lastChapter, int lastStage) {

            BtnLeft.SetActive(currChapter == 1 ? false : true);
            BtnRight.SetActive(currChapter < lastChapter || (lastStage == sectionMax && currChapter == lastChapter) ? true : false);
        
    }

    /// <summary>
    /// The chapter last handled by OnPanelStopMove; -1 makes the first stop always refresh.
    /// </summary>
    private int mychapter=-1;

    public void OnPanelStopMove() {
        BtnLeft.collider.enabled = true;
        BtnRight.collider.enabled = true;
            // Each page is 990 units wide. An offset of 1980 gives 1980/990 + 1 = 3, using integer
            // division after the cast.
            mChapter=(int)Mathf.Abs(panelTrans.localPosition.x - startPos)/ 990 + 1;
            // Colliders are re-enabled before this return, so arrows work again even when the page
            // did not change.
            if (mychapter == currChapter)
            {
                return;
            }
            mychapter = currChapter;

            switch (UIDataManager.Instance.Battle_Type)
            {
                case UIDataManager.BattleType.Normal:
                    int lastChapter = UIDataManager.Instance.role.RoleInfo.LastChapter;
                    int lastStage = UIDataManager.Instance.role.RoleInfo.LastStage;
                    ShowBtN(lastChapter, lastStage);
                    break;
                case UIDataManager.BattleType.Hard:
                    int hardLastChapter = UIDataManager.Instance.role.RoleInfo.HardLastChapter;
                    int hardLastStage = UIDataManager.Instance.role.RoleInfo.HardLastStage;
                    // Progress is read fresh from role info rather than from the working fields,
                    // with the hard offset removed.
                    ShowBtN(hardLastChapter - 50, hardLastStage);
                    break;
            }
            titleSprite.spriteName = levelNames[currChapter - 1];

            SetRewardStarShow(currChapter);
        
    }

}

/// <summary>
/// One chapter page. Its chapter number is the one-based display number, and section clicks add 50
/// to it in hard mode.
/// </summary>
public class LevelChapterView : BaseView {

    public const int sectionMax = 8;
    public const int chapterMax = 12;

    public List<SectionView> sectionList;

    public int chapter = 1;

    private int SectionMax = 8;

    public LevelChapterView(GameObject go, int chapter) : base(go) {
        this.chapter = chapter;

    }


    /// <summary>
    /// Section children are named item0..item7. GetSection reads the digits after the first four
    /// characters, so item3 is section 4.
    /// </summary>
    protected override void InitStatic() {
        sectionList = new List<SectionView>();
        for (int i = 0; i < sectionMax; i++) {
            SectionView section = new SectionView(mTrans.Find("Sections/item" + i).gameObject);
            MouseClickEvent.Get(section.cachedGO).onClick = OnSectionItemClick;
            sectionList.Add(section);
        }
    }

    /// <summary>
    /// Entry i of the callback list sets the stars of section i.
    /// </summary>
    public void ShowStar(int chapter)
    {
        UIDataManager.Instance.GetChapterStar(chapter, (list) =>
        {
            for (int i = 0, len = list.Count; i < len; i++)
            {
                int star = list[i];
                sectionList[i].SetStar(star);
            }
        });
    }
    //监听进度
    //lastStage:0~8 表示最后一次打赢的关卡
    public void UnlockSection(int lastStage) {
        int i = 0;

        // Number of enabled sections: stage 0 enables one and stage 5 enables six, while stage 8
        // enables all eight. Every tip is hidden, so TipsShow must run afterwards.
        int realStage = (lastStage == sectionMax) ? lastStage : lastStage + 1;

        for (; i < sectionMax; i++) {
            SectionView section = sectionList[i];
            bool enabled = false;
            if ((i == 0 && lastStage == 0) || (i < realStage))
            {
                enabled = true;

            }
            section.Enabled(enabled);
            section.ShowTips(false);
        }
    }



    public void TipsShow(int lastStage) {
        // Stage 8 is clamped to the last section, index 7.
        lastStage = Mathf.Clamp(lastStage, 0, sectionMax-1);
        sectionList[lastStage].ShowTips(true);
    }

    int starAmount;

    /// <summary>
    /// Sums the per-section stars in the callback. The return value is whatever starAmount holds
    /// when GetChapterStar returns, so it is the new sum only if the callback has run by then.
    /// </summary>
    public int GetStarAmount(int chapter)
    {
        UIDataManager.Instance.GetChapterStar(chapter, (list) =>
        {
            starAmount=0;
            for (int i = 0, len = list.Count; i < len; i++)
            {
                int star = list[i];
                starAmount += list[i];
            }
        });
        return starAmount;
    }

    /// <summary>
    /// Hard mode sends the offset chapter id, as the stage data expects.
    /// </summary>
    void OnSectionItemClick(GameObject ob) {
        switch (UIDataManager.Instance.Battle_Type) {
            case UIDataManager.BattleType.Normal:
                GetSection(chapter, ob);
                break;
            case UIDataManager.BattleType.Hard:
                GetSection(chapter + 50, ob);
                break;
        }
    }




 

    static Action<ZhenConfig> cup;

    /// <summary>
    /// Stores the chosen chapter and section in UIDataManager before the request, because the
    /// callback and the map screen read them from there. The loading overlay is hidden first thing
    /// in the callback. The map opens only when the role level meets the stage's LevelLimit;
    /// otherwise a message shows for 2 seconds.
    /// </summary>
    private void GetSection(int m_chapter, GameObject ob) {
        UIDataManager.Instance.chapterSelected = m_chapter;
        UIDataManager.Instance.sectionSelected = int.Parse(ob.name.Substring(4)) + 1;
        UITool.ShowLoading(true);
        UIDataManager.Instance.GetStageInfo(UIDataManager.Instance.chapterSelected, UIDataManager.Instance.sectionSelected, (ZhenConfig param) => {
            UITool.ShowLoading(false);
            int Minlevel = param.LevelLimit;
            if (UIDataManager.Instance.role.RoleInfo.Level < Minlevel) {
                UITool.ShowFloatMsg(Minlevel.ToString() + "级开启关卡，完成任务可获得大量经验", 2f);
            } else {
                DataSource.Map_isShowCenter = false;
                SceneControl.Instance.battleType = SceneControl.BattleType.Level;
                Log.Wsy("进入的章和关是" + UIDataManager.Instance.chapterSelected + " ------" + UIDataManager.Instance.sectionSelected);
                Facade.Instance.SendNotification("OPEN_MAP_MESSAGE");
                NewGuildManager.Instance.removeGuild(BattleLevelView.instace.cachedGO);
            }

        });

    }




    /// <summary>
    /// One section button, with three star sprites, a tip marker and the collider that receives
    /// clicks.
    /// </summary>
    public class SectionView : BaseView {
        private const int starNum = 3;
        private GameObject tipsGO;
        private UISprite[] starSprites;
        private UISprite iconSprite;
        private BoxCollider boxCollider;

        public SectionView(GameObject go) : base(go) {

        }

        protected override void InitStatic() {
            iconSprite = mTrans.GetComponent<UISprite>();
            boxCollider = mTrans.GetComponent<BoxCollider>();

            tipsGO = mTrans.Find("tips").gameObject;
            tipsGO.SetActive(false);

            starSprites = new UISprite[starNum];
            for (int i = 0; i < starNum; i++) {
                starSprites[i] = mTrans.Find("star/star" + i).GetComponent<UISprite>();
            }
        }

        /// <summary>
        /// Disabling turns off the collider so clicks are ignored, and tints the icon grey at 122.
        /// </summary>
        public void Enabled(bool enabled)
        {
            boxCollider.enabled = enabled;
            iconSprite.color = enabled ? new Color32(255, 255, 255, 255) : new Color32(122, 122, 122, 255);
        }

        public void ShowTips(bool isShow) {
            // Skips SetActive when the state already matches.
            if (tipsGO.activeSelf == isShow) return;
            tipsGO.SetActive(isShow);
        }



        /// <summary>
        /// Shows the first num stars: 2 gives alphas 1, 1, 0; values above 3 show all three and 0
        /// or less shows none.
        /// </summary>
        public void SetStar(int num) {
            for (int i = 0; i < starNum; i++) {
                starSprites[i].alpha = (i < num ? 1 : 0);
            }
        }
    }

}
