/*
 * Runs the VIP window: a header with the role's VIP level, progress toward the next level and
 * digit sprites for both. It also holds two sub-panels, the recharge list and the privileges mall,
 * switched by showVipTapy. InitStatic finds every child by path, builds both sub-panels and fills
 * the header through SetLordVipVO. In the mall, Variables holds the VIP level being browsed; the
 * left and right buttons step it, setVO redraws the gift for that level and setBuyVip claims it
 * through Cmds1.GetBuyGiftList. The header code handles levels 0 to 12, drawing 12 as max.
 */
using UnityEngine;


public class VipView : BasePanel {
    public enum VipType
    {
        ONE,
        TWO,
    }

	public StringDelegate onClickBtn;
    public GameObject closeBtn;
    UILabel SpriteVip;
    public UISprite SpriteExe;
    UILabel SpriteVipNum;
    public GameObject tabBtn;
    public GameObject tab1Btn;
    public GameObject titleLabel1;
    public GameObject titleLabel2;
    public UILabel labelExe;
    UILabel labelDiamond;

    public UISprite num01;
    public UISprite num02;
    public UISprite num03;
    public UISprite num04;

    public VipRechargeView rechargeView;
    public VipPrivilegesMallView privilegesMallView;

    /// <summary>
    /// Configs for the current, previous and next VIP level, reloaded by SetLordVipVO.
    /// </summary>
    VIPConfig vipConfig;
    VIPConfig vipConfig1;
    VIPConfig vipConfig2;
    RoleInfo roleInfo;
    private int roleVip;

    public GameObject label_Tips;
    public GameObject spritebg;
    public GameObject sprite_bb;

    public int numVip;
    public UISlider progressBar;

    /// <summary>
    /// VIP level browsed in the mall. It starts at 1 and is raised to the role's level when that
    /// level is above 1, so roles at level 0 and 1 both browse from 1.
    /// </summary>
    public int Variables=1;

    public VipView(GameObject go) : base(go) { }

	protected override void InitStatic()
	{
		closeBtn = mTrans.Find("Btn_Close").gameObject;

        titleLabel1 = mTrans.Find("Sprite_Bg/SpriteTitle1").gameObject;
        titleLabel2 = mTrans.Find("Sprite_Bg/SpriteTitle2").gameObject;
        // The window opens with the recharge title, so the mall title starts hidden.
        NGUITools.SetActive(titleLabel2, false);

        num01 = mTrans.Find("Sprite_Bg/Sprite_bg/num01").GetComponent<UISprite>();
        num02 = mTrans.Find("Sprite_Bg/Sprite_bg/num02").GetComponent<UISprite>();
        num03 = mTrans.Find("Sprite_Bg/Sprite_bg/Spritebg/num03").GetComponent<UISprite>();
        num04 = mTrans.Find("Sprite_Bg/Sprite_bg/Spritebg/num04").GetComponent<UISprite>();

        SpriteVip = mTrans.Find("Sprite_Bg/Sprite_bg/Sprite_vip").GetComponent<UILabel>();
        
        SpriteVipNum = mTrans.Find("Sprite_Bg/Sprite_bg/Spritebg/Label_vipNum").GetComponent<UILabel>();
		
        labelExe = mTrans.Find("Sprite_Bg/Sprite_bg/Label_exe").GetComponent<UILabel>();

        progressBar = mTrans.Find("Sprite_Bg/Sprite_bg/ProgressBar").GetComponent<UISlider>();

        tabBtn = mTrans.Find("Sprite_Bg/Sprite_bg/Button_Tab").gameObject;
        tab1Btn = mTrans.Find("Sprite_Bg/Sprite_bg/Button_Tab1").gameObject;

        labelDiamond = mTrans.Find("Sprite_Bg/Sprite_bg/Spritebg/Label_diamond").GetComponent<UILabel>();

        label_Tips = mTrans.Find("Sprite_Bg/Sprite_bg/Label_Tips").gameObject;
        spritebg = mTrans.Find("Sprite_Bg/Sprite_bg/Spritebg").gameObject;
        sprite_bb = mTrans.Find("Sprite_Bg/Sprite_bg/Sprite_bb").gameObject;

        rechargeView = new VipRechargeView(mTrans.Find("Recharge").gameObject);
        privilegesMallView = new VipPrivilegesMallView(mTrans.Find("PrivilegesMall").gameObject);

        roleInfo = UIDataManager.Instance.role.RoleInfo;
        vipConfig = DataReader.GetVipConfig(roleInfo.VIP);
        vipConfig1 = DataReader.GetVipConfig(roleInfo.VIP - 1);
        vipConfig2 = DataReader.GetVipConfig(roleInfo.VIP + 1);
        roleVip = UIDataManager.Instance.role.RoleInfo.VIP;

        if (roleVip > 1)
        {
            Variables = roleVip;
        }
        
        // SetLordVipVO reloads the role and configs itself, so the header reflects the role at the
        // moment of the call.
        SetLordVipVO();
	} 
	
