/*
 * Shows the star-reward panel for one chapter: up to three reward slots, each with a claim button.
 * Init must run first; it finds each slot's child widgets by path and stores them in parallel
 * lists that share one slot index. SetVO then fills the slots from a StarPasssConfig and marks
 * rewards that are already claimed. A click on a claim button checks stars, VIP level and earlier
 * claims, then asks the server for the reward. Claims are tracked in
 * UIDataManager.RewardChapterList with the key chapter * 10 + reward index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattlePassReward : MonoBehaviour {
    /// <summary>
    /// Chapter used in the server request and in the recorded claim key; SetVO copies Pass_chapter
    /// into it.
    /// </summary>
    public int m_chapter = 0;
    /// <summary>
    /// Stars earned, compared against Condition; not assigned anywhere in this class.
    /// </summary>
    public int starAmount;
    public int Condition;
    public Transform m_transform;
    public UIButton CloseButton;
    public UILabel RewardLabel;

    public UISprite BoxSp;
    /// <summary>
    /// Chapter used when checking claim keys, e.g. chapter 4, reward 2 gives key 42.
    /// </summary>
    public int Pass_chapter;

    public List<UISprite> Icons;
    public List<UISprite> BgIcons;
    public List<UILabel> NameLabs;
    public List<GameObject> TakeBtns;
    public List<UISprite> BtnSps;
    public List<UISprite> DesIcons;
    public List<UISprite> ZhulingIcons;
    public List<UILabel> CountLabels;

    /// <summary>
    /// Config last passed to SetVO; OnClickGetBtn reads its Rewards, so a click before SetVO has
    /// nothing to index into.
    /// </summary>
    StarPasssConfig VO;

    private void Awake() {
        m_transform = transform;
        // Awake caches the transform that OnClickCloseBtn later deactivates.
        EventDelegate.Add(CloseButton.onClick, OnClickCloseBtn);
    }

    /// <summary>
    /// Replaces every list, so any slots assigned in the Inspector are dropped and rebuilt from the
    /// child hierarchy.
    /// </summary>
    public void Init() {
        Icons = new List<UISprite>();
        BgIcons = new List<UISprite>();
        NameLabs = new List<UILabel>();
        TakeBtns = new List<GameObject>();
        DesIcons = new List<UISprite>();
        ZhulingIcons = new List<UISprite>();
        CountLabels = new List<UILabel>();
        BtnSps = new List<UISprite>();
        // Slots are fixed at three, named Item0 to Item2 under Rewards; a missing child path makes
        // Find return null and the lookup fails.
        for (int i = 0; i < 3; i++) {
            Icons.Add(transform.Find("Rewards/Item" + i + "/Icon").GetComponent<UISprite>());
            BgIcons.Add(transform.Find("Rewards/Item" + i + "/IconBg").GetComponent<UISprite>());
            NameLabs.Add(transform.Find("Rewards/Item" + i + "/Name").GetComponent<UILabel>());
            TakeBtns.Add(transform.Find("Rewards/Item" + i + "/GetBtn").gameObject);
            BtnSps.Add(transform.Find("Rewards/Item" + i + "/HasTake").GetComponent<UISprite>());
            // The claimed marker starts hidden and is shown once that slot's reward is taken.
            BtnSps[i].alpha = 0;
            UIEventListener.Get(TakeBtns[i]).onClick = OnClickGetBtn;
            DesIcons.Add(transform.Find("Rewards/Item" + i + "/DesIcon").GetComponent<UISprite>());
            ZhulingIcons.Add(transform.Find("Rewards/Item" + i + "/Zhuling").GetComponent<UISprite>());
            CountLabels.Add(transform.Find("Rewards/Item" + i + "/Count").GetComponent<UILabel>());
        }
    }

    private void OnClickGetBtn(GameObject parame) {
        // The clicked button's position in TakeBtns is also the reward index into VO.Rewards and
        // the claim key.
        int index = TakeBtns.IndexOf(parame);
        StarRewardWithVip data = VO.Rewards[index];

        // Checks run in order (stars, then VIP, then earlier claim); the first that fails shows a
        // message and stops the claim.
        if (starAmount < Condition) {
            UITool.ShowFloatMsg("通关星数达到" + Condition + "可领取", 2);
            return;
        } else if (UIDataManager.Instance.role.RoleInfo.VIP < data.VipLevel) {
            UITool.ShowFloatMsg("VIP等级达到" + data.VipLevel + "可领取", 2);
            return;
        } else if (UIDataManager.Instance.RewardChapterList.Contains(Pass_chapter * 10 + index)) {
            UITool.ShowFloatMsg("已经领取", 2);
            return;
        }
        // Balances are recorded before the request so the logging calls in the callback can
        // compare against them.
        StatisticsManager.Instance.remain_Coin = UIDataManager.Instance.role.RoleInfo.Coin;
        StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
        StatisticsManager.Instance.CoinType = 2;
        StatisticsManager.Instance.GoldType = 2;

        UITool.ShowLoading(true, true, string.Empty);
        // The callback runs only when the server returns a reward. It records the claim locally,
        // swaps the button for the claimed marker, and updates the box sprite once every reward is
        // taken.
        Cmds1.GetStarPass(m_chapter, index, (RewardConfig reward) => {
            UITool.ShowLoading(false, true, string.Empty);
            UIDataManager.Instance.AddRewardData(reward, false, true);
            UIDataManager.Instance.RewardChapterList.Add(m_chapter * 10 + index);
            BtnSps[index].alpha = 1;
            parame.SetActive(false);
            UITool.ShowFloatMsg("领取成功", 2);
            if (checkHasGetALLStar(m_chapter)) {
                BoxSp.spriteName = "1_0002_gold3";
            }
            StatisticsManager.Instance.LogUserCoin();
            StatisticsManager.Instance.LogUserGold();
        }, null);

        // This runs right after the request is sent, without waiting for the server's reply.
        NewGuildManager.Instance.removeGuild(BattleLevelView.instace.cachedGO, true);
    }

    /// <summary>
    /// Reports whether the chapter's last three reward keys are all claimed. With three rewards in
    /// chapter 3, starat3 is 32 and keys 32, 31 and 30 are checked. It expects a config for the
    /// chapter to exist in StarPasssConfigs.
    /// </summary>
    public static bool checkHasGetALLStar(int chapter) {
        StarPasssConfig passcongig = DataReader.StarPasssConfigs.Find(c => c.Chapter == chapter);
        int starat3 = chapter * 10 + (passcongig.Rewards.Count - 1);
        if (UIDataManager.Instance.RewardChapterList.Contains(starat3) && UIDataManager.Instance.RewardChapterList.Contains(starat3 - 1) && UIDataManager.Instance.RewardChapterList.Contains(starat3 - 2)) return true;
        return false;
    }

    private void OnClickCloseBtn() {
        m_transform.gameObject.SetActive(false);
    }

    void Start() {

    }

    public void SetVO(StarPasssConfig config) {
        VO = config;
        // Only the chapter's star condition is shown, with no per-slot text.
        RewardLabel.text = "注:本章节" + config.Condition + "       可领取" ;
        Condition = config.Condition;
        m_chapter = Pass_chapter;
        bool canGet = starAmount < Condition ? false : true;

        // i walks the config's rewards and decides the claim state, while index counts display
        // slots. Each coin, diamond, fatigue or dictionary entry takes the next slot. For example,
        // if reward 0 has both coin and diamond, it fills slots 0 and 1, and reward 1 starts at
        // slot 2.
        int count = config.Rewards.Count;
        int index = 0;
        for (int i = 0; i < count; i++) {
            StarRewardWithVip data = config.Rewards[i];
            RewardForShow reward = UIDataManager.Instance.GetRewardFromString(data.Rewardst);

            // Claimed rewards show the marker and hide the button; the else branch resets both, so
            // reused panels show no stale state.
            bool hasGet = UIDataManager.Instance.RewardChapterList.Contains(Pass_chapter * 10 + i);
            if (hasGet) {
                BtnSps[i].alpha = 1;
                TakeBtns[i].SetActive(false);
            }
            else {
                BtnSps[i].alpha = 0;
                TakeBtns[i].SetActive(true);
            }
            

            // Coin, diamond and fatigue use fixed sprites and clear the count label, because the
            // amount is already in the name.
            if (reward.Coin != 0) {
                Icons[index].spriteName = "coin1";
                BgIcons[index].spriteName = "kuang1";
                NameLabs[index].text = "金币x" + reward.Coin;

                DesIcons[index].alpha = 0;
                ZhulingIcons[index].alpha = 0;
                CountLabels[index].text = string.Empty;
                index++;
            }
            if (reward.Diamond != 0) {
                Icons[index].spriteName = "new_yuanbao";
                BgIcons[index].spriteName = "kuang1";
                NameLabs[index].text = "元宝x" + reward.Diamond;

                DesIcons[index].alpha = 0;
                ZhulingIcons[index].alpha = 0;
                CountLabels[index].text = string.Empty;
                index++;
            }
            if (reward.Fatigue != 0) {
                Icons[index].spriteName = "tili";
                BgIcons[index].spriteName = "kuang1";
                NameLabs[index].text = "体力x" + reward.Fatigue;

                DesIcons[index].alpha = 0;
                ZhulingIcons[index].alpha = 0;
                CountLabels[index].text = string.Empty;
                index++;
            }
            // Entries are read by position through Keys.ToList and Values.ToList, which pair up
            // because both come from the same dictionary.
            if (reward.EquipDic.Count != 0) {
                for (int j = 0; j < reward.EquipDic.Count; j++) {
                    string name = reward.EquipDic.Keys.ToList()[j];
                    
                    UITool.SetEquipIcon(Icons[index], BgIcons[index], DataReader.equipmentNameDic[name]);
                    CountLabels[index].text = "X" + reward.EquipDic.Values.ToList()[j];
                    NameLabs[index].text = name;

                    ZhulingIcons[index].alpha = 0;
                    DesIcons[index].alpha = 0;
                    index++;
                }
            }
            // Equipment fragments share the equipment icon but turn on DesIcons to mark them as
            // fragments.
            if (reward.EquipFragDic.Count != 0) {
                for (int j = 0; j < reward.EquipFragDic.Count; j++) {
                    string name = reward.EquipFragDic.Keys.ToList()[j];
                    UITool.SetEquipIcon(Icons[index], BgIcons[index], DataReader.equipmentNameDic[name]);
                    CountLabels[index].text = "X" + reward.EquipFragDic.Values.ToList()[j];
                    NameLabs[index].text = name;

                    ZhulingIcons[index].alpha = 0;
                    DesIcons[index].alpha = 1;
                    index++;
                }
            }
            if (reward.CardDic.Count != 0) {
                for (int j = 0; j < reward.CardDic.Count; j++) {
                    // Card keys hold a name and a grade separated by an ASCII or full-width comma,
                    // e.g. "name,3" gives grade 3.
                    string[] strings = reward.CardDic.Keys.ToList()[j].Split(new string[] { ",", "，" }, StringSplitOptions.RemoveEmptyEntries);
                    string name = strings[0];
                    int grade = Convert.ToInt32(strings[1]);
                    CardsConfig cardConfig = UIDataManager.Instance.GetHeroBaseConfigByName(name);

                    UITool.SetCardIcon(Icons[index], BgIcons[index], cardConfig, grade);
                    CountLabels[index].text = "X" + reward.CardDic.Values.ToList()[j];
                    NameLabs[index].text = name;

                    ZhulingIcons[index].alpha = 0;
                    DesIcons[index].alpha = 0;

                    index++;
                }
            }
            if (reward.FragDic.Count != 0) {
                for (int j = 0; j < reward.FragDic.Count; j++) {
                    string name = reward.FragDic.Keys.ToList()[j];
                    CardsConfig cardConfig = UIDataManager.Instance.GetHeroBaseConfigByName(name);
                    NameLabs[index].text = name + "碎片";
                    CountLabels[index].text = "X" + reward.FragDic.Values.ToList()[j];
                    FragmentConfig fragConfig = UIDataManager.Instance.GetFragmentConfigByName(name);
                    // Hero fragments use the card icon at the lowest Quality found in that hero's
                    // LvData, and DesIcons marks them as fragments.
                    UITool.SetCardIcon(Icons[index], BgIcons[index], name, cardConfig.LvData.Min(a => { return a.Quality; }));
                    ZhulingIcons[index].alpha = 0;
                    DesIcons[index].alpha = 1;
                    index++;
                }
            }
            if (reward.ZhuLingStoneList.Count != 0) {
                for (int j = 0; j < reward.ZhuLingStoneList.Count; j++) {
                    string name = reward.ZhuLingStoneList.Keys.ToList()[j];
                    int count1 = reward.ZhuLingStoneList.Values.ToList()[j];
                    ZhuLingStoneConfig configZhu = UIDataManager.Instance.GetZhuLingConfig(name);
                    // The stone sprite name is built from the config id, e.g. id 5 gives
                    // NoteLingSprite5. The Zhuling overlay is shown only for these entries.
                    string spName = "NoteLingSprite" + configZhu._id;
                    Icons[index].spriteName = spName;
                    NameLabs[index].text = name + "x" + count1;
                    CountLabels[index].text = "X" + reward.ZhuLingStoneList.Values.ToList()[j];
                    BgIcons[index].spriteName = "kuang1";
                    ZhulingIcons[index].alpha = 1;
                    DesIcons[index].alpha = 0;
                    index++;
                }
            }

        }
    }
}
