/*
 * Shows the player's hero details inside the pop-up box. Show(true) loads or reveals the hero
 * model for heroItem and fills the name, level, experience, position and fighting labels from
 * UIDataManager. It also starts a one-second timer that redraws the stamina line, and Show(false)
 * stops that timer. Clicks on the close button and the four Item buttons are passed on by name
 * through onClickBtn. heroItem must be set before Show(true), because the model check reads its
 * card id.
 */
using UnityEngine;
using System;

/// <summary>
/// 英雄详情窗口
/// </summary>
public class HeroMenuView : BaseView
{
    public CardGridItem heroItem;

    public StringDelegate onClickBtn;

    private GameObject closeBtn;

    private UILabel nameLabel;
    private UILabel levelLabel;
    private UILabel expLabel;
    private UILabel maxLvLabel;
    private UILabel zhenLabel;
    private UILabel tiliLabel;

    private UILabel Idlabel; //战斗力

    private GameObject model;
    private SkeletonAnimation modelAnim;

    public int currentExp = 0;
    public int nowExp = 0;
    public string currentExpLba;
    public string nowExpLab;
    public int step;
    public TimeSpan tspan3;
    public HeroMenuView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn/Close").gameObject;
        model = mTrans.Find("Model").gameObject;
        modelAnim = model.GetComponent<SkeletonAnimation>();
        nameLabel = mTrans.Find("Label/Name").GetComponent<UILabel>();
        levelLabel = mTrans.Find("Label/Level").GetComponent<UILabel>();
        expLabel = mTrans.Find("Label/Exp").GetComponent<UILabel>();
        maxLvLabel = mTrans.Find("Label/LevelMax").GetComponent<UILabel>();
        zhenLabel = mTrans.Find("Label/ZhenLab").GetComponent<UILabel>();
        tiliLabel = mTrans.Find("Label/Tili").GetComponent<UILabel>();
        Idlabel = mTrans.Find("Label/Id").GetComponent<UILabel>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(mTrans.Find("Btn/Item0").gameObject, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(mTrans.Find("Btn/Item1").gameObject, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(mTrans.Find("Btn/Item2").gameObject, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(mTrans.Find("Btn/Item3").gameObject, 1f).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow)
        {
            // The model object's name records which card it shows, so a matching name skips the
            // reload. Otherwise the model is hidden until HeroResLoaded finishes and renames it.
            if (model == null || model.name != "Hero_" + heroItem.vo.CardId)
            {
                model.SetActive(false);
                ResManager.Instance.getHeorRes(heroItem.vo.CardId, HeroResLoaded);
            }
            else
            {
                model.SetActive(true);
            }
            Idlabel.text = "战斗力：[32CD32] " + UIDataManager.Instance.GetMyFighting() + "[-]";
            nameLabel.text = UIDataManager.Instance.role.Nick;
            levelLabel.text = "[32CD32]LV." + UIDataManager.Instance.role.RoleInfo.Level + "[-]";

            // Values of 1,000,000 and up are shown in units of ten thousand. An Exp of 1,234,567
            // divides to 123.4567, floors to 123 and prints as 123万; smaller values print as the
            // raw number.
            if (UIDataManager.Instance.role.RoleInfo.Exp >= 1000000)
            {
                currentExp = (int)Math.Floor((float)UIDataManager.Instance.role.RoleInfo.Exp / 10000);
                currentExpLba = currentExp.ToString() + "万";
            }
            else
            {
                currentExpLba = UIDataManager.Instance.role.RoleInfo.Exp.ToString();
            }

            if (UIDataManager.Instance.role.RoleInfo.LvExp >= 1000000)
            {
                // The level requirement rounds up instead: 1,500,001 divides to 150.0001 and
                // prints as 151万.
                nowExp = (int)Math.Ceiling((float)UIDataManager.Instance.role.RoleInfo.LvExp / 10000);
                nowExpLab = nowExp.ToString() + "万";
            }
            else
            {
                nowExpLab = UIDataManager.Instance.role.RoleInfo.LvExp.ToString();
            }
            expLabel.text = "经验值：[32CD32] " + currentExpLba + "/" + nowExpLab + "[-]";

            maxLvLabel.text = "当前武将等级上限:[32CD32] " + UIDataManager.Instance.role.RoleInfo.Level + "[-]";

            zhenLabel.text = "可上阵人数:[32CD32] " + UIDataManager.Instance.role.RoleInfo.MaxPosition + "[-]";

            // Called once right away so the stamina text is filled before the first timer tick.
            timerHander();

            TimerMgr.Instance.AddCallBack(timerHander, TimerMgr.RepeatType.OneSecond);
        }
        else
        {
            // Removing the callback here stops the timer from updating labels on a hidden panel.
            TimerMgr.Instance.RemoveCallBack(timerHander, TimerMgr.RepeatType.OneSecond);
        }
    }

    private void timerHander()
    {
        // With no role loaded, the handler unregisters itself and returns, so it stops firing.
        if (UIDataManager.Instance.role == null)
        {
            TimerMgr.Instance.RemoveCallBack(timerHander, TimerMgr.RepeatType.OneSecond);
            return;
        }

        string timeEnd = string.Empty;
        // t is how much stamina is still missing. Zero or less means stamina is full.
        int t = UIDataManager.Instance.role.RoleInfo.MaxFatigue - FatigueTimer.GetCurrFatigue();
        if (t <= 0)
        {
            timeEnd += "体力已回满";
        }
        else
        {
            int z = getRebackFatigue();
            // d is the current server time: local UTC ticks, minus the stored local reference,
            // plus the stored server reference. This makes the countdown follow the server clock.
            DateTime d = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks).ToLocalTime();
            // Full time is the recorded fatigue time plus (z + t) four-minute steps. Example: the
            // record is at 12:00 and the server clock reads 12:10, so z is 2. With 3 stamina
            // missing, d1 is 12:20 and the countdown reads 00:10:00.
            DateTime d1 = new DateTime(UIDataManager.Instance.role.RoleInfo.RecordFatigueTime).ToLocalTime().AddMinutes((z + t) * 4);
            tspan3 = d1 - d;
            timeEnd += "[32CD32]" + string.Format("{0:00}:{1:00}:{2:00}", tspan3.Hours, tspan3.Minutes, tspan3.Seconds) + "[-]后回满";
        }
        tiliLabel.text = FatigueTimer.GetCurrFatigue() + "/" + UIDataManager.Instance.role.RoleInfo.MaxFatigue + "   " + timeEnd;
    }

