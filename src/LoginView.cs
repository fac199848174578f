/*
 * The login screen's container. It builds one sub-view per tab from named children and shows
 * exactly one of them at a time through ShowTab. The logo is hidden on the server list and select
 * tabs.
 */
using UnityEngine;
using PureMVC.Patterns;

public class LoginView : BasePanel
{
	public AccountLoginView accountLoginView;
	public LoginStartView loginStartView;
	
	public ServerListView serverListView;
	
	public RegisterNameView registerNameView;

	public LoginSelectView loginselectView;

    public ActivationCodeView activationCodeView;

	private GameObject logo;

    public UITexture xuanzheBG;
	public UITexture textBG;
	public enum Tab
	{
		None,
		AccountLogin,
		RegisterAccount,
		LoginStart,
		ServerList,
		RegisterName,
		Select,
        ActiveCode
	}


	/// <summary>
	/// Remembered so that reopening the panel restores the same tab.
	/// </summary>
	public Tab currTab
	{
		get;
		set;
	}

	public LoginView(GameObject go) : base(go)
	{}

	protected override void InitStatic ()
	{
		loginselectView =new LoginSelectView(mTrans.Find("Tab/Select").gameObject);
		accountLoginView = new AccountLoginView(mTrans.Find("Tab/AccountLogin").gameObject);
		loginStartView = new LoginStartView(mTrans.Find("Tab/LoginStart").gameObject);
		serverListView = new ServerListView(mTrans.Find("Tab/ServerList").gameObject);
		registerNameView = new RegisterNameView(mTrans.Find("Tab/RegisterName").gameObject);
        activationCodeView = new ActivationCodeView(mTrans.Find("Tab/ActivationCode").gameObject);
		Transform logoTrans =  mTrans.Find("Logo");

	    xuanzheBG = mTrans.Find("Sprite_bg").GetComponent<UITexture>();
		textBG =mTrans.Find("Texture").GetComponent<UITexture>();
				// The logo child is optional; without it, ShowTab leaves the logo alone.
				if (logoTrans != null) {
						logo = logoTrans.gameObject;
				}
	}

	protected override void AddEvent ()
	{}

	/// <summary>
	/// Showing the panel reapplies currTab, which is why the mediator sets currTab before opening.
	/// </summary>
	public override void Show (bool isShow)
	{
		base.Show (isShow);
		if (isShow) {
			ShowTab(currTab);
		}
	}

	/// <summary>
	/// All sub-views are hidden first. Tabs with no view here, None and RegisterAccount, leave
	/// everything hidden.
	/// </summary>
	public void ShowTab(Tab tab)
	{
		currTab = tab;
		accountLoginView.Show(false);
		registerNameView.Show(false);
		loginStartView.Show(false);
		serverListView.Show(false);
		loginselectView.Show (false);
       activationCodeView.Show(false);
		switch(tab)
		{
		case Tab.AccountLogin:
			accountLoginView.Show(true);
			break;
		case Tab.LoginStart:
			loginStartView.Show(true);
			break;
		case Tab.ServerList:
			serverListView.Show(true);
			break;
		case Tab.RegisterName:
			registerNameView.Show(true);
			break;
		case Tab.Select:
				loginselectView.Show(true);
				break;
        case Tab.ActiveCode:
				activationCodeView.Show(true);
				break;
		}
		// The logo shows on every tab except ServerList and Select.
		if(logo!=null)
		NGUITools.SetActiveSelf( logo,tab==Tab.ServerList||tab==Tab.Select ? false : true);
	}
}
