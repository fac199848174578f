/*
 * Builds the main screen's top resource bar and right-hand button column, and sends every click
 * out through onClickBtn as the clicked object's name. InitStatic locates the widgets, AddEvent
 * wires their clicks, and Show refreshes the news markers, the first-recharge button and the
 * turntable button each time the panel opens. StrengthTime attaches to the strength icon and
 * builds a tooltip with the current time and fatigue recovery countdowns. Both classes compute
 * server-adjusted time from UIDataManager's stored localTicks and serverTicks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MainUIView : BasePanel
{
    /// <summary>
    /// Receives the GameObject name of whichever wired widget was clicked; while null, clicks do
    /// nothing.
    /// </summary>
    public StringDelegate onClickBtn;
    /// <summary>
    /// Filled in InitStatic in the order recharge, sign-in, boss, and Show relies on that order
    /// when it reads indexes 0 to 2.
    /// </summary>
    public List<UISprite> tipsSprite;

    public GameObject bossBtn;

    //右侧按钮
    private GameObject rechargeBtn;
    private GameObject siginInBtn;
    private GameObject bigWheel;

    //顶部用户数据
    private GameObject goldGO;
    private GameObject coinGO;
    private GameObject strengthGO;
    private UILabel goldLabel;
    private UILabel coinLabel;
    private UILabel strengthLabel;
    // 体力上限显示
    private GameObject strengthTipsIcon;

    //体力回复时间
    private FatigueTimer fatigueTimer;
    
    public GameObject notice;
    public GameObject rank;
    public GameObject firstRecharge;
    public MainUIView(GameObject go)
        : base(go)
    {

    }

    protected override void InitStatic()
    {
        tipsSprite = new List<UISprite>();
        //右侧
        rechargeBtn = mTrans.Find("Btns_Right/Recharge").gameObject;
        tipsSprite.Add(rechargeBtn.transform.Find("Sprite_tips").GetComponent<UISprite>());

        siginInBtn = mTrans.Find("Btns_Right/SignIn").gameObject;
        tipsSprite.Add(siginInBtn.transform.Find("Sprite_tips").GetComponent<UISprite>());

        bossBtn = mTrans.Find("Btns_Right/Boss").gameObject;
        tipsSprite.Add(bossBtn.transform.Find("Sprite_tips").GetComponent<UISprite>());

        bigWheel = mTrans.Find("Btns_Right/BigWheel").gameObject;

        goldLabel = mTrans.Find("Data/Gold/Label").GetComponent<UILabel>();
        coinLabel = mTrans.Find("Data/Coin/Label").GetComponent<UILabel>();
        strengthLabel = mTrans.Find("Data/Strength/Label").GetComponent<UILabel>();
        strengthTipsIcon = mTrans.Find("Data/Strength/tipsIcon").gameObject;

        //Add 体力恢复时间组件
        fatigueTimer = strengthLabel.cachedGameObject.GetComponent<FatigueTimer>();
        // Starts disabled; only SetData turns it on, and only when strength is below its maximum.
        fatigueTimer.enabled = false;

        //顶部
        strengthGO = (mTrans.Find("Data/Strength")).gameObject;
        goldGO = (mTrans.Find("Data/Gold")).gameObject;
        coinGO = (mTrans.Find("Data/Coin")).gameObject;
        firstRecharge = (mTrans.Find("Btns_Right/FirstRecharge")).gameObject;
        rank = (mTrans.Find("Btns_Right/Rank")).gameObject;
        notice = (mTrans.Find("Btns_Right/Notice")).gameObject;
        // get reuses an existing StrengthTime on the icon, so a second InitStatic call would not
        // add a duplicate.
        StrengthTime.@get(strengthTipsIcon).enabled = true;
        NGUITools.SetActive(firstRecharge, false);
    }

    protected override void AddEvent()
    {
        // Every widget shares one handler, so the receiver tells them apart only by GameObject
        // name, such as "Recharge", "Gold" or "Rank".
        MouseClickEvent.Get(rechargeBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(siginInBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(bossBtn, 1f).onClick = OnBtnClicked;

        MouseClickEvent.Get(coinGO, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(goldGO, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(strengthGO, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(bigWheel, 1f).onClick = OnBtnClicked;
        //添加首冲领奖按钮
        MouseClickEvent.Get(firstRecharge, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(rank, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(notice, 1f).onClick = OnBtnClicked;
    }

    private void OnPressStrength(object ob)
    {
        TipsBoxView.Instance.ShowTab(TipsBoxView.Tab.strength, strengthGO.transform.localPosition);
    }
    private void OnPressGold(object ob)
    {
        TipsBoxView.Instance.ShowTab(TipsBoxView.Tab.gold, goldGO.transform.localPosition);
    }
    private void OnPressCoin(object ob)
    {
        TipsBoxView.Instance.ShowTab(TipsBoxView.Tab.coin, coinGO.transform.localPosition);
    }

    /// <summary>
    /// Forwards source.name, which is the hierarchy name found in InitStatic.
    /// </summary>
    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn(source.name);
    }

    /// <summary>
    /// Only enables the fatigue timer and never disables it, so it keeps running after strength
    /// refills. For example, 30 and 50 show as "30/50" and start the timer, while 50 and 50 leave
    /// it as it was.
    /// </summary>
    public void SetData(int coin, int gold, int strength, int strengthMax)
    {
        goldLabel.text = gold.ToString();
        coinLabel.text = coin.ToString();
        strengthLabel.text = string.Format("{0}/{1}", strength, strengthMax);
        if (strength < strengthMax)
        {
            //开启体力恢复时间计时
            fatigueTimer.enabled = true;
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            //check if need to update total server news;
            for (int i = 0; i < 3; i++)
            {
                // The three sprites read news keys 16, 17 and 18 in turn. A missing key hides the
                // marker, the same as a false value.
                UISprite tempSprite = tipsSprite[i];
                tempSprite.alpha = (MainSceneManager.HasNews.ContainsKey(16 + i) && MainSceneManager.HasNews[16 + i]) ? 1 : 0;
            }

            // The charge record is requested only while nothing is cached, so later Show calls
            // reuse the stored config.
            if (UIDataManager.Instance.roleChargeRecordConfig == null)
            {
                Cmds1.GetRoleChargeRec(delegate(RoleChargeRecordConfig data)
                {
                    // A null reply is swapped for a default record, so the flag read below always
                    // has an object and a later Show does not request it again.
                    if (data == null)
                        data = new RoleChargeRecordConfig();
                    UIDataManager.Instance.roleChargeRecordConfig = data;
                    ProgressBar.Instance.Update(0.81f);
                    // The first-recharge button stays visible only until its reward has been
                    // claimed. InitStatic hides it until this reply arrives.
                    if (UIDataManager.Instance.roleChargeRecordConfig.IsGainFirstChargeReward)
                    {
                        NGUITools.SetActive(firstRecharge, false);
                    }
                    else
                    {
                        NGUITools.SetActive(firstRecharge, true);
                    }
                }, null);
            }

            // Subtracts localTicks from the device's UTC ticks and adds serverTicks, so the date
            // checked below follows server time rather than the device clock.
            DateTime now = new DateTime((DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks) + UIDataManager.Instance.serverTicks).ToLocalTime();
            if (DataReader.tTurntableBacks.TurntableList != null)
            {
                // Only the first turntable entry sets the window. When the list is null, bigWheel
                // keeps whatever visibility it had.
                TurntableConfig tempConfig = DataReader.tTurntableBacks.TurntableList[0];
                String tempConfigStartDate = tempConfig.OpenTime;
                String tempConfigEndDate = tempConfig.EndTime;

                String[] tempStartDateList = tempConfigStartDate.Split('/');
                String[] tempEndDateList = tempConfigEndDate.Split('/');
                // Dates are "year/month/day" strings; the whole start and end dates bound the window.
                if (new DateTime(int.Parse(tempStartDateList[0]), int.Parse(tempStartDateList[1]), int.Parse(tempStartDateList[2])) <= now.Date
                    && now.Date <= new DateTime(int.Parse(tempEndDateList[0]), int.Parse(tempEndDateList[1]), int.Parse(tempEndDateList[2])))
                {
                    NGUITools.SetActive(bigWheel, true);
                }
                else
                {
                    NGUITools.SetActive(bigWheel, false);
                }
            }
        }
    }
}

public class StrengthTime : MonoBehaviour
{
    /// <summary>
    /// Minutes per recovered fatigue point, used with FromMinutes and AddMinutes below.
    /// </summary>
    public const int StrengthBackTime = 4;
    public TimeSpan tspan3;
    public TimeSpan famouTimeSpan1;
    int dist;
    int dis;
    DateTime serverTime;
    DateTime day1;
    DateTime day2;
    private void Start()
    {
        // Builds and registers the tooltip once at start-up, so it has text before any press.
        AutoFlashTime();
    }
    /// <summary>
    /// While the icon is held, the text is rebuilt at once and then every second, and releasing
    /// stops it.
    /// </summary>
    void OnPress(bool pressed)
    {
        if (pressed)
        {
            InvokeRepeating("AutoFlashTime", 0f, 1.0f);
        }
        else
            CancelInvoke("AutoFlashTime");
    }
    void OnEnable()
    {
        
    }
    void OnDisable()
    {
        
    }
    private int getRebackFatigue()
    {
        //计算 玩家上次操作时间有几体力已经恢复
        long localTick = DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks;  //获取当前系统时间与开机到现在的时间差
        long currentTick = localTick + UIDataManager.Instance.serverTicks;        //加上 以前记录下的 系统时间差，相差的时间精确到了0.0000001秒  100纳秒
        long fatigueTick = UIDataManager.Instance.role.RoleInfo.RecordFatigueTime;       //获取玩家上次操作体力刷新的时间点
        long span = TimeSpan.FromMinutes(StrengthBackTime).Ticks;                        //也是精确到 100纳秒
        // Integer division counts only whole intervals. With a 4-minute span of 2,400,000,000
        // ticks, 10 elapsed minutes (6,000,000,000 ticks) give 2.
        long num = (currentTick - fatigueTick) / span;                        //得出在这段时间回复了多少体力
        return (int)num;
    }

    private void AutoFlashTime()
    {
        string timeText;
        timeText = "当前时间:" + string.Format("{0:00}:{1:00}:{2:00}",
                                    System.DateTime.Now.Hour,
                                    System.DateTime.Now.Minute,
                                    System.DateTime.Now.Second);
        
        //当前体力 
        if (UIDataManager.Instance.role == null)
        {
            // With no role loaded there is nothing to compute, so the component disables itself
            // and registers no tip.
            enabled = false;
            return;
        }
        // Despite its name, this holds the points still missing: MaxFatigue minus the current
        // value. Zero or less means full.
        int currFatigue = UIDataManager.Instance.role.RoleInfo.MaxFatigue - FatigueTimer.GetCurrFatigue();   
        if (currFatigue <= 0) //如果满体力了
        {
            timeText += "\n体力已回满";
        }
        else
        {
            //回出来的体力
            dist = getRebackFatigue();
            //满体力所用体力
            dis = (UIDataManager.Instance.role.RoleInfo.MaxFatigue - FatigueTimer.GetCurrFatigue());
            //现在的时间
            serverTime = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks).ToLocalTime();

            //下一点体力时间            
            day1 = (new DateTime(UIDataManager.Instance.role.RoleInfo.RecordFatigueTime)).ToLocalTime().AddMinutes((dist + 1) * StrengthBackTime);
            // The next point falls one interval after the dist intervals already elapsed. For
            // example, dist 2 gives record time plus 12 minutes.
            tspan3 = day1 - serverTime;
            timeText += "\n下点体力恢复:" + string.Format("{0:00}:{1:00}:{2:00}", tspan3.Hours, tspan3.Minutes, tspan3.Seconds);

            //满体力时间
            day2 = (new DateTime(UIDataManager.Instance.role.RoleInfo.RecordFatigueTime)).ToLocalTime().AddMinutes((dist + currFatigue) * StrengthBackTime);
            // Full recovery comes after dist plus the missing points. For example, dist 2 and 3
            // missing give record time plus 20 minutes. Only Hours, Minutes and Seconds are
            // formatted.
            tspan3 = day2 - serverTime;

            timeText += "\n恢复全部体力:" + string.Format("{0:00}:{1:00}:{2:00}", tspan3.Hours, tspan3.Minutes, tspan3.Seconds);
        }
        // Registers the composed text as the tip for this icon at a fixed offset, rebuilt on each
        // refresh.
        TipsManger.Instance.RegisterTips(gameObject, timeText, new Vector3(-200f,1,0), TipsManger.Layer.NORMAL);
    }

    /// <summary>
    /// Returns the existing StrengthTime or adds one, so repeated calls keep a single component per
    /// object.
    /// </summary>
    public static StrengthTime get(GameObject gameObj)
    {
        StrengthTime addTimer = gameObj.GetComponent<StrengthTime>();
        if (addTimer == null)
        {
            addTimer = gameObj.AddComponent<StrengthTime>();
        }

        return addTimer;
    }
}