	protected override void AddEvent()
	{
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(tabBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(tab1Btn).onClick = OnBtnClicked;
        

        // Both sub-panels report button names into the same OnClickBtn switch.
        rechargeView.onClickBtn = OnClickBtn;
        privilegesMallView.onClickBtn = OnClickBtn;

        // Sprite_Box shows the tip through onClickBtn and hides it through this release callback.
        privilegesMallView.upClickBtn = UpClickBtn;
        
	}

    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
		{
            onClickBtn(source.name);
		}
    }

	void OnClickBtn (string btnName)
	{
        switch (btnName)
        {
            case "Button_right":
                // setVO hides the left button at 1 and the right button at 12, and that is what
                // keeps Variables between 1 and 12.
                Variables++;
                setVO(Variables);
                break;
            case "Button_left":
                Variables--;
                setVO(Variables);
                break;
            case "Button_buy":
                // Claims the gift of the level currently browsed, not necessarily the role's own
                // level.
                setBuyVip(Variables);
                break;
            case "Sprite_Box":
                NGUITools.SetActive(privilegesMallView.spriteTip, true);
                break;
        }
	}

    void UpClickBtn(string btnName)
    {
        switch (btnName)
        {
            case "Sprite_Box":
                NGUITools.SetActive(privilegesMallView.spriteTip, false);
                break;
        }
    }

    /***********VIPPower***********/

    public void setVO(int lab)
    {
        // Rereads role data on each call, so a level gained since the window opened is used.
        roleInfo = UIDataManager.Instance.role.RoleInfo;
        roleVip = UIDataManager.Instance.role.RoleInfo.VIP;
        privilegesMallView.spriteVIP1.alpha = 1;
        // Gray marks a level at or below the role's own whose VipGitList entry is false; setBuyVip
        // reads this color back to decide whether to claim.
        if (lab <= roleVip && !roleInfo.VipGitList[lab])
        {
            privilegesMallView.buySprite.color = Color.gray;
        }
        else
        {
            privilegesMallView.buySprite.color = Color.white;
        }

        // Arrow visibility at the ends of the 1 to 12 range.
        if (lab == 1)
        {
            NGUITools.SetActive(privilegesMallView.rightBtn, true);
            NGUITools.SetActive(privilegesMallView.leftBtn, false);
        }
        else if (lab < 12)
        {
            NGUITools.SetActive(privilegesMallView.rightBtn, true);
            NGUITools.SetActive(privilegesMallView.leftBtn, true);
        }
        else if (lab == 12)
        {
            NGUITools.SetActive(privilegesMallView.rightBtn, false);
            NGUITools.SetActive(privilegesMallView.leftBtn, true);
        }

        // The level is drawn with two digit sprites: 7 shows "7" with the second sprite hidden by
        // alpha 0, 10 shows "1" and "0", and 11 shows "1" and "1".
        if (lab < 10)
        {
            privilegesMallView.spriteVIP2.alpha = 0;
            privilegesMallView.spriteVIP1.spriteName = lab.ToString();
        }
        else if (lab == 10)
        {
            privilegesMallView.spriteVIP2.alpha = 1;
            privilegesMallView.spriteVIP1.spriteName = "1";
            privilegesMallView.spriteVIP2.spriteName = "0";
        }
        else if (lab > 10)
        {
            privilegesMallView.spriteVIP2.alpha = 1;
            privilegesMallView.spriteVIP1.spriteName = "1";
            privilegesMallView.spriteVIP2.spriteName = (lab - 10).ToString();
        }

        // Prices, reward contents, name and description for the browsed level come from
        // DataReader's gift and VIP tables.
        VIPGiftConfig vipGiftConfig = DataReader.GetVipGiftConfig(lab);
        privilegesMallView.listPriceLabel.text = vipGiftConfig.Prices.ToString();
        privilegesMallView.specialOfferLabel.text = vipGiftConfig.DiscountPrice.ToString();
        RewardForShow rfs = UIDataManager.Instance.GetRewardFromString(vipGiftConfig.Content);
        privilegesMallView.SetRewardVO(rfs, vipGiftConfig.Name);
        VIPConfig prompt = DataReader.GetVipConfig(lab);
        privilegesMallView.promptLabel.text = prompt.VipDesc;
        privilegesMallView.vipContentLabel.text = "VIP" + lab + "可购买VIP" + lab + "特权礼包";
        // The first text is used for levels above the role's. Otherwise a true VipGitList entry
        // picks the second text and a false entry picks the third.
        if (roleVip < lab)
        {
            privilegesMallView.buyLab.text = "购买";
        }
        else if ((roleInfo.VipGitList != null) && (roleInfo.VipGitList[lab] == true))
        {
            privilegesMallView.buyLab.text = "可购买";
        }
        else
        {
            privilegesMallView.buyLab.text = "已购买";
        }
    }

