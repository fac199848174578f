/*
 * A three-step picker for a guild emblem: icon, then shade, then color, all chosen from one grid
 * of 16 buttons that is repainted for each step. setVO must run first. It sets the mode, resets to
 * the icon step and loads a saved "icon,shade,color" string into the preview and into ioncId. Grid
 * clicks update the preview and the matching ioncId slot. Confirm moves forward and, on the last
 * step, sends either a create-guild request or a guild-info change. Back moves one step back.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;

public class GuildIconSettingView : BasePanel
{

	public StringDelegate onClickBtn;
	private GameObject closeBtn;
	private GameObject confirmBtn;
	private GameObject preBtn;
	private UILabel titleLabel;
	private UILabel confirmLabel;

	private UISprite mColor;
	private UISprite Icon;
	private UISprite Shade;
	private List<UISprite> spriteList;
	private List<UISprite> colorList;
	private List<Config> colornum;

	/// <summary>
	/// The three chosen indices: [0] icon, [1] shade, [2] color. They are joined as
	/// "icon,shade,color" on the final confirm and parsed in that same order by setVO.
	/// </summary>
	public int[] ioncId = new int[3];

	/// <summary>
	/// The step on screen; the same 16 grid buttons stand for a different choice in each step.
	/// </summary>
	public enum Type
	{
		Icon,

		Shade,

		Color
	}


	/// <summary>
	/// CreatRole ends in a create-guild request, Setting in a guild-info change; the mode also
	/// picks the confirm text and whether back shows on the first step.
	/// </summary>
	public enum OpenType
	{
		Setting,

		CreatRole
	}


	private Type type;
	public OpenType openType;

	public GuildIconSettingView (GameObject go) : base(go)
	{

	}


	protected override void InitStatic ()
	{
		closeBtn = mTrans.Find ("Btn_Close").gameObject;
		confirmBtn = mTrans.Find ("Btn_Confirm").gameObject;
		preBtn =mTrans.Find("Btn_pre").gameObject;


		mColor = mTrans.Find ("Icon/Color").GetComponent<UISprite> ();
		Icon =  mTrans.Find ("Icon/Icon").GetComponent<UISprite> ();
		Shade = mTrans.Find ("Icon/Shade").GetComponent<UISprite> ();
		titleLabel = mTrans.Find ("Label_Title").GetComponent<UILabel> ();
		confirmLabel = mTrans.Find ("Btn_Confirm/Label").GetComponent<UILabel> ();

		spriteList = new List<UISprite> ();
		colorList = new List<UISprite> ();

		// The grid buttons are named Btn0..Btn15; OnIconBtnClicked reads the index back from that
		// name, and every repaint loop uses the same count of 16.
		for (int i = 0; i < 16; i++) {
			spriteList.Add (mTrans.Find ("IconStyle/Btn/Btn" + i).GetComponent<UISprite> ());


		}
	}


	protected override void AddEvent ()
	{


		MouseClickEvent.Get(closeBtn,1).onClick = OnBtnClicked;
		MouseClickEvent.Get(confirmBtn,1).onClick = OnBtnConfirmClicked;
		MouseClickEvent.Get(preBtn,1).onClick = OnBtnPreClicked;

		for (int i = 0; i < 16; i++) {
			MouseClickEvent.Get(spriteList[i].gameObject,1).onClick = OnIconBtnClicked;
		}

	}


	/// <summary>
	/// From the first step, back closes this panel and reopens the guild window on its create-guild
	/// tab. ShowIcon only offers this in creation mode.
	/// </summary>
	private void OnBtnPreClicked(GameObject source)
	{
		switch (type) {
		case Type.Icon:
			Facade.Instance.SendNotification (GameEvent.OPEN_GUID, GuildView.Tab.CreatGuild);
			Show (false);
			break;
		case Type.Shade:
			type = Type.Icon;
			ShowIcon (type);
			break;
		case Type.Color:
			type = Type.Shade;
			ShowIcon (type);
			break;
		}


	}




	private void OnIconBtnClicked(GameObject source)
	{

		// The index comes from the button name after its three-letter prefix, e.g. "Btn12" gives
		// "12" and then 12.
		int icon = int.Parse (source.name.Substring (3));
		switch (type) {
		case Type.Icon:

			Icon.spriteName = "gonghui_icon" + icon;
			ioncId [0] = icon;
			break;
		case Type.Shade:
			Shade.spriteName = "gonghui_icontext" + icon;
			ioncId [1] = icon;
			break;
		case Type.Color:
			// In the color step ShowIcon tinted button i with Config.GetColor(i), so copying its
			// color matches what setVO later rebuilds from the stored index.
			mColor.color = spriteList [icon].color;
			ioncId [2] = icon;
			break;
		}
	}


	private void OnBtnClicked(GameObject source)
	{
		Show (false);
	}

	/// <summary>
	/// Confirm walks Icon, Shade, Color; only the Color step submits anything.
	/// </summary>
	private void OnBtnConfirmClicked(GameObject source)
	{

		switch (type) {
		case Type.Icon:
			type = Type.Shade;
			ShowIcon (type);
			break;
		case Type.Shade:
			type = Type.Color;
			ShowIcon (type);
			break;
		case Type.Color:
			// For example, ioncId {3, 7, 12} becomes "3,7,12".
			string iconstr = ioncId [0] + "," + ioncId [1] + "," + ioncId [2];
			switch (openType) {
			case OpenType.CreatRole:
				CearGuildVO.Instance.creatGuilDIcon = iconstr;
				UITool.ShowLoading (true, true, string.Empty);
				// The coin balance and event type are recorded before the request; LogUserCoin
				// runs in the callback, after the reward data has been applied.
				StatisticsManager.Instance.remain_Coin = UIDataManager.Instance.role.RoleInfo.Coin;
				StatisticsManager.Instance.CoinType = (int)EventType.CREATESOCIATY;
				Cmds1.CreateSociaty (CearGuildVO.Instance.creatGuildName, string.Empty, CearGuildVO.Instance.creatGuilDes, CearGuildVO.Instance.creatGuilDIcon, (data) => {
				Debug.Log("返回创建公会"); 
				
					UITool.ShowLoading (false, true, string.Empty);
					// data.Key is the new guild config, stored as the current one; data.Value is
					// reward data.
					UIDataManager.Instance.sociatyConfig = data.Key;
					UIDataManager.Instance.AddRewardData (data.Value, false, true);
					Facade.Instance.SendNotification (GameEvent.UPDATE_ROLE_INFO);

					Show (false);

					Facade.Instance.SendNotification (GameEvent.OPEN_GUID, GuildView.Tab.MyGuild);
				StatisticsManager.Instance.LogUserCoin();
				});
				break;
			case OpenType.Setting:

				// The loading indicator stays up until the callback hides it.
				UITool.ShowLoading (true, true, string.Empty);

				// The current description is sent back unchanged alongside the new icon string;
				// the returned config replaces the stored one.
				Cmds1.ModifySociatyInfo (string.Empty, UIDataManager.Instance.sociatyConfig.Desc,iconstr, (data) => {

					UIDataManager.Instance.sociatyConfig=data;
					UITool.ShowLoading (false, true, string.Empty);
					Show (false);
					Facade.Instance.SendNotification (GameEvent.OPEN_GUID, GuildView.Tab.MyGuild);
				});
				break;
			}
			break;
		}
	}

	public override void Show (bool isShow)
	{
		base.Show (isShow);
	}

	/// <summary>
	/// For example, "3,7,12" shows sprite gonghui_icon3, shade gonghui_icontext7 and color
	/// Config.GetColor(12). A string with fewer than three parts, or a non-numeric part, throws
	/// here.
	/// </summary>
	public void setVO(SetGuildIconVO value)
	{

		openType = value.type;
		ShowIcon (Type.Icon);

		string[] iconStr = value.iconStr.Split (',');

		Icon.spriteName = "gonghui_icon" + iconStr [0];
		Shade.spriteName = "gonghui_icontext" + iconStr [1];
		mColor.color = Config.GetColor (int.Parse (iconStr [2]));
		ioncId [0] = int.Parse (iconStr [0]);
		ioncId [1] = int.Parse (iconStr [1]);
		ioncId [2] = int.Parse (iconStr [2]);
	}



	/// <summary>
	/// Records the step, so later confirm and back clicks act on it. It then sets the title and
	/// confirm texts and repaints all 16 buttons.
	/// </summary>
	private void ShowIcon(Type type)
	{

		this.type = type;
		switch (type) {
		case Type.Icon:
			
			// Back only appears on the first step when creating a guild, because there it leads
			// back to the create-guild tab.
			NGUITools.SetActive (preBtn,openType == OpenType.CreatRole);
			titleLabel.text = "图标选择";
			confirmLabel.text = "下一步";

			for (int i = 0; i < 16; i++) {
				spriteList [i].spriteName = "gonghui_icon" + i;
				spriteList [i].color = Color.white;
			}

			break;
		case Type.Shade:

			NGUITools.SetActive (preBtn,true);
			titleLabel.text = "底纹选择";
			confirmLabel.text = "下一步";
			for (int i = 0; i < 16; i++) {
				spriteList [i].spriteName = "gonghui_icontext" + i;
				spriteList [i].color = Color.white;
			}

			break;
		// The back button is left as the shade step set it.
		case Type.Color:
			titleLabel.text = "颜色选择";

			switch (openType) {
			case OpenType.Setting:

				confirmLabel.text = "确定修改";
				break;
			case OpenType.CreatRole:

				confirmLabel.text = "确定";
				break;
			}
			

			for (int i = 0; i < 16; i++) {
				// Every button gets the same texture, and only the tint tells the colors apart.
				spriteList [i].spriteName = "gonghui_icon_texture";
				spriteList [i].color = Config.GetColor (i);
			}
			break;
		}
	}

}
