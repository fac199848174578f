/*
 * Keeps a role's purchase history keyed by charge item id and updates it on each purchase.
 * AddChargeRec refuses a monthly card while its existing record still has RewardCounts above zero.
 * Otherwise it creates or increments the record and may set the reward.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

[ProtoContract]
public class RoleChargeRecordConfig : ConfigBaseItem
{
    /// <summary>
    /// 角色充值记录
    /// </summary>
    [ProtoMember(1)]
    public Dictionary<string, ChargeRecordConfig> ChargeRecordDic = new Dictionary<string, ChargeRecordConfig>();

    [ProtoMember(2)]
    public bool IsCharge;

    [ProtoMember(3)]
    public bool IsGainFirstChargeReward;

    public RoleChargeRecordConfig()
    {

    }

    /// <summary>
    /// 添加充值记录
    /// </summary>
    /// <param name="chargeitem">充值项</param>
    public void AddChargeRec(ChargeConfig chargeitem)
    {
        //如果是月卡
        if (chargeitem.Name.Contains("月卡"))
        {
            if (ChargeRecordDic.ContainsKey(chargeitem._id))
            {
                // The early return leaves BuyCounts unchanged, so a refused purchase is not
                // counted.
                if (ChargeRecordDic[chargeitem._id].RewardCounts > 0)
                {
                    UITool.ShowFloatMsg("尊敬的玩家，您的月卡还在有效期内哦~暂时不能再次购买月卡", 2);
                    return;
                }
            }
        }
        //此处改为appstore内在购次数
        if (!ChargeRecordDic.ContainsKey(chargeitem._id))
        {
            ChargeRecordConfig rec = new ChargeRecordConfig();
            rec.BuyCounts = 1;
            // IsFirstGift -1 grants on every purchase; otherwise BuyCounts must reach it. With
            // IsFirstGift 3, purchases one and two leave RewardCounts alone and the third sets it.
            // RewardCounts is replaced, not added to.
            if (chargeitem.IsFirstGift == -1 || chargeitem.IsFirstGift <= rec.BuyCounts)
            {
                rec.RewardCounts = chargeitem.GiftCount;
            }
            ChargeRecordDic.Add(chargeitem._id, rec);
        }
        else
        {
            ChargeRecordDic[chargeitem._id].BuyCounts++;
            if (chargeitem.IsFirstGift == -1 || chargeitem.IsFirstGift <= ChargeRecordDic[chargeitem._id].BuyCounts)
            ChargeRecordDic[chargeitem._id].RewardCounts = chargeitem.GiftCount;
        }
    }
}
