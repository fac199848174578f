/*
 * Runs the popup for one neutral plot. Show(int) fills the name, output and limit from the static
 * table, reads the occupant from FengFieldData.countyFiefConfig, and sets isMine, the button
 * sprite and the defender cards, fetching the occupant's role through Cmds1 when it is not cached.
 * The begin button then branches on isMine. The holder gives the plot up. Anyone else, if
 * FengFieldData reports no held neutral plot, fetches the occupant and then either takes an empty
 * plot at once, fights without defenders through fightResult, or opens the line-up screen. After
 * each server change the shared config is replaced, UPDATE_COUNTRYFIELDCONFIG is sent and the
 * popup is redrawn for the same Index.
 */
using System;
using UnityEngine;
using PureMVC.Patterns;

public class NeutralMineView : BaseView
{
    public GameObject closeBtn;

    public GameObject LueDuoBtn;

    /// <summary>
    /// Plot number of the popup currently shown. Show(int) sets it and every server call here
    /// reuses it; it starts at 1.
    /// </summary>
    private int Index = 1;

    private UISprite moneySprite1;
    private UISprite moneySprite2;
    private UISprite buttonLab;
    private UILabel LimtLab;
    private UILabel percentLab;
    private UILabel leaderLab;
    private UILabel titleLab;
    private GameObject Tips;

    /// <summary>
    /// True when the shown plot's PlayerId matches the current role; it decides between giving the
    /// plot up and attacking it.
    /// </summary>
    private bool isMine = false;
    private DefendCardItemView defendView;

    private CountyFiefInfo countyFiefInfo;

