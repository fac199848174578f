/*
 * Drives one daily-login reward cell. UpdateItemVO stores the DailyLoginRewardsConfig and parses
 * its reward string into a RewardForShow. Update then fills the RewardGrid according to the reward
 * type, builds a text summary in showNum and styles the cell from the player's record for that
 * day. A VIP label and badge appear when the entry carries a VIP level. The claim state comes from
 * UIDataManager's daily record dictionary, keyed by the entry's numeric id: unclaimed entries get
 * the highlight effect, and claimed ones get the tick and a darkened icon.
 */
using UnityEngine;
using System.Linq;

public class LoginAwardItem : BaseItem
{
    public DailyLoginRewardsConfig vo;
    public GameObject buff;
    public GameObject tick;
    public GameObject vip;
    public UILabel day;
    public FragmentConfig fragmentConfig;
    public HeroConfig heroConfig;
    public RewardGrid rewardGrid;

    /// <summary>
    /// Text summary of the reward, rebuilt on each Update as the name or amount followed by a type
    /// word and count; for example, a coin reward of 500 gives "500" followed by the coin word.
    /// </summary>
    public string showNum;

    /// <summary>
    /// Parsed form of vo.RewardSt; it is assigned only in UpdateItemVO, which therefore has to run
    /// before Update reads it.
    /// </summary>
    RewardForShow reward;
    bool is_tick = false;

    public LoginAwardItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {

    }
    protected override void InitStatic()
    {
        base.InitStatic();

        day = mTrans.Find("day").GetComponent<UILabel>();
        vip = mTrans.Find("Vip").gameObject;
        tick = mTrans.Find("Get").gameObject;
        buff = mTrans.Find("AutoEfs_2").gameObject;

        rewardGrid = new RewardGrid(mTrans.Find("Grid").gameObject);


        // The highlight effect starts hidden, and Update turns it on only for a day recorded as
        // unallocated.
        NGUITools.SetActive(buff, false);
    }

