/*
 * Shows the stage-end prize panel with three reward slots, driven by static state that the static
 * showDupPrize overloads set before the panel opens. The two-argument overload records the win
 * flag, the wave and the matching config. Show then runs setPrize. On a loss it lists the config's
 * coin and the drop's talent points in fixed slots; on a win it parses WinPrize and packs each
 * reward kind into the next free slot. Both buttons clear isWin and hide the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using PureMVC.Patterns;

public class DupPrizeView : BaseView
{
    private GameObject closeBtn;
    private GameObject takeBtn;
    public UILabel titleLab;
    public UILabel titlelab2;
    public UILabel btnLab;
    private List<UILabel> rewardLabs;
    private List<UISprite> rewardIcons;
    private List<UISprite> rewardBGs;
    private List<UISprite> DesIcons;
    private List<GameObject> itemGamObject;

    /// <summary>
    /// Shared between the static setters and the instance; setPrize hides every slot and stops when
    /// this is null.
    /// </summary>
    public static ZhenConfig curCofing;
    public static bool isWin;
    public static int wave;
    /// <summary>
    /// Reward string parsed on a win; neither overload here assigns it, so it must already hold the
    /// win reward when a win is shown.
    /// </summary>
    public static string WinPrize;
    public DupPrizeView(GameObject go)
        : base(go)
    {

    }

    protected override void InitStatic()
    {
        takeBtn = mTrans.Find("Button").gameObject;
        titleLab = mTrans.Find("Gos/Label_Title").gameObject.GetComponent<UILabel>();
        titlelab2 = mTrans.Find("Gos/Label_Title2").gameObject.GetComponent<UILabel>();
        closeBtn = mTrans.Find("Button_close").gameObject;
        rewardLabs = new List<UILabel>();
        rewardIcons = new List<UISprite>();
        rewardBGs = new List<UISprite>();
        itemGamObject = new List<GameObject>();
        DesIcons = new List<UISprite>();
        // Three slots, Good_0 to Good_2; a slot's object, count label, icon, frame and marker
        // sprite share one index across the five lists.
        for (int i = 0; i < 3; ++i)
        {
            itemGamObject.Add(mTrans.Find("Rewards/Good_" + i).gameObject);
            rewardLabs.Add(mTrans.Find("Rewards/Good_" + i + "/Label_Count").gameObject.GetComponent<UILabel>());
            rewardIcons.Add(mTrans.Find("Rewards/Good_" + i + "/Sprite_Icon").gameObject.GetComponent<UISprite>());
            rewardBGs.Add(mTrans.Find("Rewards/Good_" + i + "/Sprite_Frame").gameObject.GetComponent<UISprite>());
            DesIcons.Add(mTrans.Find("Rewards/Good_" + i + "/DesIcon").gameObject.GetComponent<UISprite>());
        }

    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(takeBtn).onClick = btnsHander;
        MouseClickEvent.Get(closeBtn).onClick = btnsHander;
    }
    /// <summary>
    /// 按钮点击事件
    /// </summary>
    /// <param name="source"></param>
    void btnsHander(GameObject source)
    {
        // Both buttons behave the same. Clearing isWin before hiding means a later Show(true) with
        // wave still 1 returns without opening.
        switch (source.name)
        {
            case "Button":
                isWin = false;
                Show(false);
                break;
            case "Button_close":
                isWin = false;
                Show(false);
                break;
        }
    }

    /// <summary>
    /// 显示 
    /// </summary>
    /// <param name="isShow"></param>
    public override void Show(bool isShow)
    {
        // A loss on the first wave opens nothing: isWin false, wave 1 and isShow true return here.
        // Hiding always reaches base.Show.
        if (isWin == false &&isShow && wave== 1)
        {           
            return;
        }
        base.Show(isShow);
        if (isShow)
        {
            titleLab.text = "获取奖励";
            setPrize();
        }
    }

    private int count;
    private RewardForShow reward1;
    private RewardForShow reward;
    private bool haveHero;
    private bool haveFragment;
    private bool haveEquip;
    private bool haveEquipPart;
    private bool haveBook;
    private bool haveTianfu;
    private bool haveCoin;

    /// <summary>
    /// 设置奖励物品
    /// </summary>
    public void setPrize()
    {
        titlelab2.text = isWin ? "恭喜你通过本关，获得额外奖励" : "本次止步于第" + wave + "波,请再接再厉";
        count = itemGamObject.Count;
        // Hides every slot first so slots filled by an earlier showing do not linger; the branches
        // below enable only the slots they fill.
        for (int i = 0; i < count; i++)
        {
            itemGamObject[i].SetActive(false);
        }
        if (curCofing == null)
        {
            return;
        }

        // On a loss the slots are fixed: slot 0 holds the config's own coin and slot 1 the talent
        // points from the config drop. Slot 0 can stay hidden while slot 1 shows.
        if (!isWin)
        {
            reward1 = UIDataManager.Instance.GetRewardFromString(curCofing.Drop.DropStForShow);

            if (curCofing.Coin > 0)
            {
                rewardIcons[0].spriteName = "coin1";
                itemGamObject[0].SetActive(true);
                rewardLabs[0].text = "金币x" + curCofing.Coin;
                rewardBGs[0].spriteName = "kuang1";
                DesIcons[0].alpha = 0;
                // Removes any tip registered on this slot, so none from an earlier win display
                // stays attached.
                TipsManger.Instance.RemoveTips(itemGamObject[0]);
            }

            if (reward1.SP > 0)
            {
                rewardIcons[1].spriteName = "tianfudian";
                itemGamObject[1].SetActive(true);
                rewardLabs[1].text = "天赋点x" + reward1.SP;
                rewardBGs[1].spriteName = "kuang1";
                DesIcons[1].alpha = 0;
                TipsManger.Instance.RemoveTips(itemGamObject[1]);
            }

            return;
        }

        reward = UIDataManager.Instance.GetRewardFromString(WinPrize);
        // n is the next free slot. Each reward kind below takes one slot in the order hero,
        // fragment, equipment, equipment fragment, talent points, coin. For example, a fragment
        // plus coin fills slots 0 and 1 and leaves slot 2 hidden. Only the first key of each
        // dictionary is shown.
        int n = 0;

        haveHero = reward.CardDic.Count == 0 ? false : true;
        if (haveHero)
        {
            // The hero key holds a name and a star count split by an ASCII or full-width comma,
            // e.g. "Name,3" gives name "Name" and star 3.
            string[] vs = reward.CardDic.Keys.ToList()[0].Split(new string[] { ",", "，" }, StringSplitOptions.RemoveEmptyEntries);
            string name = vs[0];
            int star = Convert.ToInt32(vs[1]);
            CardsConfig card = UIDataManager.Instance.GetHeroBaseConfigByName(name);
            UITool.SetCardIcon(rewardIcons[n], rewardBGs[n], card, star);
            itemGamObject[n].SetActive(true);
            TipsManger.Instance.RegisterTips(itemGamObject[n], card, new Vector3(0, 0, 0), TipsManger.Layer.NORMAL);
            rewardLabs[n].text = name;
            DesIcons[n].alpha = 0;
            n++;
        }

        haveFragment = reward.FragDic.Count == 0 ? false : true;
        if (haveFragment)
        {
            string name = reward.FragDic.Keys.ToList()[0];
            CardsConfig card = UIDataManager.Instance.GetHeroBaseConfigByName(name);
            if (card != null)
            {
                // Fragment icons use the hero's first-level quality in place of a star count.
                UITool.SetCardIcon(rewardIcons[n], rewardBGs[n], card, card.LvData[0].Quality);
            }
            itemGamObject[n].SetActive(true);
            rewardLabs[n].text = name + "碎片";
            FragmentConfig fragment = UIDataManager.Instance.GetFragmentConfigByName(name);
            if (fragment != null)
            {
                TipsManger.Instance.RegisterTips(itemGamObject[n], fragment, new Vector3(0, 0, 0), TipsManger.Layer.NORMAL);
            }
            // The marker sprite is shown for both fragment kinds, hero and equipment, and hidden
            // for whole items.
            DesIcons[n].alpha = 1;
            n++;
        }

        haveEquip = reward.EquipDic.Count == 0 ? false : true;
        if (haveEquip)
        {
            string name = reward.EquipDic.Keys.ToList()[0];
            EquipmentConfig equip = DataReader.GetEquipByName(name);
            if (equip != null)
            {
                UITool.SetEquipIcon(rewardIcons[n], rewardBGs[n], equip);
                TipsManger.Instance.RegisterTips(itemGamObject[n], equip, new Vector3(0, 0, 0), TipsManger.Layer.NORMAL);
            }
            itemGamObject[n].SetActive(true);
            rewardLabs[n].text = name;
            DesIcons[n].alpha = 0;
            n++;
        }

        haveEquipPart = reward.EquipFragDic.Count == 0 ? false : true;
        if (haveEquipPart)
        {
            string name = reward.EquipFragDic.Keys.ToList()[0];
            EquipmentConfig equip = DataReader.GetEquipByName(name);
            if (equip != null)
            {
                UITool.SetEquipIcon(rewardIcons[n], rewardBGs[n], equip);
                TipsManger.Instance.RegisterTips(itemGamObject[n], equip, new Vector3(0, 0, 0), TipsManger.Layer.NORMAL);
            }
            itemGamObject[n].SetActive(true);
            rewardLabs[n].text = name;
            DesIcons[n].alpha = 1;
            n++;
        }

        haveTianfu = reward.SP > 0 ? true : false;
        if (haveTianfu)
        {
            rewardIcons[n].spriteName = "tianfudian";
            itemGamObject[n].SetActive(true);
            rewardLabs[n].text = "天赋点x" + reward.SP;
            rewardBGs[n].spriteName = "kuang1";
            DesIcons[n].alpha = 0;
            n++;
        }

        haveCoin = reward.Coin > 0 ? true : false;
        if (haveCoin)
        {
            rewardIcons[n].spriteName = "coin1";
            itemGamObject[n].SetActive(true);
            rewardLabs[n].text = "金币x" + reward.Coin;
            rewardBGs[n].spriteName = "kuang1";
            DesIcons[n].alpha = 0;
            n++;
        }


    }

    public static void showDupPrize()
    {
        // Opens with the last config and leaves isWin and wave unchanged; the notification asks
        // the dup panel to switch to its prize tab.
        curCofing = DataSource.PaTaZhenConfigs[DataSource.PaTaZhenConfigs.Count - 1];
        Facade.Instance.SendNotification("OPEN_DUP", DupView.Tab.DupPrize);
    }

    public static void showDupPrize(bool isWin, int wave)
    {
        Log.Cly("showDupPrize....."+isWin,"");
        SceneControl.Instance.openLastView = true;
        // wave is 1-based: wave 3 picks config index 2, so wave must lie between 1 and the config
        // count. This overload only records state and does not open the panel.
        curCofing = DataSource.PaTaZhenConfigs[wave - 1];
        DupPrizeView.isWin = isWin;
        DupPrizeView.wave = wave;
    }
}