    private int getRebackFatigue()
    {
        // Counts whole four-minute intervals between the recorded fatigue time and the current
        // server time. The long division drops any remainder, so 10 minutes gives 2.
        long tk = DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks;
        long c = tk + UIDataManager.Instance.serverTicks;
        long e = UIDataManager.Instance.role.RoleInfo.RecordFatigueTime;
        long t = (long)(c - e) / TimeSpan.FromMinutes(4).Ticks;
        return (int)t;
    }

    private void HeroResLoaded(ResLoader data)
    {
        // On a load error the model stays inactive, as Show left it.
        if (data.loadError) return;

        GameObject mo;
        if (data.resType == ResLoader.RESTYPE.WWW)
        {
            // WWW loads take the bundle's main asset; other loads already carry the GameObject.
            mo = (GameObject)data.www.assetBundle.mainAsset;
        }
        else
        {
            mo = data.gameObj;
        }

        SkeletonDataAsset heroCharacterData = mo.GetComponent<HeroManager>().MySkeletonAnimation.skeletonDataAsset;
        modelAnim.skeletonDataAsset = heroCharacterData;
        //修复ID切换时闭眼的问题
        modelAnim.skeletonDataAsset.Clear();
        // Reset comes after the data swap so the animation is rebuilt from the new skeleton before
        // Idle is set to loop on track 0.
        modelAnim.Reset();
        modelAnim.state.SetAnimation(0, "Idle", true);
        // Naming the model after the card lets the next Show with the same card skip the load.
        model.name = "Hero_" + heroItem.vo.CardId;
        model.SetActive(true);
    }
}
