/*
 * Shop item row whose price depends on how often the role has bought it. GitSt holds the effect in
 * a Name(value) form, and priceSt holds purchase-count ranges with their prices.
 */
using System;
using ProtoBuf;

[ProtoContract]
public class ShopConfig:ConfigBaseItem
{
    [ProtoMember(2)]
    public string name;

    [ProtoMember(3)]
    public string GitSt;

    [ProtoMember(4)]
    public string desc;

    [ProtoMember(5)]
    public string priceSt;

    /// <summary>
    /// Parses _id as a BuyShopItemType name, reads that item's current purchase count from the
    /// role, and prices the next purchase.
    /// </summary>
    public int currPrice
    {
        get
        {
            BuyShopItemType itemType = (BuyShopItemType)Enum.Parse(typeof(BuyShopItemType), _id);
            int dayNum = UIDataManager.Instance.role.RoleInfo.BuyTimesRecordsDic[itemType].CurrentTime;
            return GetCostByTimes(dayNum);
        }
    }

    /// <summary>
    /// A priceSt such as [(1,3,10),(4,10,20)], with ASCII or full-width brackets, lists inclusive
    /// purchase-number ranges; buynum 3 means purchase 4, which costs 20. Negative counts are
    /// treated as 0, the first matching range wins, and no match throws.
    /// </summary>
    public int GetCostByTimes(int buynum)
    {

        string[] str = priceSt.Split(new string[] { "[(", "),(", ")]", "[（", "）]", "），（" }, StringSplitOptions.RemoveEmptyEntries);
        foreach (var item in str)
        {
            string[] s = item.Split(new string[] { ",", "，" }, StringSplitOptions.RemoveEmptyEntries);
            int start = Convert.ToInt32(s[0]);
            int end = Convert.ToInt32(s[1]);
            int value = Convert.ToInt32(s[2]);
            if (buynum < 0)
                buynum = 0;
            if (buynum + 1 >= start && buynum + 1 <= end)
            {

                return value;
            }
        }

        throw new System.Exception("购买次数不在范围内：" + (buynum + 1));

    }

    /// <summary>
    /// A GitSt of X(100) gives X here and 100 from effectValue; an empty GitSt gives null and 0.
    /// </summary>
    public string effect
    {
        get
        {
            if (!string.IsNullOrEmpty(GitSt))
            {
                string[] str = GitSt.Split(new string[] { "(", ")", "（", "）" }, StringSplitOptions.RemoveEmptyEntries);
                return str[0];
            }
            return null;
        }
    }

    public int effectValue
    {
        get
        {
            if (!string.IsNullOrEmpty(GitSt))
            {
                string[] str = GitSt.Split(new string[] { "(", ")", "（", "）" }, StringSplitOptions.RemoveEmptyEntries);
                return Convert.ToInt32(str[1]);
            }
            return 0;
        }
    }
}
