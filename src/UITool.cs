/*
 * Central static helper for an NGUI interface driven by PureMVC notifications. Init caches the UI
 * root, cameras, the nine anchor containers and shared widgets, so it must run before any other
 * member that touches those fields. Screens are found under an anchor by name or loaded from
 * Resources and parented there on first use. Other helpers open views by setting mediator state
 * and then sending a notification, check resources or limits behind a message box, and fill
 * sprites from the cached atlases.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

/// <summary>
/// Static-only utility class; every member reads or writes shared static fields, so state set by
/// one caller is seen by all.
/// </summary>
public class UITool {
	/// <summary>
	/// Members Center through BottomRight map by ordinal to panelContainer slots 0–8 as filled in
	/// Init; Max is a guard value that FindUIGameObject and AddChild reject.
	/// </summary>
	public enum PanelType {
		Center,
		Left,
		Right,
		Top,
		TopLeft,
		TopRight,
		Bottom,
		BottomLeft,
		BottomRight,
		Max
	}
	public static GUIDebug panel;

	public static UIRoot uiRoot;
	/// <summary>
	/// 3D层级的相机
	/// </summary>
	static Camera _camera3D = null;

	static GameObject _startTexture = null;

    static ChouZhuangBei _chouZhuangBei;

    static JinHuaManager _jinHua;

    static SelectCharacter _selectCharacter;

    static ShengJI _shengJi;

	/// <summary>
	/// 	class跟着走的根节点
	/// </summary>
	static GameObject _main;

	static GameObject _root;

	static UICamera _camera;
	/// <summary>
	/// Nine anchor objects under the UI camera, indexed by (int)PanelType; filled only by Init.
	/// </summary>
	static GameObject[] panelContainer;
	
	/// <summary>
	/// Loading overlay widgets, resolved once in Init and driven by ShowLoading.
	/// </summary>
	static GameObject loading;
	static GameObject loadingMask;
	static UILabel LoadingTips;
	static UIPlayTween loadTween;
	static TweenAlpha loadTweenAlpha;

	static UIPanel maskPanel;

	public static UIAtlas itemAtlas;
	public static UIAtlas cardIconAtlas;
	static UIAtlas cardNameAtlas;
	static UIAtlas equipIconAtlas;

	/// <summary>
	/// Floating tip widgets, resolved lazily on the first ShowFloatMsg call.
	/// </summary>
	static UIPlayTween tipsTween;
	static UILabel tipsMsg;
	static TweenAlpha tipsTweenAlpha;

	/// <summary>
	/// 抽装备
	/// </summary>
	public static ChouZhuangBei chouZhuangBei {
		get {
			// Resolved on first access and cached, so later reads skip the scene lookup and any
			// Resources load.
			if (_chouZhuangBei==null) {
                _chouZhuangBei = FindUIEffect("ChouZhuangBei").GetComponent<ChouZhuangBei>();
			}
			return _chouZhuangBei;
		} }

	public static JinHuaManager jinHua {
		get {
			if(_jinHua == null){
				_jinHua = FindUIEffect("JinHua").GetComponent<JinHuaManager>();
			}
            return _jinHua;
		}
	}

    public static SelectCharacter selectCharacter
    {
        get
        {
            if (_selectCharacter == null)
            {
                // The component sits on a child named "GameObject" of the "SelectCharcter" effect,
                // not on the effect root.
                _selectCharacter = FindUIEffect("SelectCharcter").transform.Find("GameObject").GetComponent<SelectCharacter>();
            }
            return _selectCharacter;
        }
    }

	public static ShengJI shengJi{
		get {
			if(_shengJi == null){
				// The LevelUp panel is activated only on the first access, as part of the lookup;
				// later reads return the cached component without changing its active state.
				GameObject go = UITool.FindUIGameObject("LevelUp",PanelType.Center);
				go.SetActive(true);
				_shengJi = go.transform.Find("ShengJi").GetComponent<ShengJI>();
			}
            return _shengJi;
		}
	}

	public static Camera camera3D {
		get { return _camera3D; }
	}

	public static UICamera UIcamere{
		get{ return _camera;}
	}

	public static GameObject startTexture{
		get{ if(_startTexture == null){
				_startTexture = UITool.FindUIGameObject("StartTexture",PanelType.Center);
			}
			return _startTexture;
		}
	}

	/// <summary>
	/// Order matters: panelContainer must be filled before the FindUIGameObject calls below,
	/// because they index into it.
	/// </summary>
	public static void Init(GameObject root){

		_main = GameObject.Find("Main");
		_root = root;
		uiRoot = root.GetComponent<UIRoot>();

		_camera = _root.transform.Find("Camera").GetComponent<UICamera>();
		_camera3D = _root.transform.Find("Camera3DUi").GetComponent<Camera>();
		// Slot order must match the PanelType ordinals, since callers index with (int)type.
		panelContainer = new GameObject[9];
		panelContainer[0] = _camera.transform.Find("CenterAnchor").gameObject;
		panelContainer[1] = _camera.transform.Find("LeftAnchor").gameObject;
		panelContainer[2] = _camera.transform.Find("RightAnchor").gameObject;
		panelContainer[3] = _camera.transform.Find("TopAnchor").gameObject;
		panelContainer[4] = _camera.transform.Find("TopLeftAnchor").gameObject;
		panelContainer[5] = _camera.transform.Find("TopRightAnchor").gameObject;
		panelContainer[6] = _camera.transform.Find("BottomAnchor").gameObject;
		panelContainer[7] = _camera.transform.Find("BottomLeftAnchor").gameObject;
		panelContainer[8] = _camera.transform.Find("BottomRightAnchor").gameObject;

		loading = FindUIGameObject("Loading",PanelType.Center);
		loadTween = loading.GetComponent<UIPlayTween>();
		loadingMask = loading.transform.Find("Mask").gameObject;
		loadTweenAlpha = loading.transform.Find("Mask").GetComponent<TweenAlpha>();
		LoadingTips = loading.transform.Find("Tips").GetComponent<UILabel>();;

		maskPanel = FindUIGameObject("Mask",PanelType.Center).GetComponent<UIPanel>();

		// The atlases are taken from placeholder sprites in the Center anchor, so the Set*Icon
		// helpers can assign atlases by reference.
		itemAtlas = FindUIGameObject("ItemIcon",PanelType.Center).GetComponent<UISprite>().atlas;
		equipIconAtlas = FindUIGameObject("EquipIcon",PanelType.Center).GetComponent<UISprite>().atlas;
		cardIconAtlas = FindUIGameObject("CardIcon",PanelType.Center).GetComponent<UISprite>().atlas;
	}

	public static void ToLevelMap(int chapter,int stage,bool isTask=false){
		Log.Wsy(string.Format("跳转到关卡{0},{1}",chapter,stage));
		int lastChapter,lastStage;
		// A chapter above 50 selects hard-mode progress and battle type; otherwise normal progress
		// is used, and Battle_Type stays set for the rest of the flow.
		if(chapter>50){
			lastChapter = UIDataManager.Instance.role.RoleInfo.HardLastChapter;
			lastStage = UIDataManager.Instance.role.RoleInfo.HardLastStage;
			UIDataManager.Instance.Battle_Type = UIDataManager.BattleType.Hard;
		}else {
			lastChapter = UIDataManager.Instance.role.RoleInfo.LastChapter;
			lastStage = UIDataManager.Instance.role.RoleInfo.LastStage;
			UIDataManager.Instance.Battle_Type = UIDataManager.BattleType.Normal;
		}
		if(isTask){
			if(UIDataManager.Instance.Battle_Type == UIDataManager.BattleType.Hard){
				// A missing HardStage key counts as -1, so the task is blocked exactly as if the
				// limit value were zero.
				int pass=UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.HardStage)?
					UIDataManager.Instance.role.LimitDic[LimitIdEum.HardStage]:-1;
				if(pass<=0){
					UITool.ShowFloatMsg(UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.HardStage).Discribe,2);
					return;
				}
			}
			UIDataManager.Instance.isTask = true;
			UIDataManager.Instance.taskChapter = chapter;
			Facade.Instance.SendNotification("OPEN_BATTLE");
		}
		else {
			// Progress is flattened as chapter*10+stage and the next unplayed stage is allowed;
			// e.g. last 3-5 gives 36, so 3-6 (36) opens and 4-1 (41) is refused.
			if(chapter*10+stage<=lastChapter*10+lastStage+1){
				UITool.ShowLoading(true);
				// Asynchronous: loading stays up until the stage info arrives, and the player
				// level check against LevelLimit happens only in the callback.
				UIDataManager.Instance.GetStageInfo(chapter,stage,(param)=>{
					UITool.ShowLoading(false);
					int limitLevel = param.LevelLimit;
					if(UIDataManager.Instance.role.RoleInfo.Level<limitLevel){
						UITool.ShowFloatMsg(limitLevel+"级开启关卡，完成任务可获得大量经验",2);
					}else {
						DataSource.Map_isShowCenter = false; //点击关卡的话不显示中间
						UIDataManager.Instance.chapterSelected = chapter;
						UIDataManager.Instance.sectionSelected = stage;
						SceneControl.Instance.battleType = SceneControl.BattleType.Level;
						Facade.Instance.SendNotification("OPEN_MAP_MESSAGE");
					}
				});
			}else {
				UITool.ShowFloatMsg("关卡尚未开启",2);
                // A refused stage resets the battle type to Normal, even when a hard chapter set
                // it to Hard above.
                UIDataManager.Instance.Battle_Type = UIDataManager.BattleType.Normal;
			}
		}
	}

	/// <summary>
	/// 查找进化素材卡
	/// </summary>
	/// <returns>The evolve material.</returns>
	/// <param name="vo">Vo.</param>
	public static HeroConfig FindEvolveMaterial(HeroConfig vo,out string failTips){
		// Returns null when no candidate qualifies; failTips then holds the generic message if the
		// list was null or empty, otherwise the reason for the last candidate checked.
		HeroConfig material = null;
		failTips = string.Format("缺少{0}的素材卡","进化");
		List<HeroConfig> list = FindEvolveMaterials(vo);
		if(list==null){
			return material;
		}
		DataSort.SortHeroCard(list,HeroCardSortType.Level);
		// Scans the sorted list from its end backwards and takes the first card that is unlocked,
		// not the head card, and not above the main card's level.
		for(int i=list.Count-1;i>=0;i--){
			HeroConfig temp =list[i];
			if(temp.Locked){
				failTips = "素材卡已锁定，请前往解锁";
				continue;
			}
			if(UIDataManager.Instance.HeadCard._id == temp._id){
				failTips = "头像卡不可作为进化素材";
				continue;
			}
			if(temp.Level > vo.Level){
				failTips = "进化素材卡等级大于主卡等级";
				continue;
			}
			material = temp;
			break;
		}
		return material;
	}

	public static List<HeroConfig> FindEvolveMaterials(HeroConfig vo){
		CardsQualityDataConfig cardQualityConfig = vo.LvData;
		// Null, rather than an empty list, means the card cannot evolve at all: quality below 3,
		// already at max quality, or Leadership above 900.
		if(cardQualityConfig.Quality < 3 || UIDataManager.Instance.GetCardReachMaxQuailty(vo) || cardQualityConfig.Leadership >900){
			return null;
		}
		
		// A candidate must be a different instance with OnZhen equal to 0 and the same CardId and
		// quality; the result may be empty.
		List<HeroConfig> list = UIDataManager.Instance.Bag.FindAll((t)=>{
			bool flag0 = t._id!=vo._id;
			bool flag1 = t.OnZhen==0;
			bool flag2 = t.CardId==vo.CardId;
			bool flag3 = t.LvData.Quality==vo.LvData.Quality;
			return flag0 && flag1 && flag2 && flag3;
		});
		return list;
	}
	/// <summary>
	/// 检查金币是否足够
	/// </summary>
	/// <returns><c>true</c> 金额不足，
	/// <c>false</c> 金额足够</returns>
	public static bool CheckGoldLack(int needCount,string failTips){
		if(UIDataManager.Instance.role.RoleInfo.Diamond<needCount){
			// A false result from the dialog opens the VIP view; any other result only closes it.
			MsgBox.Instance.Show((state)=>{
				if(!state){
					Facade.Instance.SendNotification("OPEN_VIP_VIEW");
				}
			},string.Empty,failTips,"关闭","果断充值");
			return true;
		}
		return false;
	}
	public static bool CheckCoinLack(int needCount,string failTips){
		if(UIDataManager.Instance.role.RoleInfo.Coin<needCount){
			MsgBox.Instance.Show((state)=>{
				if(!state){
					Facade.Instance.SendNotification("OPEN_BUYGOLD_VIEW");
				}
			},string.Empty,failTips,"关闭","购买金币");
			return true;
		}
		return false;
	}

	/// <summary>
	/// Treats reaching the cap as lacking; e.g. 3 used of 3 returns true and offers the privilege
	/// view.
	/// </summary>
	public static bool CheckFrequencyLack(int currentCount,int totalCount,string failTips){
		if(currentCount>=totalCount){
			MsgBox.Instance.Show((state)=>{
				if(!state){
					Facade.Instance.SendNotification("OPEN_VIP_VIEW",VipView.VipType.TWO);
				}
			},string.Empty,failTips,"关闭","查看特权");
			return true;
		}
		return false;
	}

	/// <summary>
	/// The true branch of the dialog opens the character view on its Bag tab; the false branch buys
	/// the shop item for the BuyMaxBag type, with loading shown until the reply.
	/// </summary>
	public static bool CheckBagFull(int needCount){
		if(UIDataManager.Instance.GetBagRemainNum()<needCount){
			MsgBox.Instance.Show((state)=>{
				if(state){
					Facade.Instance.SendNotification("OPEN_CHARACTAR",CharactarView.Tab.Bag);
				}else{
					UITool.ShowLoading(true);
					ShopConfig shopConfig = DataReader.GetShopConfig(BuyShopItemType.BuyMaxBag.ToString());
					BuyData buyData = new BuyData(){
						BuyShopItemType = shopConfig._id
					};

					Cmds1.BuyShopItem(buyData,(param)=>{
						UIDataManager.Instance.AddRewardData(param);
						UITool.ShowLoading(false);
						UITool.ShowFloatMsg("购买成功",2);
					},null);
				}
			},string.Empty,"您的武将背包剩余位置不足，清空背包或100元宝购买12格背包？","强化武将","购买背包");
			return true;
		}
		return false;
	}
	/// <summary>
	/// 控制按键是否有效
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	/// <param name="depth">Depth.</param>
	public static void ShowMask(bool isShow,int depth=0){
		NGUITools.SetActive(maskPanel.cachedGameObject,isShow);
		if(isShow){
			maskPanel.depth = depth;
		}
	}

	public static string GetSkillKillUpDesc(string heroName){
		// The lookup key is the hero name plus a fixed suffix; a null table or a missing key
		// yields an empty string.
		string str =heroName+"的必杀技";
		if(DataReader.SkillUpDesDic!=null&&DataReader.SkillUpDesDic.ContainsKey(str)){
			return DataReader.SkillUpDesDic[str];
		}
		return string.Empty;
	}
	public static string GetSkillCaptainDesc(string heroName){
		CardsConfig config=UIDataManager.Instance.GetHeroBaseConfigByName(heroName);
		if(config!=null){
			// Uses the first level entry of the base config for the captain skill text.
			return config.LvData[0].SkillCaptain.Desc;
		}
		return string.Empty;
	}
	public static string GetSkillViceDesc(string heroName){
		CardsConfig baseConfig = UIDataManager.Instance.GetHeroBaseConfigByName(heroName);
		if(baseConfig==null){
			return string.Empty;
		}
		// Builds a HeroConfig by converting the base config to its simple form and back, then
		// reads the vice skill from its level data.
		HeroConfig config=baseConfig.CardsToSimple().GetHeroConfigFromSimple();
		if(config!=null){
			return config.LvData.SkillVice.Desc;
		}
		return string.Empty;
	}
	/// <summary>
	/// 打开卡牌详情，tab默认为属性
	/// </summary>
	/// <param name="vo">Vo.</param>
	/// <param name="tab">Tab.</param>
	public static void ShowCardDetail(object vo,CardAttributelView.Tab tab=CardAttributelView.Tab.Equipment){
		CardAttributeMediator.Instance.currTab = tab;
		Facade.Instance.SendNotification("OPEN_CARD_DETAIL",vo);
	}

	public static void ShowCardDetail(object vo,CardDetailView.Tab tab=CardDetailView.Tab.BagDebris){
		CardDetailMediator.Instance.currTab = tab;
		Facade.Instance.SendNotification("OPEN_DEBRIS_DETAIL",vo);
	}
	/// <summary>
	/// 出loading 锁死屏幕
	/// </summary>
	/// <param name="isShow">If set to <c>true</c> is show.</param>
	/// <param name="showMask">If set to <c>true</c> shows the mask.</param>
	public static void ShowLoading(bool isShow=true,bool showMask=true,string showTips=""){
		// Toggles the overlay only when its state changes; hiding leaves the mask state and tip
		// text as they were.
		if(isShow!= loading.activeSelf){
			loading.SetActive(isShow);
		}
		if(isShow){
			loadTween.Play(true);
			if(showMask!= loadingMask.activeSelf){
				loadingMask.SetActive(showMask);
			}
			// Sets a fixed delay of 10 on the mask's alpha tween each time loading is shown.
			loadTweenAlpha.delay = 10;
			LoadingTips.text = showTips;
		}
	}

	public static void SetZhuLingStoneIcon(UISprite iconSprite,UISprite iconBg,ZhuLingStoneConfig config){
		// The id overload already sizes the icon to 70% of the frame; the same sizing is repeated
		// here, so a 100x100 frame gives a 70x70 icon.
		SetZhuLingStoneIcon(iconSprite,iconBg,config._id);
		if(iconBg!=null){
			iconSprite.width = (int)(iconBg.width*0.7);
			iconSprite.height = (int)(iconBg.height*0.7);
		}
	}

	public static void SetZhuLingStoneIcon(UISprite iconSprite,UISprite iconBg,string id){
		if(iconSprite!=null){
			iconSprite.alpha = 1;
			iconSprite.atlas = UITool.itemAtlas;
			iconSprite.spriteName = "NoteLingSprite"+id;
		}
		if(iconBg!=null){
			iconBg.alpha = 1;
			iconBg.spriteName = "kuang1";
			iconSprite.width = (int)(iconBg.width*0.7);
			iconSprite.height = (int)(iconBg.height*0.7);
		}
	}

	public static void SetEquipIcon(UISprite iconSprite,UISprite iconBg,EquipmentConfig config){
		if(iconSprite!=null){
			iconSprite.alpha = 1;
			iconSprite.atlas = UITool.equipIconAtlas;
			// Sprite names drop any suffix after '+' or '【'; e.g. "Sword+3" uses sprite "Sword".
			string name = config.Name;
			if(config.Name.Contains("+")){
				name = config.Name.Split('+')[0];
			}else if(config.Name.Contains("【")){
				name = config.Name.Split('【')[0];
			}
			iconSprite.spriteName = name;
		}
		if(iconBg!=null){
			iconBg.alpha = 1;
			// Frame name by quality: below 5 gives "kuang"+quality, 5 gives "kuang-5", above 5
			// gives quality minus one, so 6 gives "kuang5".
			if(config.EquipmentQuality<5){
				iconBg.spriteName = "kuang"+config.EquipmentQuality.ToString();
			}else if(config.EquipmentQuality ==5){
				iconBg.spriteName ="kuang-5";
			}		
			else {
				iconBg.spriteName = "kuang"+(config.EquipmentQuality-1).ToString();
			}
			iconSprite.width = (int)(iconBg.width*0.9);
			iconSprite.height = (int)(iconBg.height*0.9);
		}
	}

	public static void SetItemIcon(UISprite iconSprite,string spriteName){
		if(iconSprite!=null){
			iconSprite.alpha = 1;
			iconSprite.atlas = UITool.itemAtlas;
			iconSprite.spriteName = spriteName;
		}
	}

	public static void SetCardIcon(UISprite iconSprite,string spriteName){
		if(iconSprite!=null){
			iconSprite.alpha = 1;
			iconSprite.atlas = UITool.cardIconAtlas;
			iconSprite.spriteName = spriteName;
		}
	}
	
	public static void SetCardIcon(UISprite iconSprite,UISprite iconBg,CardsConfig config,int q){
		if(iconSprite!=null){
			iconSprite.alpha = 1;
			iconSprite.atlas = UITool.cardIconAtlas;
			iconSprite.spriteName =GetCardResName(config,q);
		}
		if(iconBg!=null){
			iconBg.alpha = 1;
			// The frame comes from ShowValue plus one, so ShowValue 2 gives "kuang3"; the icon is
			// then sized to 90% of the frame.
			iconBg.spriteName = "kuang"+(config.BaseData.ShowValue+1);
			iconSprite.width  = (int)(iconBg.width*0.9);
			iconSprite.height = (int)(iconBg.height*0.9);
		}
	}

	public static void SetCardIcon(UISprite iconSprite,UISprite iconBg,string cardName,int q){
		CardsConfig baseConfig = UIDataManager.Instance.GetHeroBaseConfigByName(cardName);
		SetCardIcon(iconSprite,iconBg,baseConfig,q);
	}

	public static string GetCardResName(string cardName,int q){
		CardsConfig config = UIDataManager.Instance.GetHeroBaseConfigByName(cardName);
		return GetCardResName(config,q);
	}

	public static string GetCardResName(CardsConfig config,int q){
		// A quality of 4 on a card whose name matches GetIsFirstCardName is raised to 5 before the
		// index is computed.
		if(Config.GetIsFirstCardName(config.BaseData.Name)&&q==4){
			q=5;
		}
		// Integer halving pairs qualities: 1–2 give 1, 3–4 give 2, 5 gives 3; e.g. CardId 7 at
		// quality 3 gives "C72".
		int index = (q+1)/2;
		return "C"+config.CardId+index.ToString();
	}

	public static void OpenBagSelect(List<int> filterIndex,List<string> filterCardId,BaseItem item,BagSelectMediator.Type type,VoidDelegate callback=null){
		// The mediator's state is set before the notification is sent, so the view reads the
		// current filter, target and callback when it opens.
		BagSelectMediator.Instance.sourceType = type;
		BagSelectMediator.Instance.SetFilter(filterIndex,filterCardId);
		BagSelectMediator.Instance.targetItem = item;
		BagSelectMediator.Instance.selectCallback = callback;
		Facade.Instance.SendNotification("OPEN_BAG_SELECT");
	}

	public static void OpenBagMultiSelect(List<int> filterIndex,List<string> filterCardId,List<BaseItem> itemList,BagSelectMediator.Type type,VoidDelegate callback=null){
		BagSelectMediator.Instance.sourceType = type;
		// The extra true argument puts the filter into multi-select mode, and results go to
		// targetItemList instead of targetItem.
		BagSelectMediator.Instance.SetFilter(filterIndex,filterCardId,true);
		BagSelectMediator.Instance.targetItemList = itemList;
		BagSelectMediator.Instance.selectCallback = callback;
		Facade.Instance.SendNotification("OPEN_BAG_SELECT");
	}

	public static void ShowMsgBox(string text){
		Log.Wsy("MsgBox:"+text);
		MsgBox.Instance.Show(null,"提示",text,"确定");
		AudioTool.PlaySound("MsgBox.mp3");
	}
	public static void ShowFloatMsg(string text,float delayTime=2){
		Log.Wsy("FloatMsg:"+text);
		// The first call caches the tip widgets; resetOnPlay makes each later call restart the
		// tween, replacing any tip still showing.
		if(tipsMsg ==null){
			Transform trans = FindUIGameObject("TipsMsg",PanelType.Center).transform;
			tipsTween = trans.GetComponent<UIPlayTween>();
			tipsTween.resetOnPlay = true;
			tipsMsg = trans.Find("Label_tips").GetComponent<UILabel>();
			tipsTweenAlpha = trans.Find("Label_tips").GetComponent<TweenAlpha>();
		}
		// delayTime is applied to the label's alpha tween delay before the tween is played.
		tipsTweenAlpha.delay = delayTime;
		tipsMsg.text = text;
		tipsTween.Play(true);
	}

	/// <summary>
	/// 添加子节点
	/// </summary>
	/// <param name="child">Child.</param>
	/// <param name="type">Type.</param>
	public static void AddChild(GameObject child,PanelType type){
		// Max has no container slot, so the child is left where it is.
		if(type==PanelType.Max){
			return;
		}
		AddChild(child,panelContainer[(int)type]);
	}
	/// <summary>
	/// 添加子节点
	/// </summary>
	/// <param name="child">Child.</param>
	/// <param name="parent">Parent.</param>
	public static void AddChild(GameObject child,GameObject parent){
		if(parent!=null && child!=null){
			Transform trans = child.transform;
			// The child is reparented and reset only when its parent actually changes; a child
			// already under this parent keeps its transform and active state.
			if(trans.parent != parent.transform){
				trans.parent = parent.transform;
				trans.localPosition = Vector3.zero;
				trans.localRotation = Quaternion.identity;
				trans.localScale = Vector3.one;
				child.layer = parent.layer;
				// Copies the parent's layer and matches the child's active state to the parent's
				// own activeSelf.
				NGUITools.SetActive(child,parent.activeSelf);
			}
		}
	}
	/// <summary>
	/// 获取特效，在根节点下
	/// </summary>
	/// <returns>The U ieffect.</returns>
	/// <param name="name">Name.</param>
	public static GameObject FindUIEffect(string name){
		// Looks for an existing effect under the Main object first; if none is found, it
		// instantiates the prefab from Resources "UIEffect/".
		Transform trans = _main.transform.Find(name);
		GameObject go ;
		if(trans==null){
			go = (UnityEngine.Object.Instantiate(Resources.Load("UIEffect/"+name)) as GameObject);
			if(go!=null){
				// Renaming to the requested name drops the "(Clone)" suffix that Unity adds when
				// instantiating.
				go.name = name;
				go.transform.localPosition = Vector3.zero;
				go.transform.localScale = Vector3.one;
			}
		}else {
			go = trans.gameObject;
		}
		return go;
	}
	/// <summary>
	/// 查找界面，指定当前父节点——camera下
	/// </summary>
	/// <returns>The U igame object.</returns>
	/// <param name="name">Name.</param>
	public static GameObject FindUIGameObject(string name,PanelType type=PanelType.Center){
		if(type==PanelType.Max){
			return null;
		}
		Transform trans = panelContainer[(int)type].transform.Find(name);
		GameObject go;
		if(trans==null){
			// A missing prefab returns null, and the caller must handle that.
			UnityEngine.Object obj = Resources.Load("UI/"+name);
			if(obj==null)
				return null;
			go = (UnityEngine.Object.Instantiate(obj) as GameObject);
			// The prefab's local position is saved before reparenting and restored afterwards,
			// because setting parent keeps the world position.
			Vector3 pos = go.transform.localPosition;
			if(go!=null){
				go.transform.parent = panelContainer[(int)type].transform;
				// Giving the instance the requested name lets the next call find it under the same
				// anchor instead of loading it again.
				go.name = name;
				go.transform.localPosition = pos;
				go.transform.localScale = Vector3.one;
			}
		}else {
			go = trans.gameObject;
		}
		return go;
	}
}
