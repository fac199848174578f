/*
 * Redeems an activation code from the activation tab. Clicking the receive button sends the typed
 * text to the server and then builds one floating message that lists every reward in the reply.
 * Coin, diamond and stamina are snapshotted before the request, so the callback reports them as
 * differences from the returned role info. Item lists are read straight from the reply. The reply
 * is then handed to UIDataManager and gold statistics are logged, so the StatisticsManager fields
 * are set before the request goes out.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class NewActivityActivation : BaseView
{
    public StringDelegate onClickBtn;
    public GameObject  btnReceive ;
    public UILabel input;


    public NewActivityActivation(GameObject go)
        : base(go)
    {

    }
    protected override void InitStatic()
    {
        // Both lookups use paths under this view's root; a missing child makes Find return null,
        // and the member access throws before AddEvent wires the click.
        btnReceive = mTrans.Find("Button_Receive").gameObject;
        input = mTrans.Find("Input/Label").GetComponent<UILabel>();

    }
    protected override void AddEvent()
    {
        MouseClickEvent.Get(btnReceive).onClick = OnBtnClicked;
    }
    /// <summary>
    /// 按钮事件
    /// </summary>
    /// <param name="source"></param>
    void OnBtnClicked(GameObject source)
    {
        switch (source.name)
        {
            //领取
            case "Button_Receive":
                // The loading indicator is hidden only inside the success callback below, so it
                // stays up for the whole round trip.
                UITool.ShowLoading(true);
                // Records the diamond count before redeeming, paired with the LogUserGold call at
                // the end of the callback.
                StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
                StatisticsManager.Instance.GoldType = 6;
                // These locals are captured by the callback and subtracted from the returned
                // totals; e.g. 1000 coins before and 1500 after gives a coin part of x500.
                int tempcoin = UIDataManager.Instance.role.RoleInfo.Coin;
                int tempdiamond = UIDataManager.Instance.role.RoleInfo.Diamond;
                int temptili = UIDataManager.Instance.role.RoleInfo.Fatigue;

                Cmds1.UseActivationCode(input.text,param =>
                {
                    string equipbagname = string.Empty;
                    // Each reward list may be null and is then skipped; entries are joined as
                    // name, x, count and a comma, with bags and cards always counted as 1.
                    if (param.EquipmentBagList != null)
                    {
                        for (int i = 0; i < param.EquipmentBagList.Count; i++)
                        {
                            equipbagname += (param.EquipmentBagList[i].Name + "x1,");
                        }
                    }
                    string equipfragmentname = string.Empty;
                    if (param.EquipmentFragmentList != null)
                    {
                        for (int i = 0; i < param.EquipmentFragmentList.Count; i++)
                        {
                            equipfragmentname += (param.EquipmentFragmentList[i].Name + "x"+ param.EquipmentFragmentList[i].Count + ",");
                        }
                    }
                    string CardConfigname = string.Empty;
                    if (param.RewardCards != null)
                    {
                        for (int i = 0; i < param.RewardCards.Count; i++)
                        {
                            CardConfigname += (param.RewardCards[i].Name + "x1,");
                        }
                    }
                    string cardfragmentname = string.Empty;
                    if (param.RewardFragments != null)
                    {
                        for (int i = 0; i < param.RewardFragments.Count; i++)
                        {
                            cardfragmentname += (param.RewardFragments[i].Name + "x" + param.RewardFragments[i].Count + ",");
                        }
                    }
                    string roleinfoCoin = string.Empty;
                    
                        // The coin, diamond and stamina parts are added unconditionally, so a code
                        // that grants none of them still lists each with x0.
                        roleinfoCoin = "金币x" + (param.roleInfo.Coin - tempcoin) + ",";
                    string roleinfoDiamond = string.Empty;
                    
                        roleinfoDiamond = "元宝x" + (param.roleInfo.Diamond - tempdiamond) + ",";
                    string roleinfoFatigue = string.Empty;

                    roleinfoFatigue = "体力x" + (param.roleInfo.Fatigue - temptili) + ",";
                    string ZhuLingText = string.Empty;
                    if (param.ZhuLingStoneList != null)
                    {
                        for (int i = 0; i < param.ZhuLingStoneList.Count; i++)
                        {
                            ZhuLingText += (param.ZhuLingStoneList[i].Name + "x" + param.ZhuLingStoneList[i].Count + ",");
                        }
                    }
					UITool.ShowLoading(false);
                    // Parts are joined in a fixed order, each already ending in a comma, with the
                    // success text last; the message is shown with a duration argument of 2.
                    UITool.ShowFloatMsg(roleinfoCoin + roleinfoDiamond + roleinfoFatigue + equipbagname + equipfragmentname + CardConfigname + cardfragmentname + ZhuLingText + "领取成功", 2);

                    // Applies the reply to the client's cached data, then logs gold against the
                    // diamond value recorded before the request.
                    UIDataManager.Instance.AddRewardData(param, false,true);
                    StatisticsManager.Instance.LogUserGold();
                }, null);
                break;
        }

    }

}
