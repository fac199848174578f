/*
 * Shows the detail panel for one strong-enemy config. SetVO fills the icon, the level and name
 * label, the HP text and bar, and the remaining-attack count. It also refills a ClipView player
 * list, where each TeamerRole becomes a BossPlayerItem, and the drop reward item. The fight button
 * stores the config globally, switches the game and battle mode to boss, and opens the embattle
 * view only while the current role's AttackNum in vo.Teamer is below 3. HeroResLoaded swaps the
 * Spine skeleton of the model once a hero resource has loaded, and uses the model's name to skip a
 * card that is already shown.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
public class BossDetailView : BaseView
{
	public VoidDelegate onClickCloseBtn;
	
	/// <summary>
	/// Vertical list of the team members who attacked this boss; ClipView calls CreateItem to build
	/// each row.
	/// </summary>
	public ClipView clipView;

	/// <summary>
	/// 抢夺VO
	/// </summary>
	public StrongEnimyCreateConfig vo;
	
	UISprite iconSprite;
	UILabel bossLabel;
	UILabel hpLabel;
	UISlider hpBar;
	GameObject fightBtn, fightBtnSprite;
	UILabel physicalLab;//可攻击的次数

	/// <summary>
	/// 英雄
	/// </summary>
	private GameObject model;

	/// <summary>
	/// 使用该动画SkeletonDataAsse
	/// </summary>
	public SkeletonAnimation modelAnim;
	
	/// <summary>
	/// 显示的奖励道具
	/// </summary>
	private DropRewardItem rewardItem;
	/// <summary>
	/// Holds only the most recently created row, because CreateItem overwrites it for every row.
	/// </summary>
	public BossPlayerItem item;

	/// <summary>
	/// 攻击次数
	/// </summary>
	public int attackNum = 0;

	public BossDetailView(GameObject go) : base(go)
	{
	}
	
	protected override void InitStatic()
	{
		// Each lookup is relative to mTrans; a missing child path makes Find return null, and the
		// following .gameObject or GetComponent call throws.
		model = mTrans.Find("BossInfo/Model").gameObject;
		modelAnim = model.GetComponent<SkeletonAnimation>();
		
		iconSprite = mTrans.Find("BossInfo/Icon").GetComponent<UISprite>();
		bossLabel = mTrans.Find("BossInfo/Label/Boss").GetComponent<UILabel>();
		hpLabel = mTrans.Find("BossInfo/Label/HP").GetComponent<UILabel>();
		hpBar = mTrans.Find("BossInfo/HpBar").GetComponent<UISlider>();
		fightBtn = mTrans.Find("BossInfo/Btn_Fight").gameObject;
		fightBtnSprite = mTrans.Find("BossInfo/Btn_Fight/Sprite").gameObject;
		physicalLab = mTrans.Find("BossInfo/Label_Physical").GetComponent<UILabel>();


		clipView = new ClipView (mTrans.Find("PlayerList").gameObject);
		clipView.createItem = CreateItem;
		clipView.Padding = new Vector2 (5, 5);
		// One item per line with 5x5 padding produces a single-column list.
		clipView.MaxPerLine = 1;

		// Created with no VO; SetDropReward supplies the reward string later.
		rewardItem = new DropRewardItem(mTrans.Find("BossInfo/Reward/Item").gameObject,null);
	}


	private BaseItem CreateItem(GameObject itemGO, object itemVO)
	{
		item = new BossPlayerItem(itemGO, itemVO);
		return item;
	}
	
	protected override void AddEvent()
	{

		MouseClickEvent.Get(fightBtn, 1f).onClick = OnClickFightBtn;
	}
	

	void OnClickFightBtn(GameObject source)
	{
		// These globals are written before the attack limit is checked, so a refused click still
		// leaves them set to this boss.
		Global.enimyCreateConfig = vo;
		GameManager.GAMEMODE = GameManager.GameMODE.BOSS;
		SceneControl.Instance.battleType = SceneControl.BattleType.Boss;

		// Recomputed at click time from the current Teamer list: an AttackNum of 2 passes (2 < 3)
		// and opens embattle, while 3 shows the limit message.
		attackNum = 0;
		if (vo.Teamer != null) 
		{
			var tmp = vo.Teamer.Find (a => a.RoleId == UIDataManager.Instance.role._id);
			attackNum = tmp != null ? tmp.AttackNum : 0;
		}

		if (attackNum < 3) 
		{
			Facade.Instance.SendNotification("OPEN_EMBATTLE");
		}
		else
		{
			UITool.ShowFloatMsg("一个强敌最大只能攻击3次", 2);
		}
		
	}

	public void SetVO(StrongEnimyCreateConfig bossConfig)
	{
		vo = bossConfig;
		// The global is assigned before the null check, so passing null clears it and then returns
		// without touching the labels.
		Global.enimyCreateConfig = vo;

		if (vo == null)
			return;
		// Computed before the labels because pbCount below depends on it.
		attackNum = 0;
		if (vo.Teamer != null) 
		{
		     var tmp =	vo.Teamer.Find (a => a.RoleId == UIDataManager.Instance.role._id);
			attackNum = tmp != null ? tmp.AttackNum :0;
        }
		UITool.SetCardIcon(iconSprite, null, vo.Name, vo.Quality);
		
		bossLabel.text = "Lv." + vo.Level + vo.Name;
		// The int casts truncate: CurrHealth 1234.7 and Life 5000 display as "1234/5000", while
		// the bar uses float division and gets about 0.247.
		hpLabel.text = "剩余血量："+(int)vo.CurrHealth+"/"+(int)vo.CardsBattle.Life;
		hpBar.value = (float)vo.CurrHealth/(float)vo.CardsBattle.Life;

		// Remaining attacks out of 3; for example, attackNum 1 shows "2/3".
		int pbCount = 3 - attackNum;
		physicalLab.text = "可攻击的次数:" + pbCount + "/3";
		// Rebuilds the rows from bossConfig.Teamer, which is the same list as vo.Teamer here.
		clipView.ResetAllItem<TeamerRole> (bossConfig.Teamer);
		SetDropReward ();

		// Gray at exactly 3 attacks, white otherwise; when Teamer is null no tween runs and the
		// button keeps its previous tint.
		if (vo.Teamer != null) 
		{
			var tmp =	vo.Teamer.Find (a => a.RoleId == UIDataManager.Instance.role._id);
			attackNum = tmp != null ? tmp.AttackNum : 0;
			if (attackNum == 3)
			{
				LeanTween.color(fightBtn,Color.gray,0.1f);
			}
			else
			{
				LeanTween.color(fightBtn,Color.white,1f);
			}
		}
	}
	/// <summary>
	/// Joins each drop's DropStForShow with a trailing ";". For example, drops "A" and "B" give
	/// "A;B;". An empty Drop list leaves the string null, and a null Drop list throws on Count.
	/// </summary>
	void SetDropReward()
	{
		string stRewardStr =null;
		List<DropForEnemyConfig> listdrop= vo.Drop;
		for (int i = 0, count = listdrop.Count; i < count; i++) 
		{
			DropForEnemyConfig drop = listdrop[i];
			stRewardStr += drop.DropStForShow +";";
		}
		rewardItem.ResetItemVO(stRewardStr);
	}

	/// <summary>
	/// Acts only when loading succeeded and the model is not already named for vo.CardID, so a
	/// repeat load of the same card is ignored.
	/// </summary>
	private void HeroResLoaded(ResLoader data)
	{
		if (data.loadError == false && model.name != "Hero_" + vo.CardID)
		{
			GameObject loadedModel;
			// A WWW load supplies the asset bundle's main asset; any other resource type supplies
			// the loaded GameObject directly.
			if (data.resType == ResLoader.RESTYPE.WWW)
			{
				loadedModel = data.www.assetBundle.mainAsset as GameObject;
			}
			else
			{
				loadedModel = data.gameObj;
			}


			// Fills HeroManager.MySkeletonAnimation from the child "Model" when it is not yet set,
			// so the skeleton data can be read from it.
			if(loadedModel.GetComponent<HeroManager>().MySkeletonAnimation == null)
			{
				loadedModel.GetComponent<HeroManager>().MySkeletonAnimation = loadedModel.transform.FindChild("Model").GetComponent<SkeletonAnimation>();
			}

			SkeletonDataAsset skeletonDataAsset = loadedModel.GetComponent<HeroManager>().MySkeletonAnimation.skeletonDataAsset;
			
			// Assigns the new skeleton data, clears its cached data and calls Reset so the
			// animation rebuilds from the new asset; the mix durations are set afterwards on the
			// resulting state.
			modelAnim.skeletonDataAsset = skeletonDataAsset;
			modelAnim.skeletonDataAsset.Clear();
			modelAnim.Reset();
			modelAnim.state.Data.SetMix("Attack", "Idle", 0.5f);
			modelAnim.state.Data.SetMix("Walk", "Idle", 0.5f);
			modelAnim.state.Data.SetMix("Skill", "Idle", 0.35f);
			modelAnim.state.Data.SetMix("Attack", "Walk", 0.2f);
			modelAnim.state.SetAnimation(0, "Idle", true);
			// This name is what the guard at the top compares against on the next load.
			model.name = "Hero_" + vo.CardID;
			model.SetActive(true);
			// Hides the card icon once the animated model is visible.
			iconSprite.alpha = 0f;
		}
	}
}
