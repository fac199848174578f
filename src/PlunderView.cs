/*
 * Drives the fief plunder screen. Opening it spends coins on a server request for an opponent,
 * whose name, defending cards, combat power and reward are then shown. Show(true) does not display
 * the view directly: refrehChangele checks coins, chongzhiHander fetches the opponent, and only
 * that callback makes the view visible and deducts the reported cost from the local coin count.
 * The Button_Revenge handler then starts a fight, through the embattle screen when the player has
 * defenders, otherwise by resolving the battle at once and reporting the loot in FightEnd.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class PlunderView : BaseView {
    public StringDelegate onClickBtn;
    public GameObject closeBtn;
    public GameObject Button_Replacing;
    public GameObject Button_Revenge;

    private List<UISprite> ItemIcons;
    private List<UISprite> ItemSpriteBgs;
    private List<UISprite> ItemSpriteGs;
    private List<List<UISprite>> ItemStarts;
    private List<GameObject> itemGamObject;
    public UILabel NameLab;
    public UILabel FightLab;
    public UILabel numLab;
    public UILabel costLab;
    private bool firstOpen = true;
    private DefendCardItemView defendView;
    ShopConfig bagGridProp;

    public PlunderView(GameObject go)
        : base(go) {
        // Shop pricing is looked up by the FiefCostCoin name; its GetCostByTimes gives the cost
        // for the current search count.
        bagGridProp = DataReader.GetShopConfig(BuyShopItemType.FiefCostCoin.ToString());
    }

    protected override void InitStatic() {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        Button_Replacing = mTrans.Find("Button_Replacing").gameObject;
        Button_Revenge= mTrans.Find("Button_Revenge").gameObject;
        NameLab = mTrans.Find("Label_Name").GetComponent<UILabel>();
        FightLab = mTrans.Find("Label_Combat").GetComponent<UILabel>();
        numLab = mTrans.Find("Label_Num").GetComponent<UILabel>();
        costLab = mTrans.Find("LabelNum").GetComponent<UILabel>();
        defendView = new DefendCardItemView(mTrans.Find("Defend").gameObject, true);
    }
    protected override void AddEvent() {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(Button_Replacing).onClick = OnBtnClicked;
        MouseClickEvent.Get(Button_Revenge).onClick = OnBtnClicked;
    }
    /// <summary>
    /// 按钮事件
    /// </summary>
    /// <param name="source"></param>
    void OnBtnClicked(GameObject source) {
        switch (source.name) {
            //关闭按钮
            case "Btn_Close":
                Show(false);
                break;
            //点击替换按钮
            case "Button_Replacing":
                refrehChangele();
                break;
            //点击复仇
            case "Button_Revenge":
                // Sets isRevenge to -1 for a plain attack, where the revenge list item sets it to
                // 1.
                FengFieldData.Instance.isRevenge = -1;
                GameManager.GAMEMODE = GameManager.GameMODE.FIELD;
                SceneControl.Instance.battleType = SceneControl.BattleType.FIELD;
                FengFieldData.Instance.isChangeZhen = 0;
				FengFieldData.Instance.type = 0;
				// With defenders, the player arranges a lineup first; with none, the result is
				// requested directly and loading stays up until FightEnd.
				if (defendView.currDefendNum > 0)
				{
					Facade.Instance.SendNotification("OPEN_EMBATTLE");
				}
				else
				{
					UITool.ShowLoading(true);
					FengFieldData.Instance.fightResult(1,FightEnd);
				}
                break;

        }

    }
    void FightEnd(HarvestConfig recadata)
    {
        // Reports only the first non-zero loot type, in coin, diamond, material order; with none,
        // no message appears, but loading and the view are still closed.
        if (recadata.HarvestCoin > 0)
        {
            UITool.ShowFloatMsg(string.Format("掠夺成功，获得{0}金币", recadata.HarvestCoin), 2f);
        }
        else if (recadata.HarvestDiamond > 0)
        {
            UITool.ShowFloatMsg(string.Format("掠夺成功，获得{0}元宝", recadata.HarvestDiamond), 2f);
        }
        else if (recadata.HarvestAnimal > 0)
        {
            UITool.ShowFloatMsg(string.Format("掠夺成功，获得{0}神兽材料", recadata.HarvestAnimal), 2f);
        }

        UITool.ShowLoading(false);
        Show(false);

    }
    public override void Show(bool isShow) {
        if (isShow) {
            refrehChangele();
        }
        else {
            base.Show(false);
        }
    }
    /// <summary>
    /// 抢人
    /// </summary>
    private void refrehChangele()
    {
        // The cost for the current count minus a rounded-up share given by per; e.g. cost 100 and
        // per 0.255 remove ceil(25.5) = 26, leaving 74.
        int needGold=bagGridProp.GetCostByTimes(FengFieldData.Instance.myRoleFiefConfig.Num);
        needGold = needGold - Convert.ToInt32(Math.Ceiling(needGold * FengFieldData.Instance.per));
        // The opponent is fetched only when CheckCoinLack returns false; otherwise nothing else
        // happens here.
        if (!UITool.CheckCoinLack(needGold, "额，金币不足？" ))
        {
            chongzhiHander(true);
        }
        
    }
    //点击确定更换
   void chongzhiHander(bool value)
    {
        if (value) {
            UITool.ShowLoading(true);
            Cmds1.HandleGetOpponent((data) => {
                UITool.ShowLoading(false);
                // The view becomes visible only on a reply. The local coins are then reduced by
                // the reply's Coin and the search count set to its Num, and each change is
                // announced.
                base.Show(true);
                showRoleInfo(data);
                UIDataManager.Instance.role.RoleInfo.Coin -= data.Coin;
                Facade.Instance.SendNotification("UPDATE_ROLE_INFO");
                FengFieldData.Instance.myRoleFiefConfig.Num = data.Num;
                Facade.Instance.SendNotification("UPDATE_ROLEFIELDCONFIG");
            }, null);
        }

    }
    //显示设置信息
    void showRoleInfo(GetRoleFief config)
    {
        // Stores the opponent for the battle flow, then fills the defenders before reading
        // defendView.fight for the combat label.
        FengFieldData.Instance.enemyFiefConfig = config;
        NameLab.text = config.role.Nick+"的封地";
        defendView.SetDefendCards(config.RoleFief.DefaultZhen,config.role.Bag, config.role.RoleInfo.TalentLevel,false);
        FightLab.text = "敌方战斗力：[aaff00]"+defendView.fight+"[-]";
        numLab.text = config.Reward.HarvestCoin.ToString();
		costLab.text = bagGridProp.GetCostByTimes(FengFieldData.Instance.myRoleFiefConfig.Num).ToString();
        
    }

}
