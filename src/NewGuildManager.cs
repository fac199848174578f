/*
 * Runs the beginner guide as a singleton mediator: it picks step configs from role progress, draws
 * a pointer prefab over a target object, and records progress on the server and in PlayerPrefs.
 * InitData must run first to register, snapshot level and stage, and read the local save. Init
 * then resumes an unfinished guide or checks triggers. addGuildConfig makes a step current and
 * notifies a view, which calls addGuild. When the step is done, removeGuild saves it and chains
 * onward through checkNextStep. Clear resets everything for the next login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;
using System.Linq;
using PureMVC.Patterns;
using System;

/// <summary>
/// 新手引导管理类  
/// Gameobject  使用引导
/// UI      弹出引导
/// 功能    开启新功能 类似开启英雄 主线奖励等
///   这个类使用步骤  初始化为NewGuildManager.Instance  第二调用NewGuildManager.Instance.AddGuild  类似这样 可以查看具体函数里的备注
///便用完毕使用
/// NewGuildManager.Instance.RemoveGuild  类似这样   到此为止  这个类的使用就算完成了
/// 功能性的使用加 isGuilding 判断  引导的时候隐藏 引导完成在现实 已有例子类似 isGuilding 判断
/// </summary>
public class NewGuildManager : Mediator {

	public const string MEDIATOR_NAME = "NewGuildManager";
	private const string OverID = "109";
	private const string OverAction = "10901";
	public const int ARROW_ROTATION_RIGHT = 1;
	public const int ARROW_ROTATION_UP = 2;

	/// <summary>
	/// This is the only instance, since the constructor is private. The constructor loads the guide
	/// prefab once from Resources.
	/// </summary>
	public static readonly NewGuildManager Instance = new NewGuildManager ();

	public GameObject GuidPrefat;
	/// <summary>
	/// Maps each target object to the guide object drawn over it. addGuild refuses a second guide
	/// for a target already here.
	/// </summary>
	public Dictionary<GameObject,GameObject> newGuildDic = new Dictionary<GameObject, GameObject> ();
	/// <summary>
	/// Maps each target to the config that was current when its guide was added, so
	/// autoSaveToseverAndPass can find the object of the current step.
	/// </summary>
	public Dictionary<GameObject,NewbiGuideConfig> guildConfigAndObjDic =new Dictionary<GameObject, NewbiGuideConfig>();
	
	/// <summary>
	/// 引导中不能显示tips  在 TipsUtil 中判断该值
	/// </summary>
	public static bool isGuilding=false;
	public bool CanGuild=true;

	/// <summary>
	/// Last level and stage seen. checkAddNewGuild compares against them so that a trigger fires
	/// only when the value changes.
	/// </summary>
	private int curLevel;
	private int curStage;	
	private NewbiGuideConfig curCofig;
	/// <summary>
	/// Action of the step in progress, stored in PlayerPrefs so an unfinished guide can resume
	/// after a restart. It is emptied once a step is saved to the server.
	/// </summary>
	private string loacalSavaAction;
	private string loacalSavaActionTag;
	/// <summary>
	/// Seconds counted since an auto-saving step began. The save fires on the 15th tick.
	/// </summary>
	private int daojiNum;


	/// <summary>
	/// Seconds counted before the skip button is shown again.
	/// </summary>
	private int daojiPassGuildNum;
	
	/// <summary>
	/// Set by InitData when neither the server nor the local save holds progress. checkAddNewGuild
	/// then starts the ActionType 4 guide once and clears this flag.
	/// </summary>
	public bool firstAfterWar=false;


	private NewGuildManager () {
		GuidPrefat = Resources.Load ("UI/NewGuide") as GameObject;
	}

	public void InitData ()
	{
		if(UIDataManager.Instance.role==null)    //刚开游戏 第一次创建这个类时  dic里没数据  这里handlerNotificaiton 返回 不再执行
			return;
		Facade.Instance.RegisterMediator (this);
		curLevel = UIDataManager.Instance.role.RoleInfo.Level;
		curStage = UIDataManager.Instance.role.RoleInfo.LastStage;
		
		// The key joins the role id with a fixed suffix, so each role on the device keeps its own
		// saved step.
		loacalSavaActionTag=UIDataManager.Instance.role._id+"loacalSavaGuildAction";
		loacalSavaAction =PlayerPrefs.GetString (loacalSavaActionTag,string.Empty); 
		
		if (!gameStart)  //这句用来中途 注销游戏 游戏从重新开始时用
			return;

		if (UIDataManager.Instance.role.RoleInfo.SaveNewBiGuide==null||UIDataManager.Instance.role.RoleInfo.SaveNewBiGuide.Count==0) {
			if (loacalSavaAction==string.Empty) {
				firstAfterWar=true;
				
			}
		}
	 
	}

	/// <summary>
	/// Ordered guide actions split from a config's FixId, such as "10601,10602,10603". FixIndex
	/// marks the one in progress, and checkNextStep walks it forward.
	/// </summary>
	private string[] fixids=new string[0] {};
	private int FixIndex=0;
	/// <summary>
	/// Set by Init. Until then checkAddNewGuild does nothing.
	/// </summary>
	private bool hasInit=false;
	/// <summary>
	/// Undoes guide state for logout. It destroys the shown guide object, stops the auto-save
	/// timer, lowers the mask, and sets gameStart and CanGuild back to true so the next login can
	/// resume.
	/// </summary>
	public void Clear()    
	{
		if (curGuildGameobjct!=null)
		{
			UnityEngine.Object.Destroy (curGuildGameobjct);
		}
		TimerMgr.Instance.RemoveCallBack (autoSaveToseverAndPass, TimerMgr.RepeatType.OneSecond);
		fixids=new string[0] {};
		curCofig = null;
		daojiNum = 0;
		daojiPassGuildNum = 0;
		firstAfterWar = false;
		FixIndex = 0;
		isGuilding = false;
		setMask (false);
		gameStart = true;
		CanGuild = true;
		newGuildDic.Clear ();
		guildConfigAndObjDic.Clear ();
		hasInit=false;
	}
	
	
	/// <summary>
	/// Stays true until Init completes a full pass. While it is false, InitData skips the
	/// first-battle check and Init returns at once.
	/// </summary>
	private bool gameStart=true;
	public void Init()  // 销毁和保存配置应该在 logout时  在发新手了  跳过时都  如没意外 auto里登录跳过 不处理 在账户信息PROXY销毁时 销毁这个类
	{ 

		hasInit=true;
		if (!gameStart) 
			return;
		if (UIDataManager.Instance.role==null)
			return;
		Dictionary<string,string> data =UIDataManager.Instance.role.RoleInfo.SaveNewBiGuide;
		// OverGuild saves GuideNum "109", and checkAddNewGuild makes the same test, so this key
		// ends all guiding.
		if (data!=null&&data.ContainsKey("109"))
			return;


		if (loacalSavaAction!=string.Empty&&gameStart) {  //假如上次没引导完退出游戏   从本地获取
			// Resumes from the locally saved step, but restarts at the first action of its FixId
			// group rather than at the saved step itself. A saved step with an empty FixId resumes
			// nothing.
			NewbiGuideConfig config =DataReader.NewbiGuideConfigs.Find(delegate(NewbiGuideConfig a) { return a.GuideAction==loacalSavaAction; });
			if (!string.IsNullOrEmpty(config.FixId)) {
					fixids=config.FixId.Split(',');
					config=DataReader.NewbiGuideConfigs.Find(delegate(NewbiGuideConfig a) { return a.GuideAction==fixids[0]; });
					addGuildConfig(config);
			}		
		}else if(data!=null){
				// The body returns on its first pass, so it runs once and works only from the
				// largest key.
				foreach (var key in data.Keys) {
					string maxKey=FindeMaxKey(data);
					NewbiGuideConfig config=UIDataManager.Instance.GetNewGuildConfig(maxKey,data[maxKey]);
					if (config==null)
						return;
					// An action below FinishId means the group was left unfinished. The guide then
					// jumps to NextGuide and starts at the first action of that config's FixId
					// group.
					if(int.Parse(config.GuideAction)<int.Parse(config.FinishId))
					{
						config=DataReader.NewbiGuideConfigs.Find(delegate(NewbiGuideConfig a) { return a.GuideAction==config.NextGuide; });
						if (config==null){
							Log.Cly("配置错误 找不到config",string.Empty);
							return;
						}
						fixids=config.FixId.Split(',');
						config=DataReader.NewbiGuideConfigs.Find(delegate(NewbiGuideConfig a) { return a.GuideAction==fixids[0]; });
						addGuildConfig(config);
					}
					return;
				}
			
		}else{
			// With no progress anywhere, this acts as entering the game, so both the stage and
			// level triggers are checked.
			checkAddNewGuild(true);
		}      

		// Reached by the local-resume path, the no-data path and an empty server dictionary. A
		// server dictionary with any key returns inside the loop and leaves gameStart true.
		gameStart = false;
	}
	
	/// <summary>
	/// Returns the key with the largest integer value; for example, keys "101" and "106" give
	/// "106". An empty dictionary gives "0", and a non-numeric key makes int.Parse throw.
	/// </summary>
	string FindeMaxKey(Dictionary<string,string> dic)
	{
		string mx="0";
		foreach (var key in dic.Keys) {
			if (int.Parse(key)>int.Parse(mx))
			{
				mx=key;
			}
		}
		return mx;
	}

	public override IList<string> ListNotificationInterests ()
	{
		return new List<string> {
			"UPDATE_ROLE_INFO",
		};
	}
	
	public override void HandleNotification (PureMVC.Interfaces.INotification notification)
	{
		switch (notification.Name)
		{
		case "UPDATE_ROLE_INFO":
			// Every role update rechecks the stage, level and first-battle triggers.
			checkAddNewGuild();	
			Log.Cly("角色数据更新",string.Empty);
			break;

		}
	}
	/// <summary>
	/// EnterGame forces both triggers to be checked even when stage and level match the snapshot.
	/// </summary>
	public void checkAddNewGuild(bool EnterGame = false)  
	{
		
		Dictionary<string,string> data =UIDataManager.Instance.role.RoleInfo.SaveNewBiGuide;
		if (data!=null&&data.ContainsKey("109")) //跳过新手后 永不引导
			return;
		if (!hasInit)
			return;
		if (!CanGuild)
		{
			return;
		}


		int stage=UIDataManager.Instance.role.RoleInfo.LastStage;  //通过关
		int chapter=UIDataManager.Instance.role.RoleInfo.LastChapter;
		if(curStage!=stage||EnterGame){
			curStage=stage;		
			// Stage triggers are ActionType 0, with ActionParam built as chapter, "0", stage.
			// Chapter 2 stage 5 gives "205"; chapter 1 stage 12 gives "1012".
			NewbiGuideConfig config =DataReader.NewbiGuideConfigs.Find(delegate(NewbiGuideConfig a) { return a.ActionType==0&&a.ActionParam==chapter+"0"+stage; });
			if (config!=null)  //新手奖励没配置 已经结束了
				addGuildConfig(config);
		}

		int level=UIDataManager.Instance.role.RoleInfo.Level;  //升级
		
		if(curLevel!=level||EnterGame)
		{
			curLevel=level;	
			
			// Level triggers are ActionType 2, with the level written as text.
			NewbiGuideConfig config =DataReader.NewbiGuideConfigs.Find(delegate(NewbiGuideConfig a) { return a.ActionType==2&&a.ActionParam==level.ToString(); });
			
			if (config!=null) //新手奖励没配置 已经结束了
				addGuildConfig(config);
		}
		if (firstAfterWar) {  //打完第一场战斗
			
			firstAfterWar=false;
			// Takes the first ActionType 4 config. firstAfterWar is cleared beforehand, so this
			// fires once.
			NewbiGuideConfig config =DataReader.NewbiGuideConfigs.FirstOrDefault(delegate(NewbiGuideConfig a) { return a.ActionType==4; });
			addGuildConfig(config);
			
		}

	}
	/// <summary>
	/// 每个引导小类型 ID
	/// </summary>
	public NewGuildConfig.GuideNum GuideNum{
		get{
			// Parses the current config's GuideNum text into the category enum.
			return (NewGuildConfig.GuideNum)(int.Parse(curCofig.GuideNum));
		}
	}
	public NewGuildConfig.GuideAction GuideAction{
		get{
			if (curCofig==null)
			{
				return NewGuildConfig.GuideAction.NUll;
			}
			return (NewGuildConfig.GuideAction)(int.Parse(curCofig.GuideAction));
		}
	}
	public NewbiGuideConfig CurGuildConfig
	{
		get{
			return curCofig;
		}
	}
	
	
	 GameObject curGuildGameobjct;
	GameObject CurGuildGameObjct  //当前的guildObjec  当guderObj添加 删除某些节点
	{
		get{
			return curGuildGameobjct;
		}
	}
	public bool SetGuldVisibed
	{
		// Only a true value acts: it shows the current guide object and lowers the mask. A false
		// value, or no current object, is ignored.
		set{
			if (CurGuildGameObjct!=null&&value){
				CurGuildGameObjct.SetActive(true);
				setMask(false);
			}
		}
	}

	//添加一个新手引导 如果上一个还有
	void  addGuildConfig(NewbiGuideConfig config)
	{
		// Makes config the current step and announces it. Nothing happens while guiding is
		// disabled or when config repeats the current step's GuideNum and GuideAction.
		if (!CanGuild)
		{
			return;
		}
		if (curCofig!=null&&curCofig.GuideNum==config.GuideNum&&curCofig.GuideAction==config.GuideAction) {
			return;
		}
		curCofig = config;
		// Only actions not above FinishId are kept locally for resume. With FinishId 10605, action
		// 10603 is saved and 10606 is not.
		if (int.Parse(curCofig.GuideAction)<=int.Parse(curCofig.FinishId))
		{
			PlayerPrefs.SetString(loacalSavaActionTag,curCofig.GuideAction);
		}
		// Compulsory "1" sets DataSource.newguide; any other value clears it.
		DataSource.newguide =curCofig.Compulsory=="1"?true:false;
		isGuilding = true;
		

		// Removing before adding keeps a new step from running two copies of the timer or
		// inheriting the old count. Only Type "1" steps count down to an auto-save.
		TimerMgr.Instance.RemoveCallBack (autoSaveToseverAndPass, TimerMgr.RepeatType.OneSecond);

		if (config.Type=="1") {

			daojiNum = 0;
			TimerMgr.Instance.AddCallBack (autoSaveToseverAndPass, TimerMgr.RepeatType.OneSecond);

		}
		// The skip-button countdown restarts from zero for every step, and the button stays hidden
		// until the count reaches 15.
		TimerMgr.Instance.RemoveCallBack (checkPassGuildShow, TimerMgr.RepeatType.OneSecond);
		daojiPassGuildNum = 0;
		TimerMgr.Instance.AddCallBack (checkPassGuildShow, TimerMgr.RepeatType.OneSecond);
		GuildBtn.Instance.Show (false);
		// Dispatches by category. Most steps send a notification to the view that owns the target.
		// Strength_Step8, ZHAOMU_Step1, BATTLE_Step1, EVOlE_Step7 and EQUIMENT_STEP6 call
		// MainSceneManager.addNewGuild instead.
		switch (GuideNum)
		{
		case NewGuildConfig.GuideNum.Strength:
			if (GuideAction==NewGuildConfig.GuideAction.Strength_Step8) {
				MainSceneManager.Instance.addNewGuild();
			}else{
				Facade.Instance.SendNotification("ADD_STRENGTH_GUILD");
			}
			break;
		case NewGuildConfig.GuideNum.ZhoaMu:
			if (GuideAction==NewGuildConfig.GuideAction.ZHAOMU_Step1)
			{
				MainSceneManager.Instance.addNewGuild();
			}else{
				Facade.Instance.SendNotification("ADD_ZHAOMU_GUILD");
			}
			break;
		case NewGuildConfig.GuideNum.BATTILE:
			
			if (GuideAction==NewGuildConfig.GuideAction.BATTLE_Step1) {

				MainSceneManager.Instance.addNewGuild();
			}else{

				Facade.Instance.SendNotification("ADD_BATTILE_GUILD");
			}
			break;
		case NewGuildConfig.GuideNum.GUILDSKILL:
			
			Facade.Instance.SendNotification("ADD_GUILD_SKILl");   
			break; 
		case NewGuildConfig.GuideNum.EVOlE:
			
			if (GuideAction==NewGuildConfig.GuideAction.EVOlE_Step7) {
				MainSceneManager.Instance.addNewGuild();
			}else{
				Facade.Instance.SendNotification("ADD_EVOlE_GUILD");
			}
			break;
		case NewGuildConfig.GuideNum.MAINREWARD:
			
			Facade.Instance.SendNotification("ADD_MAINREWARD_GUILD");
			break;
		case NewGuildConfig.GuideNum.FIGHT:
			Facade.Instance.SendNotification("ADD_FIGHT_GUILD");
			break; 
		case NewGuildConfig.GuideNum.SAM:
			Facade.Instance.SendNotification("ADD_START_GUILD");
			break; 
		case NewGuildConfig.GuideNum.HARDDUP:
			Facade.Instance.SendNotification("ADD_HARDDUP_GUILD");
			break; 
		case NewGuildConfig.GuideNum.EQUIMENT:
			// ADD_EQUIMENT_GUILD goes out for every equipment step, before the branch below adds
			// the main-scene call or a second notification.
			Facade.Instance.SendNotification("ADD_EQUIMENT_GUILD");
			if (GuideAction==NewGuildConfig.GuideAction.EQUIMENT_STEP6) {
				MainSceneManager.Instance.addNewGuild();
			}else{
				Facade.Instance.SendNotification("ADD_BATTILE_GUILD");
			}
			break; 
		}
		
	}
	//15秒后保存到服务器 并且移除
	void autoSaveToseverAndPass()
	{
		// Runs each second while a Type "1" step is current. The timer is not removed here, and
		// ticks past 15 never match again, so the save fires once per step.
		daojiNum++;
		if (daojiNum==15) {
			// Saves FinishId as the reached action, so the whole group counts as done.
			Cmds1.SaveNewbiGuide(new SaveGuideNum{GuideAction=curCofig.FinishId,GuideNum=curCofig.GuideNum},delegate(Dictionary<string,string> data){
				UIDataManager.Instance.role.RoleInfo.SaveNewBiGuide=data;
				PlayerPrefs.SetString(loacalSavaActionTag,string.Empty);
				// Finds the guide object registered with the current config and removes it without
				// a second save. The break ends the loop right after the removal, so the
				// dictionary is not enumerated after it changes.
				foreach (var g in guildConfigAndObjDic.Keys) {
					if (guildConfigAndObjDic[g]==curCofig)
					{
						removeGuild(g,false);
						break;
					}
				}
			},null);
		}
	}
	
	//存储到服务器
	void SaveToserver()
	{ 

		// Called from removeGuild once the player finishes a step.
		if (curCofig!=null) {

			if (curCofig.IsAutoClose=="1") //前往强化后跳到主界面
			{
				UIManager.Instance.UnRegisterAllDisplay(true);
				Facade.Instance.SendNotification("OPEN_MAIN_MENU");
				UITool.ShowMask (false);

				
			}
			// IsSubmit "0" steps advance without a server call. Other steps save first and advance
			// only in the success callback, after the local save is cleared.
			if (curCofig.IsSubmit=="0"){

				checkNextStep();
			}else{
				Cmds1.SaveNewbiGuide(new SaveGuideNum{GuideAction=curCofig.GuideAction,GuideNum=curCofig.GuideNum},delegate(Dictionary<string,string> data){
					
					UIDataManager.Instance.role.RoleInfo.SaveNewBiGuide=data;
					Log.Cly("保存新手步骤完成",string.Empty);
					PlayerPrefs.SetString(loacalSavaActionTag,string.Empty);
					checkNextStep();
					
				},null);
			}

		}
	}
	/// <summary>
	/// needAddConfig   当一个guildobj 和 config 被add 后 再次add时会去除上一个一样的configObj  注意这一点  所以配置的时候有fixid的有问题
	/// </summary>
	bool checkNextStep(bool needAddConfig=true)
	{ 
		// Steps follow this order: the next FixId action in the group, then NextGuide, else the
		// guide ends. With three fixids and FixIndex 1, it moves to index 2. At index 2 the test 2
		// < 2 fails, so NextGuide is used.
		if (FixIndex<fixids.Length-1) {  //是否还有fiIxIndex key
			// When needAddConfig is false, the method only reports whether a step remains;
			// removeGuild uses that answer to set the mask.
			if (needAddConfig){
				FixIndex++;
				NewbiGuideConfig config=DataReader.NewbiGuideConfigs.Find(delegate(NewbiGuideConfig a) { return a.GuideAction==fixids[FixIndex]; });
				addGuildConfig(config);
			}
			return true;
		}else if(!string.IsNullOrEmpty(curCofig.NextGuide)){  //引导结束 还有仅限结束的条件
			if (needAddConfig){
				string actioAction=curCofig.NextGuide;

				NewbiGuideConfig  config=DataReader.NewbiGuideConfigs.Find(delegate(NewbiGuideConfig a) { return a.GuideAction==actioAction; });
				addGuildConfig(config);
			}
			return true;
		}else{ //全引导结束  注意只有设置这里shide isgung = false
			// This branch runs even when needAddConfig is false, so removeGuild's query on the
			// last step already clears the guiding flags.
			DataSource.newguide = false;
			isGuilding = false;			
			PlayerPrefs.SetString(loacalSavaActionTag,string.Empty);
			return false;
		}
		
	}



	/// <summary>
	/// 跳过新手硬保存
	/// </summary>
	public void PassGuild()
	{
		// Setting CanGuild false blocks addGuildConfig, addGuild and checkAddNewGuild, and every
		// shown guide object is destroyed.
		CanGuild = false;
		foreach (var item in newGuildDic.Values) 
			UnityEngine.Object.Destroy (item);
		DataSource.newguide = false;
		isGuilding = false;
		newGuildDic.Clear ();

	}

	public void OverGuild()
	{

		PassGuild ();
		// Saves action "10901" under GuideNum "109", the key Init and checkAddNewGuild test to
		// stop guiding. The local save also becomes "109".
		Cmds1.SaveNewbiGuide(new SaveGuideNum { GuideAction = "10901", GuideNum = "109" }, delegate(Dictionary<string, string> data)
		{

			UIDataManager.Instance.role.RoleInfo.SaveNewBiGuide = data;
			Log.Cly("完全跳过新手步骤完成", string.Empty);
			PlayerPrefs.SetString(loacalSavaActionTag,"109");
			
		},null);
		GuildBtn.Instance.Show (false);
	}

	//跳过时检察下是否显示guildBtn
	void checkPassGuildShow()
	{
		// After 15 ticks of a step, shows the skip button, then removes itself and resets its
		// count.
		daojiPassGuildNum++;
		if (daojiPassGuildNum==15) {
			TimerMgr.Instance.RemoveCallBack(checkPassGuildShow, TimerMgr.RepeatType.OneSecond);
			daojiPassGuildNum=0;
			GuildBtn.Instance.Show (true);
		}
	}

	/// <summary>
	/// parent 放置的对象   layerName把对象放到那个层情况下  默认放在parent所在层情况
	/// </summary>
	public void  addGuild(GameObject parent,Vector3 postion,int Dicrtion=1,float scale=1.5f,int ingoreDistance=0,string layername=""){

		// Draws the guide prefab over parent at local offset postion and at the given scale, with
		// a layout chosen by Dicrtion. A disabled guide, or a target that already has one, adds
		// nothing.
		if (!CanGuild)
		{
			return;
		}
		if (newGuildDic.ContainsKey(parent)){  //本来已存在直接返回
			return;
		}

		// The mask is lowered while a guide is shown. removeGuild raises it again when more steps
		// remain.
		setMask (false);
		GameObject obj = UnityEngine.Object.Instantiate (GuidPrefat) as GameObject;
		curGuildGameobjct=obj;
	
		
		
		obj.transform.localPosition=Vector3.zero;
		Transform objT = obj.transform;
		
		if (objT.parent != parent.transform)
		{
			objT.parent = parent.transform;
			objT.localPosition=Vector3.zero;
			objT.localPosition =objT.localPosition +postion;
			objT.localRotation = Quaternion.identity;
			// Z scale is 0, while x and y both use scale, which is 1.5 by default.
			objT.localScale = new Vector3(scale, scale, 0);
			
			if(layername!=string.Empty)
				objT.gameObject.layer = LayerMask.NameToLayer(layername);
			else
				objT.gameObject.layer=parent.layer;
			// Children always take parent's layer, even when layername sets the root's layer.
			for (int i = 0, childCount = objT.childCount; i < childCount; i++)
			{
				objT.GetChild(i).gameObject.layer = parent.layer;					
			}
			
			
			// The guide starts visible only if the target itself is active.
			NGUITools.SetActive (obj, parent.activeSelf);
			
			
			newGuildDic [parent] = obj;
			// Pairs the target with the current config so the auto-save can find and remove this
			// object later.
			guildConfigAndObjDic[parent]=curCofig;



			if (curCofig!=null){
				if (!string.IsNullOrEmpty(curCofig.Text))
					obj.transform.Find("Sprite/Label").GetComponent<UILabel>().text=curCofig.Text;
				else
					obj.transform.Find("Sprite/Label").GetComponent<UILabel>().text=string.Empty;
				// GuideType "1" shows the text bubble and the arrow. Compulsory "1" shows the
				// Ingore pieces.
				obj.transform.Find("Sprite").gameObject.SetActive(curCofig.GuideType=="1");

				obj.transform.Find("Arrow").gameObject.SetActive(curCofig.GuideType=="1");


				obj.transform.Find("Ingore").gameObject.SetActive(curCofig.Compulsory=="1");

			}
			
		}
		
	 
		
		// Case 1 and case 4 place the arrow, hand, ring and the four Ingore pieces. Case 3 places
		// them too and also moves the bubble. Case 2 keeps the prefab's own layout.
		switch (Dicrtion)
		{
		    
		case 1 :
			obj.transform.Find("Arrow").transform.localPosition = new Vector3(-93, 139, 0);
			obj.transform.Find("Arrow").transform.localScale = new Vector3(1f/2f,1f/2f,0);
			obj.transform.Find("Arrow").transform.localRotation = Quaternion.Euler(new Vector3(0,0,-90));
			
			obj.transform.Find("hand").transform.localRotation= Quaternion.Euler(new Vector3(0,0,0));
			obj.transform.Find("hand").transform.localPosition = new Vector3(-198+110.2f,140, 0);
			
			obj.transform.Find("lightningMiddleRings").transform.localPosition=new Vector3(-101.875f,195.864f,0);
			
			obj.transform.Find("Ingore/Ingore3").localPosition=new Vector3(-98/1f,560/1f,0);
			obj.transform.Find("Ingore/Ingore4").localPosition=new Vector3(-98/1f,-185.3f/1f,0);
			
			// ingoreDistance moves Ingore3 up, Ingore4 down, Ingore1 right and Ingore2 left. With
			// 20, Ingore3 goes from y 560 to 580 and Ingore4 from y -185.3 to -205.3.
			if (ingoreDistance>0)
			{
				Vector3 vv = obj.transform.Find("Ingore/Ingore3").localPosition;
				obj.transform.Find("Ingore/Ingore3").localPosition=vv+new Vector3(0,ingoreDistance,0);
				vv = obj.transform.Find("Ingore/Ingore1").localPosition;
				obj.transform.Find("Ingore/Ingore1").localPosition=vv+new Vector3(ingoreDistance,0,0);
				
				vv = obj.transform.Find("Ingore/Ingore2").localPosition;
				obj.transform.Find("Ingore/Ingore2").localPosition=vv+new Vector3(-ingoreDistance,0,0);
				
				vv = obj.transform.Find("Ingore/Ingore4").localPosition;
				obj.transform.Find("Ingore/Ingore4").localPosition=vv+new Vector3(0,-ingoreDistance,0);
			}
			break;
			
		case 2:
			break;
		case 3:
			
			obj.transform.Find("Arrow").transform.localPosition = new Vector3(-221, 88, 0);
			obj.transform.Find("Arrow").transform.localScale = new Vector3(1f/2f,1f/2f,0);
			obj.transform.Find("Arrow").transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
			
			
			obj.transform.Find("lightningMiddleRings").transform.localPosition=new Vector3(-269.9f,83.242220f,0);
			
			
			obj.transform.Find("hand").transform.localRotation= Quaternion.Euler(new Vector3(0,0,0));
			obj.transform.Find("hand").transform.localPosition = new Vector3(-230, 58, 0);
			
			
			obj.transform.Find("Sprite").transform.localPosition = new Vector3(-71.43637f,82.64957f,0);
			obj.transform.Find("Sprite/Icon").transform.localPosition = new Vector3(-30,-44,0);
			obj.transform.Find("Sprite/Icon").transform.localScale = new Vector3(-1,1,1);
			obj.transform.Find("Sprite/Label").transform.localPosition = new Vector3(25,-2,0);
			
			
			
			obj.transform.Find("Ingore/Ingore3").localPosition=new Vector3(-262,450.6f,0);			
			obj.transform.Find("Ingore/Ingore1").localPosition=new Vector3(191.62f,-46/1f,0);			
			obj.transform.Find("Ingore/Ingore2").localPosition=new Vector3(-860-149.3f/1f,-31/1f,0);			
			obj.transform.Find("Ingore/Ingore4").localPosition=new Vector3(-270,-293/1f,0);
			
			
			
			
			
			break;
		case 4 :
			obj.transform.Find("Arrow").transform.localPosition = new Vector3(36, 79, 0);
			obj.transform.Find("Arrow").transform.localScale = new Vector3(-1f/2f,1f/2f,0);
			obj.transform.Find("Arrow").transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
			
			
			obj.transform.Find("lightningMiddleRings").transform.localPosition=new Vector3(86.4f,83.242220f,0);
			
			
			obj.transform.Find("hand").transform.localRotation= Quaternion.Euler(new Vector3(0,0,0));
			obj.transform.Find("hand").transform.localPosition = new Vector3(42, 58, 0);
			
			obj.transform.Find("hand").transform.localScale= new Vector3(-1,1,1);
			
			obj.transform.Find("Ingore/Ingore1").localPosition=new Vector3(571/1f,-82/1f,0);
			
			obj.transform.Find("Ingore/Ingore2").localPosition=new Vector3(-691/1f,-46/1f,0);
			
			obj.transform.Find("Ingore/Ingore3").localPosition=new Vector3(76,448.81f/1f,0);

			obj.transform.Find("Ingore/Ingore4").localPosition=new Vector3(68/1f,-293.5f/1f,0);
			
			
			obj.transform.Find("Sprite").transform.localPosition = new Vector3(-119.3672f,83.57f,0);
			
			
			if (ingoreDistance>0)
			{
				Vector3 vv = obj.transform.Find("Ingore/Ingore3").localPosition;
				obj.transform.Find("Ingore/Ingore3").localPosition=vv+new Vector3(0,ingoreDistance,0);
				
				
				vv = obj.transform.Find("Ingore/Ingore1").localPosition;
				obj.transform.Find("Ingore/Ingore1").localPosition=vv+new Vector3(ingoreDistance,0,0);
				
				vv = obj.transform.Find("Ingore/Ingore2").localPosition;
				obj.transform.Find("Ingore/Ingore2").localPosition=vv+new Vector3(-ingoreDistance,0,0);
				
				vv = obj.transform.Find("Ingore/Ingore4").localPosition;
				obj.transform.Find("Ingore/Ingore4").localPosition=vv+new Vector3(0,-ingoreDistance,0);
			}
			
			break;		
		}
	}
	/// <summary>
	/// Called when a step is done, and it always stops the skip-button countdown. For a known
	/// target, it destroys the guide and raises the mask if checkNextStep(false) reports another
	/// step. It then saves, unless needSavaTosever is false, which the auto-save passes after its
	/// own save.
	/// </summary>
	public void removeGuild(GameObject parent,bool needSavaTosever = true){
		TimerMgr.Instance.RemoveCallBack(this.checkPassGuildShow, TimerMgr.RepeatType.OneSecond);
		if (newGuildDic.ContainsKey(parent)) {
			GameObject obj = newGuildDic [parent];

			newGuildDic.Remove (parent);
			guildConfigAndObjDic.Remove(parent);
			UnityEngine.Object.Destroy (obj);			
			obj=null;
			curGuildGameobjct=null;
			bool needHide=checkNextStep(false);
			setMask(needHide);
			if (needSavaTosever)
				SaveToserver();
		}
	}

	
	
	/// <summary>
	/// True sets the center Mask panel depth to 20 and disables dragging on every CardItem in
	/// CList. False re-enables dragging and sets the depth to 5.
	/// </summary>
	public void setMask(bool value){

		if (value) {   //true表示隐藏方式
			
			
			UITool.FindUIGameObject("Mask",UITool.PanelType.Center).GetComponent<UIPanel>().depth=20;
			
			foreach(var obj in CardItem.CList)
				obj.GetComponent<MyDragDrop>().enabled=false;
			
		} else {
			foreach(var obj in CardItem.CList)
				obj.GetComponent<MyDragDrop>().enabled=true;
			UITool.FindUIGameObject("Mask",UITool.PanelType.Center).GetComponent<UIPanel>().depth=5;
			
			
		}
	}
	
	
	/// <summary>
	///是否应该隐藏难度选择
	/// </summary>
	public bool needShowDup(){
		
		// Returns false only while a guide runs at a step other than the three listed here. With
		// no guide running, it returns true.
		if(isGuilding){
			if(GuideAction==NewGuildConfig.GuideAction.SamsungReward1||GuideAction==NewGuildConfig.GuideAction.HARDDUP_STEP1||GuideAction==NewGuildConfig.GuideAction.EVOlE_Step1)
				return true;
			
		}
		
		if(isGuilding)
			return false;
		return true;
	}

}
