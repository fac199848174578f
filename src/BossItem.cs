/*
 * Draws one row in the strong-enemy list and handles its two buttons. UpdateItemVO stores the
 * config, and every Update call redraws the icon, labels, HP bar, escape countdown and fight
 * button tint. Detail sends OPEN_BossDetail with the config. Fight sets the global config and boss
 * mode, then opens embattle only if the current role has attacked fewer than 3 times. The
 * countdown is BirthTime plus two hours, minus a server-corrected current time.
 */
using System;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;


/// <summary>
/// boss
/// </summary>
public class BossItem :BaseItem
{
	/// <summary>
	/// Set by UpdateItemVO through an as-cast; it is null when the VO has another type, and Update
	/// then draws nothing.
	/// </summary>
	public StrongEnimyCreateConfig vo;

	UISprite iconSprite;
	UILabel bossLabel;	//等级名字
	UILabel finderLabel;	//发现者名字
	UILabel timeLabel;//治安时间
	UISlider hpBar;
	GameObject detailBtn, fightBtn,fightBtnSprite;

	/// <summary>
	/// 倒计时条持续时间
	/// </summary>
	double lastTime;

	/// <summary>
	/// 时间间隔
	/// </summary>
	TimeSpan tspan = new TimeSpan(02, 0, 0);
	
	/// <summary>
	/// Updated by Update only when the current role appears in Teamer; otherwise it keeps its
	/// previous value.
	/// </summary>
	public int attackNum=0;//攻击次数

	public BossItem(GameObject go, object itemVO) : base(go, itemVO)
	{
	}
	
	protected override void InitStatic()
	{
		base.InitStatic();
		
		iconSprite = mTrans.Find("Icon").GetComponent<UISprite>();
		bossLabel = mTrans.Find("Label/Boss").GetComponent<UILabel>();
		finderLabel = mTrans.Find("Label/Finder").GetComponent<UILabel>();
		timeLabel = mTrans.Find("Label/Time").GetComponent<UILabel>();
		hpBar = mTrans.Find("HpBar").GetComponent<UISlider>();
		detailBtn = mTrans.Find("Btns/Detail").gameObject;
		fightBtn = mTrans.Find("Btns/Fight").gameObject;
		fightBtnSprite = mTrans.Find("Btns/Fight/Sprite").gameObject;
	}
	
	protected override void AddEvent()
	{
		base.AddEvent();

		// Both buttons share one handler that dispatches on the GameObject name, so the hierarchy
		// names "Detail" and "Fight" must match the switch cases.
		MouseClickEvent.Get(detailBtn, 1f).onClick = OnBtnClicked;
		MouseClickEvent.Get(fightBtn, 1f).onClick = OnBtnClicked;
	}
	
	void OnBtnClicked(GameObject source)
	{
		switch (source.name)
		{
		case "Detail":
			Facade.Instance.SendNotification("OPEN_BossDetail", vo);//打开详情
			break;
		case "Fight":

			Global.enimyCreateConfig = vo;
			GameManager.GAMEMODE = GameManager.GameMODE.BOSS;
			SceneControl.Instance.battleType = SceneControl.BattleType.Boss;

			// A local count, 0 when Teamer is null or the role has no entry; the attackNum field
			// is not used here.
			int attackCount = 0;


			if (vo.Teamer != null) 
			{
				var tmp = vo.Teamer.Find (a => a.RoleId == UIDataManager.Instance.role._id);
				if (tmp != null) 
				{
					attackCount = tmp.AttackNum;
				}
				
			}
			
			if (attackCount < 3) 
			{
				Facade.Instance.SendNotification("OPEN_EMBATTLE");
			}
			else
			{
				UITool.ShowFloatMsg("一个强敌最大只能攻击3次", 2);
			}

			break;
		}
	}
	
	protected override void UpdateItemVO(object itemVO)
	{
		vo = itemVO as StrongEnimyCreateConfig;
		
		base.UpdateItemVO(itemVO);
	}
	
	public override void Update()
	{
		if (vo != null)
		{
			
			
			
			UITool.SetCardIcon(iconSprite, null, vo.Name, vo.Quality);
			
			bossLabel.text = "Lv." + vo.Level + vo.Name;
			finderLabel.text = vo.FinderName;
			if(vo.FinderName == UIDataManager.Instance.role.Nick)
			{
				finderLabel.color = Color.yellow;
			}
			hpBar.value = (float)vo.CurrHealth/(float)vo.CardsBattle.Life;

			 GetLastTime ();//每帧刷新时间

			if (vo.Teamer != null) 
			{
				var tmp = vo.Teamer.Find (a => a.RoleId == UIDataManager.Instance.role._id);
				// When the role has not attacked yet, the button turns white and the rest of the
				// refresh is skipped.
				if (tmp == null) 
				{
					LeanTween.color(fightBtn,Color.white,1f);
					return;
				}
				attackNum = tmp.AttackNum;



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
	}

	/// <summary>
	/// 获取逃跑时间
	/// </summary>
	/// <returns></returns>
	public  double GetLastTime()
	{
		// Shifts the local UTC clock by the recorded server offset: now + serverTicks -
		// localTicks. For example, local 100 and server 160 move the clock forward by 60 ticks.
		DateTime Nowtime = new DateTime((DateTime.UtcNow).Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
		// BirthTime is treated as a tick count.
		DateTime dltime = new DateTime (vo.BirthTime + tspan.Ticks);			
		TimeSpan span = dltime - Nowtime;
		lastTime = span.TotalSeconds;
		// Uses the Hours component rather than TotalHours, so 1h30m5s shows "01:30:05". After the
		// deadline the components are negative, and -5 seconds formats as "-05".
		timeLabel.text = string.Format("逃跑时间: {0:00}:{1:00}:{2:00}", span.Hours, span.Minutes, span.Seconds);
		return lastTime;
	}
}