    public void setBuyVip(int lat)
    {
        roleInfo = UIDataManager.Instance.role.RoleInfo;
        roleVip = UIDataManager.Instance.role.RoleInfo.VIP;
        VIPGiftConfig vipGiftConfig = DataReader.GetVipGiftConfig(lat);
        // Only levels up to the role's own can be claimed; higher levels show a float message.
        if (lat <= roleVip)
        {
            // Uses the button color as the claimed flag, as set by setVO or by a successful claim
            // below.
            if (privilegesMallView.buySprite.color == Color.gray)
            {
                UITool.ShowFloatMsg("已领取");
            }
            else
            {
                Cmds1.GetBuyGiftList(vipGiftConfig._id, param =>
                {
                    // On success the entry is marked claimed locally and rewards are added. The
                    // button is grayed, matching what setVO would show the next time.
                    roleInfo.VipGitList[lat] = false;

                    UIDataManager.Instance.AddRewardData(param, false, true);

                    UITool.ShowLoading(false, true);
                    UITool.ShowFloatMsg("领取成功");
                    privilegesMallView.buySprite.color = Color.gray;
                });
            }
        }
        else
        {
            UITool.ShowFloatMsg("无法领取，当前VIP等级不够");
        }
    }

    public void showVipTapy(int lab)
    {
        switch (lab)
        {
            // 0 shows recharge and 1 shows the mall; any other value changes nothing.
            case 0:
                rechargeView.Show(true);
                privilegesMallView.Show(false);
                NGUITools.SetActive(titleLabel2, false);
                NGUITools.SetActive(titleLabel1, true);
                NGUITools.SetActive(tabBtn, true);
                NGUITools.SetActive(tab1Btn, false);
                break;
            case 1:
                rechargeView.Show(false);
                privilegesMallView.Show(true);

                // Resets Variables from the role's current level each time the mall opens,
                // discarding earlier browsing.
                int roleVip = UIDataManager.Instance.role.RoleInfo.VIP;
                if (roleVip > 1)
                {
                    Variables = roleVip;
                }

                // At level 12 the header switches to the max layout with a full bar.
                if (roleVip == 12)
                {
                    NGUITools.SetActive(label_Tips, true);
                    NGUITools.SetActive(sprite_bb, true);
                    NGUITools.SetActive(spritebg, false);
                    labelExe.text = "Max/Max";
                    progressBar.value = 1;
                }
                else
                {
                    NGUITools.SetActive(label_Tips, false);
                    NGUITools.SetActive(sprite_bb, false);
                    NGUITools.SetActive(spritebg, true);
                }

                NGUITools.SetActive(titleLabel1, false);
                NGUITools.SetActive(titleLabel2, true);
                NGUITools.SetActive(tabBtn, false);
                NGUITools.SetActive(tab1Btn, true);
                break;
        }
    }