    protected override void UpdateItemVO(object itemVO)
    {
        vo = itemVO as DailyLoginRewardsConfig;
        // Update uses this cached result rather than parsing RewardSt itself.
        reward = UIDataManager.Instance.GetRewardFromString(vo.RewardSt);

        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        // The colour is reset to white first because an earlier Update for a claimed day may have
        // darkened this same icon sprite.
        rewardGrid.iconSprite.color = new Color32(255, 255, 255, 255);

        vo = itemVO as DailyLoginRewardsConfig;
        // VIP-only entries show the level in the day label, so VipLevel 3 gives "Vip3"; a level of
        // 0 or below clears the label and hides the badge.
        if (vo.VipLevel > 0)
        {
            day.text = "Vip" + vo.VipLevel;
            vip.SetActive(true);
        }
        else
        {
            day.text = string.Empty;
            vip.SetActive(false);

        }
        switch (reward.RewardType)
        {

            case RewardType.FragDic:
                // Only the first key/value pair of the dictionary is shown, and an empty
                // dictionary makes ToList()[0] throw.
                var FragDicKey = reward.FragDic.Keys.ToList()[0];
                var FragDicValue = reward.FragDic.Values.ToList()[0];
                fragmentConfig = UIDataManager.Instance.GetFragmentConfigByName(FragDicKey);
                rewardGrid.SetInfo(fragmentConfig, FragDicValue, false);
                // Hero and fragment icons are forced to 95 by 95 after SetInfo; the other types
                // keep the sprite's current size.
                rewardGrid.iconSprite.width = 95; rewardGrid.iconSprite.height = 95;
                showNum = FragDicKey + "碎片x" + FragDicValue;
                break;

            case RewardType.CardDic:
                var cardKeys = reward.CardDic.Keys.ToList()[0];
                // Card keys hold a name and a quality separated by an ASCII or full-width comma,
                // so "Name,3" splits into name "Name" and quality 3; Convert.ToInt32 throws if the
                // second part is missing or not numeric.
                var cardKey = cardKeys.Split(new string[] { ",", "，" }, System.StringSplitOptions.RemoveEmptyEntries);
                var CardDicKey = cardKey[0];
                var CardDicValue = reward.CardDic.Values.ToList()[0];
                var quality = System.Convert.ToInt32(cardKey[1]);
                heroConfig = UIDataManager.Instance.GetHeroBaseConfigByName(CardDicKey, quality);
                rewardGrid.SetInfo(heroConfig, CardDicValue, false);
                rewardGrid.iconSprite.width = 95; rewardGrid.iconSprite.height = 95;
                showNum = CardDicKey + "卡牌x" + CardDicValue;
                break;

            case RewardType.ZhuLingStone:
                var ZhuLingStoneKey = reward.ZhuLingStoneList.Keys.ToList()[0];
                var ZhuLingStoneValue = reward.ZhuLingStoneList.Values.ToList()[0];
                var zhuLingConfig = UIDataManager.Instance.GetZhuLingConfig(ZhuLingStoneKey);
                rewardGrid.SetInfo(zhuLingConfig, ZhuLingStoneValue, false);

                showNum = ZhuLingStoneKey + "灵石x" + ZhuLingStoneValue;
                break;

            case RewardType.Equip:
                {
                    var EquipKey = reward.ZhuLingStoneList.Keys.ToList()[0];
                    var EquipValue = reward.ZhuLingStoneList.Values.ToList()[0];
                    EquipmentConfig econfig = DataReader.equipmentNameDic[EquipKey];
                    rewardGrid.SetInfo(econfig, false, EquipValue, false);
                    showNum = EquipKey + "装备x" + EquipValue;
                }
                break;

            case RewardType.EquipFrag:
                {
                    var EquipKey = reward.ZhuLingStoneList.Keys.ToList()[0];
                    var EquipValue = reward.ZhuLingStoneList.Values.ToList()[0];
                    EquipmentConfig econfig = DataReader.equipmentNameDic[EquipKey];
                    rewardGrid.SetInfo(econfig, true, EquipValue, false);
                    showNum = EquipKey + "装备碎片x" + EquipValue;
                }
                break;

            case RewardType.Coin:
                // Currency-like rewards set a fixed icon sprite and pass the amount to the
                // resource overload of SetInfo, which formats the count and marks the grid as
                // Money.
                UITool.SetItemIcon(rewardGrid.iconSprite, "new_coin");
                rewardGrid.SetInfo(reward.Coin, string.Empty);

                showNum = reward.Coin + "金币";
                break;

            case RewardType.Diamond:
                UITool.SetItemIcon(rewardGrid.iconSprite, "new_yuanbao");
                rewardGrid.SetInfo(reward.Diamond, string.Empty);
                showNum = reward.Diamond + "元宝";
                break;

            case RewardType.Exp:
                UITool.SetItemIcon(rewardGrid.iconSprite, "task_Exp");
                rewardGrid.SetInfo(reward.Exp, string.Empty);
                showNum = reward.Exp + "经验";
                break;

            case RewardType.Fatigue:
                UITool.SetItemIcon(rewardGrid.iconSprite, "tili");
                rewardGrid.SetInfo(reward.Fatigue, string.Empty);

                showNum = reward.Fatigue + "体力";
                break;


            case RewardType.Point:
                UITool.SetItemIcon(rewardGrid.iconSprite, "frdpoint");
                rewardGrid.SetInfo(reward.Point, string.Empty);

                showNum = reward.Point + "友情点";
                break;

            case RewardType.LiLian:
                UITool.SetItemIcon(rewardGrid.iconSprite, "lilianbi");
                rewardGrid.SetInfo(reward.LiLian, string.Empty);

                showNum = reward.LiLian + "历练币";
                break;

            case RewardType.WinCount:
                UITool.SetItemIcon(rewardGrid.iconSprite, "shengdian");
                rewardGrid.SetInfo(reward.WinCount, string.Empty);
                showNum = reward.WinCount + "胜点";

                break;
        }


        // The tick is cleared first so that a reused cell does not keep a previous day's claimed
        // mark.
        tick.SetActive(false);
        // int.Parse throws if the entry id is not a plain integer.
        int id = int.Parse(vo._id);
        // Days with no record end with the effect off. Records other than the two handled values
        // leave the effect as it was and show no tick.
        if (UIDataManager.Instance.roleDailyLoginRewRecordConfig.DailiyRewRecordsDic.ContainsKey(id))
        {
            DailyRewardType rewardType = UIDataManager.Instance.roleDailyLoginRewRecordConfig.DailiyRewRecordsDic[id];
            if (rewardType == DailyRewardType.UnAllocated)
            {
                rewardGrid.iconSprite.color = new Color32(255, 255, 255, 255);
                NGUITools.SetActive(buff, true);
            }
            else if (rewardType == DailyRewardType.Rewarded)
            {
                tick.SetActive(true);
                // 37 + 17 gives 54, so claimed icons are drawn at roughly a fifth of full
                // brightness (54/255).
                rewardGrid.iconSprite.color = new Color32(37 + 17, 37 + 17, 37 + 17, 255);
                NGUITools.SetActive(buff, false);
            }
        }
        else
            NGUITools.SetActive(buff, false);

    }
}
