/*
 * Drives the hero card detail panel from game data. Three open notifications each pick a hero,
 * cache its level data and choose a right-hand tab, then open the view and choose a left panel.
 * Update finds the hero's bag index and pushes the hero, tab and lock state into the view;
 * NextCard walks the bag to a neighbouring eligible hero and reruns Update. Button names from the
 * view and its sub-views all reach OnClickBtn, which blocks most actions in atlas mode and sends
 * notifications or server commands. Skill upgrades check level and coin, save the old skill value,
 * send the request and, in the callback, refresh the view and show the gain. The current tutorial
 * step decides where highlights are added or removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

public class CardAttributeMediator : BaseMediator
{
    /// <summary>
    /// Hides the base constant with new, so this mediator registers under its own name.
    /// </summary>
    public new const string MEDIATOR_NAME = "CardAttributeMediator";
    /// <summary>
    /// Set in the constructor, so it refers to the most recently built instance.
    /// </summary>
    public static CardAttributeMediator Instance;
    public CardAttributelView view;
    /// <summary>
    /// Kept between opens: OPEN_CARD_DETAIL reuses Atlas if the previous open was Atlas, and
    /// NextCard copies it back from the view.
    /// </summary>
    public CardAttributelView.Tab currTab;
    public HeroConfig cardVO;
    /// <summary>
    /// Assigned right after OPEN_EVOLVE is sent, so it holds the hero most recently sent to the
    /// evolve screen.
    /// </summary>
    public static HeroConfig cardEvolve;
    private CardsQualityDataConfig levelData;
    private int cardIndex = 0;
    /// <summary>
    /// True while a skill upgrade request is waiting for its reply. UpgradeSkill returns early
    /// while it is set, so repeated taps send one request. The callback clears it.
    /// </summary>
    private bool SendSkill = false;
    /// <summary>
    /// Cost looked up in UpgradeSkill; the callback only logs it.
    /// </summary>
    private int levelUpCoin;
    /// <summary>
    /// Third element of the hero's skill data before the upgrade. The callback subtracts it from
    /// the new value to show how much was gained.
    /// </summary>
    private int lastSkillValeue;

    public CardAttributeMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.Second;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>() { 
            "OPEN_CARD_DETAIL",
            "OPEN_UPGRADE",
            "UPDATE_BAG" ,
            "ADD_STRENGTH_GUILD",
            "ADD_EVOlE_GUILD",
            "ADD_EQUIMENT_GUILD",
            "OPEN_CARD_SKILL",
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            // Opens on the Equipment tab and then switches the left side to the Skill panel.
            case "OPEN_CARD_SKILL":
                UnityEngine.Debug.Log("打开技能升级界面");
                // The body is expected to be the HeroConfig to show. Its level data is cached
                // before the view opens.
                cardVO = notification.Body as HeroConfig;
                levelData = cardVO.LvData;
                currTab = CardAttributelView.Tab.Equipment;
                OpenView();
                view.ShowLeftTab(CardAttributelView.LeftTab.Skill);
                break;
            case "OPEN_CARD_DETAIL":
                cardVO = notification.Body as HeroConfig;
                levelData = cardVO.LvData;
                // Atlas mode sticks once set: if the last open used Atlas, this one does too;
                // otherwise Upgrade or Equipment both become Equipment.
                currTab = (currTab == CardAttributelView.Tab.Atlas) ? CardAttributelView.Tab.Atlas : CardAttributelView.Tab.Equipment;
                OpenView();
                view.ShowLeftTab(CardAttributelView.LeftTab.Card);
                break;
            case "OPEN_UPGRADE":
                currTab = CardAttributelView.Tab.Upgrade;
                this.cardVO = notification.Body as HeroConfig;
                levelData = cardVO.LvData;
                OpenView();
                view.ShowLeftTab(CardAttributelView.LeftTab.Card);
                break;
            case "UPDATE_BAG":
                // If the bag was rebuilt with new objects, the held reference is no longer in it.
                // The hero is found again by _id; Find yields null if that id is gone.
                if (cardVO != null && !UIDataManager.Instance.Bag.Contains(cardVO))
                {
                    cardVO = UIDataManager.Instance.Bag.Find((HeroConfig t) => { return t._id == cardVO._id; });
                }
                break;
            case "ADD_STRENGTH_GUILD":
            case "ADD_EVOlE_GUILD":
            case "ADD_EQUIMENT_GUILD":
                // Tutorial highlights are only placed once the view has been built.
                if (view != null)
                {
                    addNewGuild();
                }

                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("CardAttribute", UITool.PanelType.Center);
        // The same instance is stored as both the base panel and the typed view before base.Init
        // runs.
        baseView = view = new CardAttributelView(go);
        base.Init();
    }

    protected override void Update()
    {
        // The bag index must be written to the view before Set, because Set uses it to hide the
        // arrows at either end of the bag.
        cardIndex = UIDataManager.Instance.GetBagIndex(cardVO);
        view.cardIndex = cardIndex;
        view.Set(cardVO, currTab);
        // Cleared before the lock state is applied, so setting collectBtnIsCollect here never
        // shows the lock message.
        view.ShowCollctTips = false;
        view.collectBtnIsCollect = cardVO.Locked;
    }
    protected void CheckSkillUpgrade()
    {
        // Records the coin balance before the request, for the statistics log written in the
        // callback.
        StatisticsManager.Instance.remain_Coin = UIDataManager.Instance.role.RoleInfo.Coin;
		StatisticsManager.Instance.CoinType = 51;

        // The loading overlay stays up until the server reply arrives.
        UITool.ShowLoading(true);
        SendSkill = true;
        Cmds1.HeroSkillUpgrade(cardVO._id, 1, (RewardConfig data) =>
        {
            SendSkill = false;
            // At this tutorial step, a successful upgrade also removes the highlight on the panel.
            if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step9)
            {
                NewGuildManager.Instance.removeGuild(view.cachedGO, true);
            }
            UITool.ShowLoading(false);
            UIDataManager.Instance.AddRewardData(data, true, true);

			StatisticsManager.Instance.LogUserCoin();
            Log.Cly("减少金币:" + levelUpCoin);

            // Plays Win once and queues a looping Idle. It is skipped if Win is already playing,
            // so repeated upgrades don't restart it.
            if (view.cardEquipemtView.modelAnim.AnimationName != "Win")
            {
                view.cardEquipemtView.modelAnim.state.SetAnimation(0, "Win", false);
                view.cardEquipemtView.modelAnim.state.AddAnimation(0, "Idle", true, 0);
            }

            // Refreshes the hero data and visible sub-views and animates the fight power change
            // before the gain message is built.
            view.UpdateVo();
            if (cardVO.LvData.SkillKill != null)
            {
                List<int> result = cardVO.GetSkillKillData();
                // Example: skill value 120 before and 150 after gives 30, which replaces {2} in
                // the level description.
                int resultvalue = result != null ? result[2] - this.lastSkillValeue : 0;
                string resultstring = cardVO.LvData.SkillKill.LevelDesc.Replace("{2}", resultvalue.ToString());
                UITool.ShowFloatMsg(resultstring, 2f);
            }
        });
    }

    protected override void AddEvent()
    {
        // The main view and its three sub-views all report clicks here by button GameObject name.
        view.onClickBtn = OnClickBtn;
        view.cardUpgradeView.onClickBtn = OnClickBtn;
        view.cardSkillView.onClickBtn = OnClickBtn;
        view.cardEquipemtView.onClickBtn = OnClickBtn;
    }
    private void OnClickBtn(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                // UP_FIGHT is sent on every close; the tutorial checks below only add steps.
                Facade.Instance.SendNotification("UP_FIGHT");
                if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step7)
                {
                    NewGuildManager.Instance.removeGuild(view.cardUpgradeView.cachedGO, true);
                    SendNotification("CLOSE_CHARACTAR");
                }
                else if(NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EQUIMENT_STEP5)
                {
                    NewGuildManager.Instance.removeGuild(view.cardEquipemtView.cachedGO, true);
                    SendNotification("CLOSE_CHARACTAR");
                }
                // Clearing the hero makes UPDATE_BAG skip its lookup while the panel is closed.
                cardVO = null;
                break;
            case "Btn_Evole":
                // Atlas mode shows cards that are not in the bag, so actions that change a hero
                // show a message and stop. The same check guards the other action buttons below.
                if(currTab== CardAttributelView.Tab.Atlas)
                {
                    UITool.ShowFloatMsg("图鉴模式不可用", 2f);
                    return;
                }
                if (UIDataManager.Instance.GetCardReachMaxQuailty(cardVO))
                {
                    UITool.ShowFloatMsg("卡牌已进化到最大品质",2f);
                    return;
                }
                // During the tutorial only step EVOlE_Step4 opens the evolve screen; other steps
                // ignore the click.
                if (NewGuildManager.isGuilding)
                {
                    if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EVOlE_Step4)
                    {
                        SendNotification("OPEN_EVOLVE", cardVO);
                        cardEvolve = cardVO;
                        NewGuildManager.Instance.removeGuild(view.cachedGO, true);
                    }
                }
                else
                {
                    SendNotification("OPEN_EVOLVE", cardVO);
                    cardEvolve = cardVO;
                }

                break;
            case "UpgradeSkill":
                if (currTab == CardAttributelView.Tab.Atlas)
                {
                    UITool.ShowFloatMsg("图鉴模式不可用", 2f);
                    return;
                }
                UpgradeSkill();
                break;
            case "Btn_Collect":
                if (currTab == CardAttributelView.Tab.Atlas)
                {
                    UITool.ShowFloatMsg("图鉴模式不可用", 2f);
                    return;
                }
                // The lock toggles through the server using the hero's bag index. The reply then
                // updates the local flag and button. Unlocking clears ShowCollctTips first, so no
                // message appears. Locking sets it before collectBtnIsCollect, so the lock message
                // shows.
                if (cardVO.Locked)
                {
                    Cmds1.UnLockHero(UIDataManager.Instance.GetBagIndex(cardVO), (string data) =>
                    {
                        cardVO.Locked = false;
                        view.ShowCollctTips = false;
                        view.collectBtnText = cardVO.Locked ? "取消收藏" : "收藏";
                        view.collectBtnIsCollect = cardVO.Locked;
                    });
                }
                else
                {
                    Cmds1.LockHero(UIDataManager.Instance.GetBagIndex(cardVO), (string data) =>
                    {
                        cardVO.Locked = true;
                        view.collectBtnText = cardVO.Locked ? "取消收藏" : "收藏";
                        view.ShowCollctTips = true;
                        view.collectBtnIsCollect = cardVO.Locked;
                    });
                }
                break;
            case "Btn_LianXue":
                view.ShowLeftTab(CardAttributelView.LeftTab.Lianxue);
                break;
            case "Btn_Attribute":
                // Renames the button so the next click arrives as Btn_Yuanhua and goes back to the
                // card panel. ShowLeftTab(Card) restores the name and sprite.
                view.cardEquipemtView.Btn_AttributeSp.spriteName = "huatubiao";
                view.cardEquipemtView.Btn_Attribute.name = "Btn_Yuanhua";
                view.ShowLeftTab(CardAttributelView.LeftTab.Attribute);
                break;
            case "Btn_Yuanhua":
                view.ShowLeftTab(CardAttributelView.LeftTab.Card);
                break;
            case "LeftBtn":
                // The upper bound passed to NextCard is the last valid bag index.
                int len = UIDataManager.Instance.Bag.Count;
                NextCard(cardIndex, len - 1, false);
                break;
            case "RightBtn":
                int count = UIDataManager.Instance.Bag.Count;
                NextCard(cardIndex, count - 1, true);
                break;
            case "Btn_Noteling":
                if (currTab == CardAttributelView.Tab.Atlas)
                {
                    UITool.ShowFloatMsg("图鉴模式不可用", 2f);
                    return;
                }
                SendNotification("OPEN_NOTELING_VIEW", cardVO);
                break;
            case "Btn_Skill":
                view.ShowLeftTab(CardAttributelView.LeftTab.Skill);
                break;
            case "TabBtn_Upgrade":
                if (currTab == CardAttributelView.Tab.Atlas)
                {
                    UITool.ShowFloatMsg("图鉴模式不可用", 2f);
                    return;
                }
                // Tab buttons change only the view's tab. NextCard copies it back into currTab
                // later.
                view.Set(cardVO, CardAttributelView.Tab.Upgrade);
                NewGuildManager.Instance.removeGuild(view.cachedGO, true);
                break;
            case "TabBtn_Equipment":
                if (currTab == CardAttributelView.Tab.Atlas)
                {
                    UITool.ShowFloatMsg("图鉴模式不可用", 2f);
                    return;
                }
                view.Set(cardVO, CardAttributelView.Tab.Equipment);
                break;
        }
    }

    /// <summary>
    /// Steps one place through the bag and skips heroes with Leadership above 900 or Quality below
    /// 3 by recursing. Past either end it stops without changing anything. Example: from index 4
    /// going right, if bag[5] has quality 2 and bag[6] qualifies, bag[6] is shown and Update stores
    /// its index.
    /// </summary>
    private void NextCard(int currIndex, int indexMax, bool isNext)
    {
        int cardindex = 0;
        cardindex = currIndex + (isNext ? 1 : -1);
        HeroConfig vo;
        CardsQualityDataConfig ldata;
        if (cardindex >= 0 && cardindex <= indexMax)
        {
            vo = UIDataManager.Instance.Bag[cardindex];
            ldata = vo.LvData;
            if (ldata.Leadership > 900 || ldata.Quality < 3)
            {
                NextCard(cardindex, indexMax, isNext);
            }
            else
            {
                cardVO = vo;
                levelData = ldata;
                // Keeps whichever tab the user last chose inside the view.
                currTab = view.currTab;
                Update();
            }
        }
    }

    private void CompoundHanlder(bool value)
    {

    }

    /// <summary>
    /// Requires the skill level to stay below the hero level after the upgrade. Example: skill 3
    /// with hero level 5 gives 4 &lt; 5, which passes; skill 4 gives 5 &lt; 5, which is refused.
    /// The cost is looked up with SkillKillLevel + 2, and the request goes out only if the role has
    /// at least that many coins.
    /// </summary>
    private void UpgradeSkill()
    {
        if (SendSkill)
            return;
        if (cardVO.SkillKillLevel + 1 < cardVO.Level)
        {
            List<int> result = cardVO.GetSkillKillData();
            lastSkillValeue = result != null ? result[2] : 0;
            levelUpCoin = DataReader.GetSkillLevelUpCoin(cardVO.SkillKillLevel + 2);
            Log.Cly("levelUpCoin:" + levelUpCoin);
            if (levelUpCoin > UIDataManager.Instance.role.RoleInfo.Coin)
            {
                UITool.ShowFloatMsg("金币不足", 2f);
            }
            else
            {
                CheckSkillUpgrade();
            }
        }
        else
        {
            UITool.ShowFloatMsg("技能等级不可超过武将等级", 2f);
        }
    }

    /// <summary>
    /// Each tutorial step here puts a highlight on a set spot of the main panel or a sub-view. A
    /// step not listed adds nothing.
    /// </summary>
    private void addNewGuild()
    {
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step4)
        {
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(426.0f, -445.0f, 0), 1, 1.5f);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EVOlE_Step4)
        {
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(264.0f, -574.0f, 0), 1, 1.5f);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step5)
        {
            NewGuildManager.Instance.addGuild(view.cardUpgradeView.cachedGO, new Vector3(345.0f, 109.0f, 0), 2, 1.5f);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step6)
        {
            NewGuildManager.Instance.addGuild(view.cardUpgradeView.cachedGO, new Vector3(524.0f, -278.0f, 0), 1, 1.5f);
        }else if(NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step7)
        {
            NewGuildManager.Instance.addGuild(view.cardUpgradeView.cachedGO, new Vector3(637.0f, -46.0f, 0), 1, 1.5f);
        }else if(NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EQUIMENT_STEP3)
        {
            NewGuildManager.Instance.addGuild(view.cardEquipemtView.cachedGO, new Vector3(120.0f, -137.0f, 0), 1, 1.5f);
        }else if(NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EQUIMENT_STEP4)
        {
            NewGuildManager.Instance.addGuild(view.cardEquipemtView.cachedGO, new Vector3(-219.0f, -185.0f, 0), 1, 1.5f);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EQUIMENT_STEP5)
        {
            NewGuildManager.Instance.addGuild(view.cardEquipemtView.cachedGO, new Vector3(635.0f, -43.0f, 0), 1, 1.5f);
        }
        else if(NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EQUIMENT_STEP10)
        {
            NewGuildManager.Instance.addGuild(view.cardEquipemtView.cachedGO, new Vector3(-272.0f, -188.0f, 0), 1, 1.5f);
        }
        else if(NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.Strength_Step9)
        {
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(-114.0f, -216.0f, 0), 1, 1.5f);
        }
    }

}