    public void SetLordVipVO()
    {
        roleInfo = UIDataManager.Instance.role.RoleInfo;
        roleVip = UIDataManager.Instance.role.RoleInfo.VIP;
        vipConfig = DataReader.GetVipConfig(roleInfo.VIP);
        vipConfig1 = DataReader.GetVipConfig(roleInfo.VIP - 1);
        vipConfig2 = DataReader.GetVipConfig(roleInfo.VIP + 1);

        // Level 0 measures from zero. For example, 30 exp with 100 needed for level 1 shows
        // "30/100", a bar of 0.3 and 70 remaining.
        if (roleVip.ToString() == "0")
        {
            labelExe.text = UIDataManager.Instance.role.RoleInfo.TotalVIPExp + "/" + vipConfig2.TotalVIPExp;
            progressBar.value = Mathf.Floor(UIDataManager.Instance.role.RoleInfo.TotalVIPExp) / vipConfig2.TotalVIPExp;
            labelDiamond.text = (vipConfig2.TotalVIPExp - UIDataManager.Instance.role.RoleInfo.TotalVIPExp).ToString();
        }
        else if (roleVip < 12)
        {
            // Levels 1 to 11 measure inside the current level. For example, a total of 150 at a
            // level starting at 100, with the next level at 300, shows "50/200", a bar of 0.25 and
            // 150 remaining.
            labelExe.text = (roleInfo.TotalVIPExp - vipConfig.TotalVIPExp).ToString() + "/" + (vipConfig2.TotalVIPExp - vipConfig.TotalVIPExp);
            progressBar.value = Mathf.Floor((roleInfo.TotalVIPExp - vipConfig.TotalVIPExp)) / Mathf.Floor((vipConfig2.TotalVIPExp - vipConfig.TotalVIPExp));
            labelDiamond.text = ((vipConfig2.TotalVIPExp - vipConfig.TotalVIPExp) - (roleInfo.TotalVIPExp - vipConfig.TotalVIPExp)).ToString();
        }
        else if (roleVip == 12)
        {
            NGUITools.SetActive(label_Tips, true);
            NGUITools.SetActive(sprite_bb, true);
            NGUITools.SetActive(spritebg, false);
            labelExe.text = "Max/Max";
            progressBar.value = 1;
        }

        SpriteVip.text = roleVip.ToString();

        // Current level digits: one sprite for 0 to 9, and "1" plus a second digit for 10 to 12.
        if (roleVip == 0)
        {
            num01.spriteName = "0";
            num02.spriteName = "";
        }
        else if (roleVip == 1)
        {
            num01.spriteName = "1";
            num02.spriteName = "";
        }
        else if (roleVip == 2)
        {
            num01.spriteName = "2";
            num02.spriteName = "";
        }
        else if (roleVip == 3)
        {
            num01.spriteName = "3";
            num02.spriteName = "";
        }
        else if (roleVip == 4)
        {
            num01.spriteName = "4";
            num02.spriteName = "";
        }
        else if (roleVip == 5)
        {
            num01.spriteName = "5";
            num02.spriteName = "";
        }
        else if (roleVip == 6)
        {
            num01.spriteName = "6";
            num02.spriteName = "";
        }
        else if (roleVip == 7)
        {
            num01.spriteName = "7";
            num02.spriteName = "";
        }
        else if (roleVip == 8)
        {
            num01.spriteName = "8";
            num02.spriteName = "";
        }
        else if (roleVip == 9)
        {
            num01.spriteName = "9";
            num02.spriteName = "";
        }
        else if (roleVip == 10)
        {
            num01.spriteName = "1";
            num02.spriteName = "0";
        }
        else if (roleVip == 11)
        {
            num01.spriteName = "1";
            num02.spriteName = "1";
        }
        else if (roleVip == 12)
        {
            num01.spriteName = "1";
            num02.spriteName = "2";
        }

        // At 12 the max layout is applied and the next-level number is not drawn.
        if (roleVip.ToString() == "12")
        {
            NGUITools.SetActive(label_Tips, true);
            NGUITools.SetActive(sprite_bb, true);
            NGUITools.SetActive(spritebg, false);
            labelExe.text = "Max/Max";
            progressBar.value = 1;
        }
        else
        {
            // Below 12 the header also shows the next level; for example, level 9 gives "10",
            // drawn as "1" and "0".
            SpriteVipNum.text = (roleVip + 1).ToString();

            if (roleVip == 0)
            {
                num03.spriteName = "1";
                num04.spriteName = "";
            }
            else if (roleVip == 1)
            {
                num03.spriteName = "2";
                num04.spriteName = "";
            }
            else if (roleVip == 2)
            {
                num03.spriteName = "3";
                num04.spriteName = "";
            }
            else if (roleVip == 3)
            {
                num03.spriteName = "4";
                num04.spriteName = "";
            }
            else if (roleVip == 4)
            {
                num03.spriteName = "5";
                num04.spriteName = "";
            }
            else if (roleVip == 5)
            {
                num03.spriteName = "6";
                num04.spriteName = "";
            }
            else if (roleVip == 6)
            {
                num03.spriteName = "7";
                num04.spriteName = "";
            }
            else if (roleVip == 7)
            {
                num03.spriteName = "8";
                num04.spriteName = "";
            }
            else if (roleVip == 8)
            {
                num03.spriteName = "9";
                num04.spriteName = "";
            }
            else if (roleVip == 9)
            {
                num03.spriteName = "1";
                num04.spriteName = "0";
            }
            else if (roleVip == 10)
            {
                num03.spriteName = "1";
                num04.spriteName = "1";
            }
            else if (roleVip == 11)
            {
                num03.spriteName = "1";
                num04.spriteName = "2";
            }
            else if (roleVip == 12)
            {
                num03.spriteName = "";
                num04.spriteName = "";
            }
        }
    }
}
