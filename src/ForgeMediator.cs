/*
 * Opens the forge panel on the evolve tab for the hero sent with an open notification, closes it
 * on request, and places new-player guide markers on it at two evolve guide steps. The hero is
 * read from each notification body before dispatch. The view is built in Init and wired to a
 * close-button handler in AddEvent.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class ForgeMediator : BaseMediator {
    public const string MEDIATOR_NAME = "ForgeMediator";
    /// <summary>
    /// Holds the most recently constructed mediator.
    /// </summary>
    public static ForgeMediator Instance;
    public ForgeView view;

    private int mainCard;
    private List<int> materialCard;
    private ForgeView.Tab currTab;
    private HeroConfig vo;
    private string title;
    private static Dictionary<string, int> dap;
    private static Dictionary<string, int> daq;

    public ForgeMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.Second;
        materialCard = new List<int>();
    }


    public override IList<string> ListNotificationInterests()
    {
        return new List<string>{
            EventManager.OPEN_EVOLVE,EventManager.ADD_EVOlE_GUILD,EventManager.CLOSE_FORGE
        };
    }


    public override void HandleNotification(INotification notification)
    {
        // Every notification overwrites vo, and a body that is not a HeroConfig leaves it null.
        vo = notification.Body as HeroConfig;
        switch (notification.Name) {
            case EventManager.OPEN_EVOLVE:
                OpenView();
                view.ShowTab(ForgeView.Tab.Evolve, this.vo);
                break;
            case EventManager.UPDATE_ROLE_INFO:
                    UpdateData();
                break;
            case EventManager.ADD_EVOlE_GUILD:
                // Guide markers are only placed once the view has been built.
                if(view!=null)
                    addNewGuild();
                break;
            case EventManager.CLOSE_FORGE:
                Close();
                break;
        }
    }
		
    private void UpdateData()
    {
        if (view != null)
        {

        }
    }
    protected override void Init(){
        go= UITool.FindUIGameObject("Forge",UITool.PanelType.Center);
        view = new ForgeView(go);
        baseView = view;
        base.Init();
        UpdateData();
    }
    protected override void AddEvent(){
        view.onClickBtn = OnBtnClicked;
    }
    private void OnBtnClicked(string btnName){
        switch(btnName){
            case "Btn_Close":
                // Closing also removes any guide attached to the panel's root object.
                Close();
                NewGuildManager.Instance.removeGuild(view.cachedGO, true);
                break;
        }
    }


    private void addNewGuild() {
        // Step 5 points at the evolve sub-view and step 6 at the panel root, each with its own
        // offset; other steps add nothing.
        if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EVOlE_Step5)
        {
            NewGuildManager.Instance.addGuild(view.evolveView.cachedGO, new Vector3(-36f, -360f, 0f), 4, 1.5f, 0, string.Empty);
        }
        else if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.EVOlE_Step6) {
            NewGuildManager.Instance.addGuild(view.cachedGO, new Vector3(380.3238f, 107.0143f, 0f), 4, 1.5f, 0, string.Empty);
        }
    }
}