    public NeutralMineView(GameObject go) : base(go)
    { }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        LueDuoBtn = mTrans.Find("Button_Begin").gameObject;
        buttonLab = mTrans.Find("Button_Begin/Sprite").GetComponent<UISprite>();
        titleLab = mTrans.Find("Title").GetComponent<UILabel>();
        LimtLab = mTrans.Find("Label_1").GetComponent<UILabel>();
        moneySprite1 = LimtLab.cachedTransform.Find("Sprite").GetComponent<UISprite>();
        percentLab = mTrans.Find("Label_2").GetComponent<UILabel>();
        moneySprite2 = percentLab.cachedTransform.Find("Sprite").GetComponent<UISprite>();
        leaderLab = mTrans.Find("Label_Name").GetComponent<UILabel>();
        Tips = mTrans.Find("Tips").gameObject;
        defendView = new DefendCardItemView(mTrans.Find("Defend").gameObject, true);
    }
    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(LueDuoBtn).onClick = OnBtnClicked;
    }
    void OnBtnClicked(GameObject source)
    {
        switch (source.name)
        {
            case "Btn_Close"://关闭该界面
                Show(false);
                break;
            case "Button_Begin"://开始掠夺
                // isMine comes from the last Show(int), so this branch reflects the plot as it was
                // drawn.
                if (isMine)
                {
                    UITool.ShowLoading(true, true, string.Empty);
                    Cmds1.HandleCountyGiveUp(Index, data => {
                        
                            UITool.ShowLoading(false, true, string.Empty);
                            FengFieldData.Instance.countyFiefConfig = data;
                        
                        Facade.Instance.SendNotification("UPDATE_COUNTRYFIELDCONFIG");
                        Show(Index);
                    });
                }
                else
                {
                    // NeutralTerritoryView.setMyInformation sets hasCountyFief when the player
                    // holds a neutral plot. While it is true the attack is refused and a message
                    // is shown.
                    if (!FengFieldData.Instance.hasCountyFief)
                    {
                        UITool.ShowLoading(true, true, string.Empty);
                        Cmds1.HandleCountyFiefRole(Index, data => {
                            UITool.ShowLoading(false, true, string.Empty);
                            // An empty PlayerId in the fresh reply means nobody holds the plot, so
                            // a battle result with winNum 1 is sent straight away and no fight
                            // takes place.
                            if (string.IsNullOrEmpty(data.PlayerId))
                            {
                                FiefBattleInfo fiefBattleInfo = new FiefBattleInfo();
                                fiefBattleInfo.winNum = 1;
                                fiefBattleInfo.Num = Index;
                                UITool.ShowLoading(true, true, string.Empty);
                                Cmds1.HandleCountyBattleFinish(fiefBattleInfo, recadata => {
                                    UITool.ShowLoading(false, true, string.Empty);
                                    UITool.ShowFloatMsg("占领成功", 2);
                                    FengFieldData.Instance.countyFiefConfig = recadata;
                                   
                                    Facade.Instance.SendNotification("UPDATE_COUNTRYFIELDCONFIG");
                                    Show(Index);
                                });
                            }
                            else
                            {
                                // Battle mode, type, plot number and the enemy record are stored
                                // on shared singletons before either fight path starts.
                                GameManager.GAMEMODE = GameManager.GameMODE.FIELD;
                                SceneControl.Instance.battleType = SceneControl.BattleType.FIELD;
                                FengFieldData.Instance.isChangeZhen = 0;
                                FengFieldData.Instance.type = 1;
                                FengFieldData.Instance.FieldNum = Index;
                                FengFieldData.Instance.enemycountyFiefInfo = data;
                                // SetDefendCards runs first so that defendView holds this
                                // occupant's cards when currDefendNum is read. With no defenders
                                // the fight is resolved at once and ends in FightEnd.
                                SetDefendCards(data);
                                if(defendView.currDefendNum > 0)
                                {
                                    Facade.Instance.SendNotification("OPEN_EMBATTLE");
                                }
                                else
                                {
                                    UITool.ShowLoading(true, true, string.Empty);
                                    FengFieldData.Instance.fightResult(1, FightEnd);
                                }
                            }
                        });
                    }
                    else
                    {
                        UITool.ShowFloatMsg("只能占领一个中立封地", 2);

                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Completion callback of the defenderless fight: it clears the loading overlay and closes the
    /// popup without redrawing it.
    /// </summary>
    private void FightEnd(HarvestConfig recadata)
    {
        UITool.ShowFloatMsg("占领成功", 2);
        UITool.ShowLoading(false, true, string.Empty);
        Show(false);
    }

    /// <summary>
    /// Opens the popup for neutral plot value (keys start at 1); the plot must exist in the static
    /// table, and one missing from countyFiefConfig shows as unheld.
    /// </summary>
    public void Show(int value)
    {
        Show(true);
        Index = value;
        NeutralFiefInfo neutralFief = DataReader.fiefConfig.NeutralFief[value];
        titleLab.text = neutralFief.Name;
        LimtLab.text = "[aaff00]" + neutralFief.ProductionLimit.ToString() + "[-]";
        percentLab.text = "[aaff00]" + neutralFief.Production.ToString() + "[-]/小时";
        switch (neutralFief.Type)
        {
            case 0:
                moneySprite1.spriteName = "coin";
                moneySprite2.spriteName = "coin";
                break;
            case 1:
            case 2:
                moneySprite1.spriteName = "gold";
                moneySprite2.spriteName = "gold";
                break;
        }
        // TryGetValue sets countyFiefInfo to null when the plot is absent, so a previous plot's
        // data never carries over.
        FengFieldData.Instance.countyFiefConfig.CountyFiefInfoDic.TryGetValue(value, out countyFiefInfo);
        if (countyFiefInfo == null || string.IsNullOrEmpty(countyFiefInfo.PlayerId))
        {
            isMine = false;
            buttonLab.spriteName = "开始掠夺";
            leaderLab.text = "占领者:无";
            defendView.SetDefendCards(null);
            Tips.SetActive(true);
        }
        else
        {
            Tips.SetActive(false);
            isMine = (countyFiefInfo.PlayerId == UIDataManager.Instance.role._id) ? true : false;
            buttonLab.spriteName = isMine ? "放弃掠夺" : "开始掠夺";
            leaderLab.text = "占领者:" + countyFiefInfo.Name;

            // When a rival occupant's role is not loaded, it is fetched first and cached back into
            // the dictionary. The defender cards are filled only when that reply arrives.
            if (!isMine && countyFiefInfo.role == null)
            {
                UITool.ShowLoading(true, true, string.Empty);
                Cmds1.HandleCountyFiefRole(Index, data => {
                    UITool.ShowLoading(false, true, string.Empty);
                    FengFieldData.Instance.countyFiefConfig.CountyFiefInfoDic[value] = data;
                    SetDefendCards(data);
                });
            }
            else
            {
                SetDefendCards(countyFiefInfo);
            }

        }

    }

    private void SetDefendCards(CountyFiefInfo countyFiefInfo)
    {
        // Own plots use the player's default line-up from myRoleFiefConfig, and other plots use
        // the occupant's. Without a loaded role the bag is null and the talent level is 0.
        defendView.SetDefendCards(isMine ? FengFieldData.Instance.myRoleFiefConfig.DefaultZhen : countyFiefInfo.DefaultZhen, countyFiefInfo.role != null ? countyFiefInfo.role.Bag : null,
            countyFiefInfo.role != null ? countyFiefInfo.role.RoleInfo.TalentLevel : 0, isMine);
    }
}
