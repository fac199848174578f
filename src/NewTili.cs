/*
 * Stamina claim panel with three timed slots. SetVO fills each slot's time and stamina labels,
 * caches the stamina texts, calls checkedGet and registers it with TimerMgr to repeat every
 * second. checkedGet does its work on the first call and then on every 61st call. Each time it
 * chooses the banner's time range and stamina text from the server's hour and minute, then walks
 * the configs to set the claim button's visibility and color and to pick configNum. A Buttonbg
 * click passes configNum to setInfo, which refuses while the button's default color is gray.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewTili : BaseView
{
    public StringDelegate onClickBtn;
    List<UISprite> spriteNameList;
    List<UILabel> labList;
    List<GameObject> btnList;
    List<UILabel> timeList;
    List<UILabel> tiliList;
    /// <summary>
    /// Stamina texts of slots 1 to 3, which checkedGet shows in labelTiliNum.
    /// </summary>
    string tili1 = string.Empty;
    string tili2 = string.Empty;
    string tili3 = string.Empty;

    private GameObject redTipObj = null;
    public UILabel labelTiliNum;
    public UILabel labeltime;
    public GameObject buttonbg;
    public UIButton buttonSet;
    public UISprite btnSprite;
    public UISprite sprite_Linqu;
    List<ActivityConfig> data;
    private int cueTime = 60;

    /// <summary>
    /// Bounds of the current claim window as HHMM numbers; both are 0 outside every window.
    /// </summary>
    private int labtimeA = 0;
    private int labtimeB = 0;
    /// <summary>
    /// cab1 is the matched window's slot number and cab2 counts loop passes. The loop stops when
    /// the two meet, and because cab2 is a field it keeps its count between runs unless it is reset
    /// there.
    /// </summary>
    private int cab1 = 0;
    private int cab2 = 0;
    /// <summary>
    /// The config that a Buttonbg click claims; checkedGet reassigns it on each loop pass.
    /// </summary>
    ActivityConfig configNum;
    static Dictionary<string, int> dio;

    public NewTili(GameObject go)
        : base(go)
    {

    }

    protected override void InitStatic()
    {
        spriteNameList = new List<UISprite>();
        // Slots live under Sprite/Sprite/SpriteN for N from 1 to 3, so list index i is slot i+1.
        for (int i = 1; i < 4; i++)
        {
            spriteNameList.Add(mTrans.Find("Sprite/Sprite/Sprite" + i.ToString() + "/Sprite_name").GetComponent<UISprite>());
        }
        labList = new List<UILabel>();
        for (int i = 1; i < 4; i++)
        {
            labList.Add(mTrans.Find("Sprite/Sprite/Sprite" + i.ToString() + "/Label").GetComponent<UILabel>());
        }

        btnList = new List<GameObject>();
        for (int i = 1; i < 4; i++)
        {
            btnList.Add(mTrans.Find("Sprite/Sprite/Sprite" + i.ToString() + "/Button" + i.ToString()).gameObject);
        }
        timeList = new List<UILabel>();
        for (int i = 1; i < 4; i++)
        {
            timeList.Add(mTrans.Find("Sprite/Sprite/Sprite" + i.ToString() + "/Label_time").GetComponent<UILabel>());
        }
        tiliList = new List<UILabel>();
        for (int i = 1; i < 4; i++)
        {
            tiliList.Add(mTrans.Find("Sprite/Sprite/Sprite" + i.ToString() + "/Label_tili").GetComponent<UILabel>());
        }
        labelTiliNum = mTrans.Find("Sprite/Sprite/SpriteBg/LabelTiliNum").GetComponent<UILabel>();
        labeltime = mTrans.Find("Sprite/Sprite/SpriteBg/Label_time").GetComponent<UILabel>();
        buttonbg = mTrans.Find("Sprite/Sprite/SpriteBg/Buttonbg").gameObject;
        buttonSet = mTrans.Find("Sprite/Sprite/SpriteBg/Buttonbg").GetComponent<UIButton>();
        btnSprite = mTrans.Find("Sprite/Sprite/SpriteBg/Buttonbg/Sprite").GetComponent<UISprite>();
        sprite_Linqu = mTrans.Find("Sprite/Sprite/SpriteBg/Sprite_Linqu").GetComponent<UISprite>();
    }

    protected override void AddEvent()
    {

        MouseClickEvent.Get(btnList[0]).onClick = OnBtnClicked;
        MouseClickEvent.Get(btnList[1]).onClick = OnBtnClicked;
        MouseClickEvent.Get(btnList[2]).onClick = OnBtnClicked;
        // All four buttons share one handler, and only Buttonbg leads to a claim.
        MouseClickEvent.Get(buttonbg).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        switch (source.name)
        {
            case "Button1":
                break;
            case "Button2":
                break;
            case "Button3":
                break;
            case "Buttonbg":
                setInfo(configNum);                
                break;
        }
    }

    public void setInfo(ActivityConfig config)
    {
        // The gray default color that checkedGet sets serves as the not-claimable flag.
        if (buttonSet.defaultColor == Color.gray)
        {
            UITool.ShowFloatMsg("未到领取时间", 2f);
            return;
        }
        // The callback leaves IsRewardCanGet unchanged, so the claimed look it sets lasts until
        // checkedGet next recomputes from that field.
        Cmds1.AcitivtyReward(config._id, (RewardConfig list) => {
            config.LastGainRewardTime = UIDataManager.Instance.serverTicks;
            
            UITool.ShowLoading(false, true);
            UIDataManager.Instance.AddRewardData(list, false);
            UITool.ShowFloatMsg("体力领取成功", 2f);
            sprite_Linqu.alpha = 1f;
            buttonbg.SetActive(false);
        });
    }
    public void SetVO(List<ActivityConfig> configs)
    {
        data = configs;
        // configs may hold at most three entries, one per slot, because the label lists have
        // three.
        for (int i = 0; i < configs.Count; i++)
        {
            ActivityConfig config = configs[i];
            timeList[i].text = config.GetTime;
            // Keeps only the amount, so 体力(50) becomes 50.
            string str = config.Rewards.Replace("体力", string.Empty)
                .Replace("(", string.Empty).Replace(")", string.Empty).Replace("（", string.Empty).Replace("）", string.Empty);
            tiliList[i].text = str;
            if (i == 0)
            {
                tili1 = tiliList[0].text;
            }
            else if (i == 1)
            {
                tili2 = tiliList[1].text;
            }
            else if (i == 2)
            {
                tili3 = tiliList[2].text;
            }
        }
        checkedGet();
        TimerMgr.Instance.AddCallBack(checkedGet, TimerMgr.RepeatType.OneSecond);
    }

    void checkedGet() 
    {
        // After each run, 60 calls are skipped; runs happen at calls 1, 62 and 123.
        if (cueTime != 60)
        {
            cueTime++;
            return;
        }
        cueTime = 0;
        DateTime nowtime = (new System.DateTime(UIDataManager.Instance.serverTicks)).ToLocalTime();
        for (int i = 0; i < data.Count; i++)
        {
            ActivityConfig is_conne = data[i];
            // GetTime must contain '-', otherwise arrtime[1] throws.
            string[] arrtime = is_conne.GetTime.Split('-');
            string arrtime1 = arrtime[0].Replace(":", string.Empty);
            string arrtime2 = arrtime[1].Replace(":", string.Empty);

            // HHMM as one number: 19:45 gives 1945.
            int currentime = nowtime.Hour * 100 + nowtime.Minute;
            // Banner: after 19:30 up to 23:00 shows slot 3, after 13:30 up to 19:30 shows slot 2,
            // and any other time shows slot 1, so 14:00 (1400) shows slot 2's text. Only the first
            // band also updates the claim state here.
            if (1930 < currentime && currentime <= 2300)
            {
                labeltime.text = "21:00-23:00";
                labelTiliNum.text = tili3;
                if (is_conne.IsRewardCanGet == 2)
                {
                    sprite_Linqu.alpha = 0f;
                    buttonbg.SetActive(true);
                }
                else if (is_conne.IsRewardCanGet == 1)
                {
                    sprite_Linqu.alpha = 1f;
                    buttonbg.SetActive(false);
                }
            }
            else if (1330 < currentime && currentime <= 1930)
            {
                labeltime.text = "17:30-19:30";
                labelTiliNum.text = tili2;
            }
            else
            {
                labeltime.text = "11:30-13:30";
                labelTiliNum.text = tili1;
            }

            // The matched range sets cab1: 17:30–19:30 gives 2, 11:30–13:30 gives 1 and
            // 21:00–23:00 gives 3, ends included. Outside all three, both bounds are 0 and cab1
            // keeps its last value.
            if (1730 <= currentime && currentime <= 1930)
            {
                labtimeA = 1730;
                labtimeB = 1930;
                cab1 = 2;

            }
            else if (1130 <= currentime && currentime <= 1330)
            {
                labtimeA = 1130;
                labtimeB = 1930;
                cab1 = 1;
            }
            else if (2100 <= currentime && currentime <= 2300)
            {
                labtimeA = 2100;
                labtimeB = 2300;
                cab1 = 3;
            }
            else
            {
                labtimeA = 0;
                labtimeB = 0;
            }

            // Inside any window, IsRewardCanGet 0 or 2 shows the button and hides the claimed
            // sprite, and 1 does the reverse.
            if ((2100 <= currentime && currentime <= 2300) || (1730 <= currentime && currentime <= 1930) || (1130 <= currentime && currentime <= 1330))
            {
                if (is_conne.IsRewardCanGet == 2 || is_conne.IsRewardCanGet == 0)
                {
                    sprite_Linqu.alpha = 0f;
                    buttonbg.SetActive(true);
                }
                else if (is_conne.IsRewardCanGet == 1)
                {
                    sprite_Linqu.alpha = 1f;
                    buttonbg.SetActive(false);
                }
            }

            // Only IsRewardCanGet 2 turns the button white, which setInfo takes as claimable. With
            // both bounds at 0 this branch is taken only at 00:00. At any other time the else
            // branch grays the button and ends the loop at the first config.
            if (labtimeA <= currentime && currentime <= labtimeB)
            {
                if (is_conne.IsRewardCanGet == 2)
                {
                    buttonSet.defaultColor = Color.white;
                    btnSprite.color = Color.white;
                    configNum = data[i];
                }                    
                else
                {
                    buttonSet.defaultColor = Color.gray;
                    btnSprite.color = Color.gray;
                    configNum = data[i];
                }                    

            }
            else
            {
                buttonSet.defaultColor = Color.gray;
                btnSprite.color = Color.gray;
                configNum = data[i];
                break;
            }
            // At 18:00 cab1 is 2, so, starting from cab2 0, the loop visits data[0] and data[1]
            // and stops with configNum set to data[1].
            cab2++;
            if (cab2 == cab1)
            {
                cab2 = 0;
                break;
            }
        }
    }

    public void SetTIleTIps(GameObject obj)
    {
        redTipObj = obj;
    }
}
