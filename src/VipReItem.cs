/*
 * Recharge list item for one ChargeConfig. UpdateItemVO stores the config, and Update writes the
 * name, a description that depends on the player's charge history, the icon, the tuijian sprite
 * and the price as up to four digit sprites.
 */
using UnityEngine;

public class VipReItem : BaseItem
{
    public StringDelegate onClickBtn;      //按钮事件        
    public ChargeConfig vo;
    
    private UISprite iconSprite;
    private UILabel name;
    private UILabel content1;
    private UILabel content2;
    private UISprite sprite1;
    private UISprite sprite2;
    private UISprite sprite3;
    private UISprite sprite4;
    private UISprite tuijian;
    private int nub;
    private string num = string.Empty;
    private bool isLoading = false;
    public VipReItem(GameObject go, object itemVO) : base(go, itemVO)
    {
        toggleEnabled = false;
    }

    protected override void InitStatic()
    {
        base.InitStatic();
        Transform tmp = mTrans.Find("Spritebg/Icon");
        if (tmp != null)
            iconSprite = tmp.GetComponent<UISprite>();

        tmp = mTrans.Find("Spritebg/Sprite/Label_name");
        if (tmp != null)
            name = tmp.GetComponent<UILabel>();

        tmp = mTrans.Find("Spritebg/Sprite/Label1");
        if (tmp != null)
            content1 = tmp.GetComponent<UILabel>();

        tmp = mTrans.Find("Spritebg/Sprite/Label2");
        if (tmp != null)
            content2 = tmp.GetComponent<UILabel>();

        tmp = mTrans.Find("Spritebg/Sprite1");
        if (tmp != null)
            sprite1 = tmp.GetComponent<UISprite>();

        tmp = mTrans.Find("Spritebg/Sprite2");
        if (tmp != null)
            sprite2 = tmp.GetComponent<UISprite>();
        
        tmp = mTrans.Find("Spritebg/Sprite3");
        if (tmp != null)
            sprite3 = tmp.GetComponent<UISprite>();
        
        tmp = mTrans.Find("Spritebg/Sprite4");
        if (tmp != null)
            sprite4 = tmp.GetComponent<UISprite>();

        tmp = mTrans.Find("Spritebg/tuijian");
        if (tmp != null)
            tuijian = tmp.GetComponent<UISprite>();
        
    }

    protected override void UpdateItemVO(object itemVO)
    {
        // Item data that is not a ChargeConfig leaves vo null, and Update then changes nothing.
        vo = itemVO as ChargeConfig;
        base.UpdateItemVO(itemVO);
    }

    /// <summary>
    /// Rebuilds everything from vo and the charge records on every call, so a later call picks up
    /// changed records.
    /// </summary>
    public override void  Update()
    {
        if(vo != null)
        {
            if (name != null)
            {
                name.text = vo.Name;
            }
            if (content1 != null)
            {
                // Before any charge the first-purchase text is shown; after that the regular item
                // text.
                if (!UIDataManager.Instance.roleChargeRecordConfig.IsCharge)
                {
                    content1.text = vo.FirstDes;
                }
                else
                {
                    content1.text = vo.ItemInfo;
                }
                // Records "1" and "2" override that text: charge id 1 with RewardCounts above 0
                // shows that count, and charge id 2 bought at least once shows a purchased note.
                // The [RRGGBB]...[-] parts are NGUI colour tags.
                if (UIDataManager.Instance.roleChargeRecordConfig.ChargeRecordDic.ContainsKey("1"))
                {
                    ChargeRecordConfig junk = UIDataManager.Instance.roleChargeRecordConfig.ChargeRecordDic["1"];
                    if (vo._id == "1" && junk.RewardCounts > 0)
                    {
                        content1.text = "这个月已购买\n月卡特权剩余[CC0000]" + junk.RewardCounts + "[-]天";
                    }
                }
                if (UIDataManager.Instance.roleChargeRecordConfig.ChargeRecordDic.ContainsKey("2"))
                {
                    ChargeRecordConfig junk2 = UIDataManager.Instance.roleChargeRecordConfig.ChargeRecordDic["2"];
                    if (vo._id == "2" && junk2.BuyCounts >= 1)
                    {
                        content1.text = "每日赠送[63B8FF]200[-]元宝，终身有效终身卡和月卡效果可以叠加[CC0000](已购买)[-]";
                    }
                }
            }
            // The icon name is ItemIco with a C prefix, so ItemIco 12 gives C12.
            UITool.SetCardIcon(iconSprite, "C" + vo.ItemIco);
            // ShowType 0 hides the tuijian sprite and 1 shows it; any other value leaves its alpha
            // as it was.
            if (vo.ShowType == 0)
            {
                tuijian.alpha = 0;
            }
            else if (vo.ShowType == 1)
            {
                tuijian.alpha = 1;
            }
            // All digit sprites are hidden first. Then only as many are shown as the price has
            // digits, filled from the right, with sprite4 taking the last position.
            sprite1.alpha = 0;
            sprite2.alpha = 0;
            sprite4.alpha = 0;
            sprite3.alpha = 0;
            // Example: money 648 takes the 100 to 999 branch and shows sprite2 = 6, sprite3 = 4
            // and sprite4 = 8, with sprite1 hidden. Money 7 shows only sprite4 = 7. From 10000 up
            // no branch matches, so all four stay hidden.
            if (vo.money < 10)
            {
                nub = vo.money;
                sprite4.alpha = 1;
                for (int i = 0; i < nub.ToString().Length; i++)
                {
                    sprite4.spriteName = nub.ToString();
                }
            }
            else if (vo.money >= 10 && vo.money < 100)
            {
                nub = vo.money;
                sprite4.alpha = 1;
                sprite3.alpha = 1;
                for (int i = 0; i < nub.ToString().Length; i++)
                {
                    // Substring(i, 1) takes the i-th decimal digit from the left: in 42, index 0
                    // gives 4 for sprite3 and index 1 gives 2 for sprite4.
                    num = nub.ToString().Substring(i, 1);
                    if (i == 0)
                    {
                        sprite3.spriteName = num.ToString();
                    }
                    else
                    {
                        sprite4.spriteName = num.ToString();
                    }
                }
            }
            else if (vo.money >= 100 && vo.money < 1000)
            {
                nub = vo.money;
                sprite4.alpha = 1;
                sprite3.alpha = 1;
                sprite2.alpha = 1;
                for (int i = 0; i < nub.ToString().Length; i++)
                {
                    num = nub.ToString().Substring(i, 1);
                    if (i == 0)
                    {
                        sprite2.spriteName = num.ToString();
                    }
                    else if (i == 1)
                    {
                        sprite3.spriteName = num.ToString();
                    }
                    else if (i == 2)
                    {
                        sprite4.spriteName = num.ToString();
                    }
                }
            }
            else if (vo.money >= 1000 && vo.money < 10000)
            {
                nub = vo.money;
                sprite4.alpha = 1;
                sprite3.alpha = 1;
                sprite2.alpha = 1;
                sprite1.alpha = 1;
                for (int i = 0; i < nub.ToString().Length; i++)
                {
                    num = nub.ToString().Substring(i, 1);
                    if (i == 0)
                    {
                        sprite1.spriteName = num.ToString();
                    }
                    else if (i == 1)
                    {
                        sprite2.spriteName = num.ToString();
                    }
                    else if (i == 2)
                    {
                        sprite3.spriteName = num.ToString();
                    }
                    else if (i == 3)
                    {
                        sprite4.spriteName = num.ToString();
                    }
                }
            }
        }
    }
}
