/*
 * Drives the note-ling screen. PureMVC notifications open it or swap the displayed card, and one
 * switch on button names handles clicks from the main view, the card picker and the source popup.
 * Init builds the view on Bag[0] before base.Init, and AddEvent reads the view's sub-views, so it
 * needs the view to exist. An upgrade first checks the progress bar and the top tier, then shows
 * loading and calls Cmds1.Zhuling with the current card id; the reply redraws that card.
 */
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;
 
public class NoteLingMediator : BaseMediator {
    public const string MEDIATOR_NAME = "NoteLingMediator";
    public static NoteLingMediator Instance;
     
    private HeroConfig debrisVO;
    private NoteLingView view;

    private bool isLoading;
    private int totalNum;
    private HeroConfig vo;

    public NoteLingMediator() : base(MEDIATOR_NAME) { 
        Instance = this;
        _uiLayer = UIManager.Layer.Third;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>() { 
            "OPEN_NOTELING_VIEW", "UPDATE_NOTELING_VIEW" 
        };
    }
    
    public override void HandleNotification(INotification notification)
    {
        // Every notification sets vo from its body; a body that is not a HeroConfig leaves vo
        // null.
        vo = notification.Body as HeroConfig;
        switch (notification.Name)
        {
            case "OPEN_NOTELING_VIEW":
                OpenView();
                // On open, a null body falls back to the first bag card.
                if (view != null)
                {
                    if (vo == null)
                    {
                        view.OnMainCardChange(UIDataManager.Instance.Bag[0]);
                    }
                    else
                    {
                        view.OnMainCardChange(vo);
                    }
                }
                break; 
            case "UPDATE_NOTELING_VIEW":
                debrisVO = notification.Body as HeroConfig;
                // Uses view without a null check; this notification is sent by the card picker
                // inside that view.
                view.OnMainCardChange(debrisVO);
                break;
        }
    }
    
    protected override void Init()
    {
        go = UITool.FindUIGameObject("NoteLing", UITool.PanelType.Center);
        baseView = view = new NoteLingView(go);
        view.OnMainCardChange(UIDataManager.Instance.Bag[0]);// 默认展示第一个英雄碎片
        base.Init(); 
    }
     
    protected override void Open()
    {
        // Resets news flag 21 when the friend bag is null or the flag is set, before the base open
        // runs.
        if (UIDataManager.Instance.friendBag == null || (MainSceneManager.HasNews.ContainsKey(21) && MainSceneManager.HasNews[21]))
        {
            MainSceneManager.SetHasNews(21, false);
        }

        base.Open();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnClickBtn;
		view.noteLingItemView.onClickBtn = OnClickBtn;
		view.noteLingComeCopy.onClickBtn = OnClickBtn;
	}
	
	private void OnClickBtn(string btnName)
	{
		switch(btnName)
		{
			case "Btn_Close":
				Close();
				break;
			// Button names from all three views share this switch, so each name must be unique
			// across them.
			case "Btn0":
				view.noteLingItemView.Show(true);
				break;
			case "Button":
                // showBtn false blocks both the source popup and the upgrade with a top-tier
                // message.
                if (!view.showBtn)
                {
                    UITool.ShowFloatMsg("已到最高阶，无需获取材料", 2);
                    return;
                }
                view.noteLingComeCopy.Show(true);
				break;
			case "Button_NoteLing":
                // The upgrade needs a full bar: the value must equal exactly 1, so 0.99 still
                // shows the not-enough-stones message.
                if (view.progressBar.value != 1)
                {
                    UITool.ShowFloatMsg("灵石不足，无法注灵", 2);
                }
                else if (!view.showBtn)
                {
                    UITool.ShowFloatMsg("已到最高阶，无法注灵", 2);
                }
				else
				{
					isLoading = true;
					UITool.ShowLoading(isLoading);

					Cmds1.Zhuling(view.setId, (talents) =>
					{
						// The reply replaces the stored stone list and adds its rewards before the
						// card is looked up again by setId.
						UIDataManager.Instance.role.ZhuLingStone = talents.ZhuLingStoneListAfter;
                        UIDataManager.Instance.AddRewardData(talents, true);
						
						//获得改装后的卡牌，并重新刷新
						HeroConfig bag = UIDataManager.Instance.Bag.Find(a => a._id == view.setId);
                        // The reply's card (RewardCards, refreshed above) already carries the raised level.
                        view.buff.Go();
						view.OnMainCardChange(bag);//表现升级效果传来							
						
						UITool.ShowLoading(false);
					});
				}
				break;
			case "Button_close":
				view.noteLingItemView.Show(false);
				break;
			case "Button_Close1":
				view.noteLingComeCopy.Show(false);
				break;
			case "Button_Confirm":
				view.noteLingComeCopy.Show(false);
				break;
			case "itemButton1":
				// Each source button opens its target screen and then closes the popup.
				SendNotification("OPEN_DUP", DupView.Tab.TimeLimitDup);//打开限时副本界面
				view.noteLingComeCopy.Show(false);
				break;
			case "itemButton2":
                int chapter = 0;
                int stage = 0;
                chapter = UIDataManager.Instance.role.RoleInfo.LastChapter;
                stage = UIDataManager.Instance.role.RoleInfo.LastStage;

                // Hard battles open from chapter 3 stage 8 onward. Chapter 3 stage 7 shows the
                // "not open" message, while chapter 4 stage 1 sets Hard mode and sends
                // OPEN_BATTLE. The popup closes in both cases.
                if (chapter > 3 || (chapter == 3 && stage == 8))
                {
                    UIDataManager.Instance.Battle_Type = UIDataManager.BattleType.Hard;
                    Facade.Instance.SendNotification("OPEN_BATTLE");
                }
                else
                {
                    UITool.ShowFloatMsg("关卡尚未开启", 2);
                }

				view.noteLingComeCopy.Show(false);
				break;
			case "itemButton3":
				Facade.Instance.SendNotification("OPEN_NEWSHOP", NewShopView.Tab.LilianShop);//打开新商城，并转动至历练商店
				view.noteLingComeCopy.Show(false);
				break;
            case "MoveBtn":
                // Forwards the detail-panel toggle to the view.
                view.MoeveDetailPanel();
                break;
		}
	}
}
