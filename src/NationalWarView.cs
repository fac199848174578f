/*
 * Root panel of the national territory screen. InitStatic builds the two territory tabs, four
 * sub-popups and a defend card strip from named children. It hands the management and neutral-mine
 * popups to the territory views that open them. Close and set-cards clicks are forwarded by
 * GameObject name through onClickBtn, while clicks raised by the territory views switch tabs or
 * open popups here. Showing refreshes the guild bonus, closes popups, restores the last tab and
 * fills the defend strip, fetching the player's fief list first if none is loaded. Hiding stops
 * both territory timers.
 */
using UnityEngine;



public class NationalWarView : BasePanel
{
    public enum Tab
    {
        My,
        Neutral
    }

    /// <summary>
    /// Defaults to My, the first enum value, and is kept across hides, so reopening returns to the
    /// last tab.
    /// </summary>
    private Tab currTab;

    public StringDelegate onClickBtn;

    #region 按钮
    private GameObject closeBtn;

    public GameObject setCardsBtn;
    #endregion

    private GameObject go1;
    private GameObject go2;
    private GameObject go3;
    private GameObject go4;
    private GameObject go5;
    private GameObject go6;

    public MyTerritoryView myTerritoryView;
    public NeutralTerritoryView neutralTerritoryView;
    public PlunderView plunderView;
    public RevengeView revengeView;
    public ManagementView managementView;
    public NeutralMineView neutralMineView;

    public NationalWarView(GameObject go)
        : base(go)
    {

    }


    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;

        go1 = mTrans.Find("MyTerritory").gameObject;
        go2 = mTrans.Find("NeutralTerritory").gameObject;
        go3 = mTrans.Find("Plunder").gameObject;
        go4 = mTrans.Find("Revenge").gameObject;
        go5 = mTrans.Find("Management").gameObject;
        go6 = mTrans.Find("NeutralMine").gameObject;

        myTerritoryView = new MyTerritoryView(go1);
        neutralTerritoryView = new NeutralTerritoryView(go2);
        plunderView = new PlunderView(go3);
        revengeView = new RevengeView(go4);
        managementView = new ManagementView(go5);
        neutralMineView = new NeutralMineView(go6);
        myTerritoryView.managementView = managementView;
        neutralTerritoryView.neutralMineView = neutralMineView;
        setCardsBtn = mTrans.Find("Defend/Button_SetCards").gameObject;
        defendView = new DefendCardItemView(mTrans.Find("Defend").gameObject, true);
    }

    private DefendCardItemView defendView;

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(setCardsBtn).onClick = OnBtnClicked;
        myTerritoryView.onClickBtn = OnClickBtn;
        neutralTerritoryView.onClickBtn = OnClickBtn;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn(source.name);
    }

    private void OnClickBtn(string btnName)
    {
        switch (btnName)
        {
            // Each territory item switches to the other tab: itemMy shows Neutral and itemNeutral
            // shows My.
            case "itemMy":
                ShowTab(Tab.Neutral);
                break;
            case "itemNeutral":
                ShowTab(Tab.My);
                break;
            case "Button_Plunder":
                plunderView.Show(true);
                break;
            case "Button_Revencge":
                revengeView.Show(true);
                break;
            default:
                break;
        }

    }

    private void CloseOther()
    {
        plunderView.Show(false);
        revengeView.Show(false);
        managementView.Show(false);
        ((BaseView)neutralMineView).Show(false);

    }

    public void ShowTab(Tab tab)
    {
        currTab = tab;

        switch (tab)
        {
            case Tab.My:
                myTerritoryView.Show(true);
                neutralTerritoryView.Show(false);
                break;
            case Tab.Neutral:
                myTerritoryView.Show(false);
                neutralTerritoryView.Show(true);
                break;
        }

    }
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            // per is computed before any territory view is filled, because setMyInformation
            // receives it.
            FengFieldData.Instance.GetPer();
            CloseOther();
            ShowTab(currTab);
            // The defend strip stays hidden until fief data is available, whether from the request
            // below or already cached.
            defendView.Show(false);
            if (FengFieldData.Instance.myRoleFiefConfig == null)
            {
                UITool.ShowLoading(true);
                // The reply is stored in FengFieldData before GetFieldZhen runs, because building
                // the formation reads myRoleFiefConfig.
                Cmds1.HandleRoleFiefList((RoleFiefConfig data) =>
                {
                    UITool.ShowLoading(false);
                    FengFieldData.Instance.myRoleFiefConfig = data;
                    myTerritoryView.setMyInformation(data, FengFieldData.Instance.per);
                    defendView.Show(true);
                    defendView.SetDefendCards(FengFieldData.Instance.GetFieldZhen());
                }
                );
            }
            else
            {
                // With data already cached, only the timer is restarted; the territory information
                // is not redrawn here.
                myTerritoryView.AddTimer();
                defendView.Show(true);
                defendView.SetDefendCards(FengFieldData.Instance.GetFieldZhen());
            }



        }
        else
        {
            neutralTerritoryView.RemoveTimer();
            myTerritoryView.RemoveTimer();
        }
    }
}
