/*
 * Detail panel for the hero card selected in UiEmbattle. It shows the hero's stats, skeleton
 * model, sub-hero icon and leader flag. From here the user can replace or remove the hero through
 * the bag selector, make the hero team leader, or open the attack-mode pop-up. A replacement is
 * accepted only when the team's leadership stays within UiEmbattle.LeadShipTotal. Every exit goes
 * through Close, which reopens UiEmbattle's hero list.
 */
using UnityEngine;
using System.Collections;

public class SetConfigManager : MonoBehaviour
{
	public UiEmbattle UiEmbattle;
	public UILabel Name;
	public UILabel Atk;
	public UILabel Hp;
	public UILabel Character;
	public UILabel LeadValue;
	public UILabel AidTip;
	public UILabel Lv;
	public UISprite FuJiangIcon;
	public HintManager HintManager;
	public GameObject TriggerChangeHero;
	public GameObject TriggerSetFuJiang;
	public GameObject TriggerSetLeader;

	//攻击模式
	public GameObject TriggerSetAttackMode;

	public SelectModeManager SelectModeManager;


	public SkeletonAnimation ModelskeAnimation;
	public Vector3 StoreCurrentCardPos;
	public int StoreCurrentCardRender;
	public GameObject CurrentModel;
	public GameObject LeaderFlag;
	/// <summary>
	/// Created on first use and reused, so its callback is bound only once.
	/// </summary>
	CardGridItem _heroGridReplace;
	CardGridItem _heroGridFuJiang;

	void Awake()
	{
	}

	/// <summary>
	/// The model view is hidden before the other window opens so it doesn't show through.
	/// </summary>
	void OnClick_ChangeHero(GameObject ob)
	{
		ModelskeAnimation.gameObject.SetActive(false);
		OpenWindow_ReplaceHero();
	}

	void OnClick_SetAttackMode(GameObject ob)
	{
		ModelskeAnimation.gameObject.SetActive(false);
		OpenWindow_SelectAttackMode();
	}

	void OnClick_SetLeader(GameObject ob)
	{
		SetLeader();
	}

	void OpenWindow_SelectAttackMode()
	{
		SelectModeManager.Open();
	}

	void SetLeader()
	{
		// Clears the leader state on every card in Row1 and Row2 before the current card is made
		// leader.
		var cards = GetCurrentCards();

		//将所有卡片领导状态取消
		foreach (var card in cards)
		{
			card.Leader_Cancel();
		}

		CardItem currentCardItem = UiEmbattle.CurrentCard.GetComponent<CardItem>();
		UiEmbattle.SetLeader(currentCardItem);
		Close();
	}

	System.Collections.Generic.IEnumerable<CardItem> GetCurrentCards()
	{
		System.Collections.Generic.List<CardItem> list = new System.Collections.Generic.List<CardItem>();

		for (int i = 0; i < this.UiEmbattle.Row1.List.Count; i++)
		{
			CardItem cardItem = this.UiEmbattle.Row1.List[i].GetComponent<CardItem>();
			list.Add(cardItem);
		}

		for (int i = 0; i < this.UiEmbattle.Row2.List.Count; i++)
		{
			CardItem cardItem = this.UiEmbattle.Row2.List[i].GetComponent<CardItem>();
			list.Add(cardItem);
		}

		return list;
	}

	void OpenWindow_ReplaceHero()
	{
		if (_heroGridReplace == null)
		{
			_heroGridReplace = new CardGridItem(this.gameObject);
			_heroGridReplace.onVOChange = new BaseItem.OnClick(this.OnSelect_ReplaceHero);
		}

		// Passes the card ids of every placed hero and sub-hero to the selector.
		UITool.OpenBagSelect(null, GetExitHero_CardId(), _heroGridReplace, BagSelectMediator.Type.SelectMajor);
	}

	/// <summary>
	/// A null source is ignored, and a null itemVO means remove the current hero. A CardGridItem
	/// goes through the leadership check. If that check fails, the panel closes with a hint and
	/// nothing is replaced.
	/// </summary>
	void OnSelect_ReplaceHero(BaseItem source)
	{
		if (source == null)
			return;

		if (source.itemVO != null)
		{
			CardGridItem sourceCGI = source as CardGridItem;
			if (sourceCGI != null)
			{
				BattleConfig target = new BattleConfig();
				target.hero = sourceCGI.vo;

				// Read before ReplaceHero, because RestInfo then calls GetHeroMs on the same card,
				// and LeaderShipSet_Change needs the config it held before.
				BattleConfig source1 = UiEmbattle.CurrentCard.GetComponent<CardItem>().MyHerosMs;

				if (TryReplaceHero(target))
				{
					ReplaceHero(target);
					UiEmbattle.LeaderShipSet_Change(source1, target);
				}
				else
				{
					Close();
					UiEmbattle.Hint_OverLeadership();
					return;
				}
			}
			Close();
		}
		else
		{
			Hero_Remove();
			Close();
			UiEmbattle.SetSeatsEffect();
		}
	}

	/// <summary>
	/// Leadership is subtracted while the config is still on the card. The card is then removed
	/// from both rows and the store team, and CurrentCard is cleared. Only after that is the object
	/// returned to the "CardItem" pool.
	/// </summary>
	void Hero_Remove()
	{
		ClearIconInfo();
		GameObject currentHero = UiEmbattle.CurrentCard;

		BattleConfig config = currentHero.GetComponent<CardItem>().MyHerosMs;

		//先减去领导力
		UiEmbattle.LeaderShipSet_Sub(config);

		UiEmbattle.Row1.Remove(currentHero);
		UiEmbattle.Row2.Remove(currentHero);
		UiEmbattle.RemoveHero_InStoreTeam(config);
		UiEmbattle.CurrentCard = null;
		Breed.Instance().Get("CardItem").Unspawn(currentHero);
	}

	void ClearIconInfo()
	{
	}

	/// <summary>
	/// The main hero's id is always added; a sub-hero's only when it exists with a non-empty
	/// CardId. Two cards, one with a sub-hero, give three ids.
	/// </summary>
	System.Collections.Generic.List<string> GetExitHero_CardId()
	{
		System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();

		System.Collections.Generic.List<GameObject> c1 = this.UiEmbattle.Row1.List;
		System.Collections.Generic.List<GameObject> c2 = this.UiEmbattle.Row2.List;

		for (int i = 0; i < c1.Count; i++)
		{
			CardItem card = c1[i].GetComponent<CardItem>();
			BattleConfig config = card.MyHerosMs;
			result.Add(config.hero.CardId);

			if (config.subHero != null && !string.IsNullOrEmpty(config.subHero.CardId))
			{
				result.Add(config.subHero.CardId);
			}
		}

		for (int i = 0; i < c2.Count; i++)
		{
			CardItem card = c2[i].GetComponent<CardItem>();
			BattleConfig config = card.MyHerosMs;
			result.Add(config.hero.CardId);

			if (config.subHero != null && !string.IsNullOrEmpty(config.subHero.CardId))
			{
				result.Add(config.subHero.CardId);
			}
		}

		return result;
	}
	void CheckLeader(BattleConfig config)
	{
		if (config.hero.Type == 1)
		{
			LeaderFlag.SetActive(true);
		}
		else
		{
			LeaderFlag.SetActive(false);
		}
	}

	/// <summary>
	/// Same walk as GetExitHero_CardId, collecting _id instead.
	/// </summary>
	System.Collections.Generic.List<string> GetExitHero_id()
	{
		System.Collections.Generic.List<string> result = new System.Collections.Generic.List<string>();

		System.Collections.Generic.List<GameObject> c1 = this.UiEmbattle.Row1.List;
		System.Collections.Generic.List<GameObject> c2 = this.UiEmbattle.Row2.List;

		for (int i = 0; i < c1.Count; i++)
		{
			CardItem card = c1[i].GetComponent<CardItem>();
			BattleConfig config = card.MyHerosMs;
			result.Add(config.hero._id);

			if (config.subHero != null && !string.IsNullOrEmpty(config.subHero._id))
			{
				result.Add(config.subHero._id);
			}
		}

		for (int i = 0; i < c2.Count; i++)
		{
			CardItem card = c2[i].GetComponent<CardItem>();
			BattleConfig config = card.MyHerosMs;
			result.Add(config.hero._id);

			if (config.subHero != null && !string.IsNullOrEmpty(config.subHero._id))
			{
				result.Add(config.subHero._id);
			}
		}

		return result;
	}

	/// <summary>
	/// Any value other than 1 or 2 gives the same label as 0.
	/// </summary>
	string GetCharecter(int i)
	{
		switch (i)
		{
			case 0:
				return "战士";

			case 1:
				return "射手";

			case 2:
				return "法师";

			default:
				return "战士";
		}
	}

	void SetButtonActivate(bool b)
	{
		TriggerChangeHero.gameObject.SetActive(b);
		TriggerSetAttackMode.gameObject.SetActive(b);
		TriggerSetFuJiang.gameObject.SetActive(b);
		TriggerSetLeader.gameObject.SetActive(b);
	}

	/// <summary>
	/// New total = current - outgoing + incoming. With current 40, outgoing 10 and incoming 15 the
	/// total is 45: allowed if LeadShipTotal is 45, rejected if it is 44. Leadership goes through
	/// ToString and Convert.ToInt32, which throws FormatException on non-integer text.
	/// </summary>
	bool TryReplaceHero(BattleConfig config)
	{
		BattleConfig source = UiEmbattle.CurrentCard.GetComponent<CardItem>().MyHerosMs;

		int sourceValue = System.Convert.ToInt32(source.hero.LvData.Leadership.ToString());

		int targetValue = System.Convert.ToInt32(config.hero.LvData.Leadership.ToString());

		int currentLeadShip = UiEmbattle.LeadShipCurrent;
		int totalLeadShip = UiEmbattle.LeadShipTotal;

		int newShip = currentLeadShip - sourceValue + targetValue; //总体领导力

		if (newShip > totalLeadShip)
		{
			return false;
		}

		return true;
	}

	/// <summary>
	/// RestInfo must come first so the card already holds the new config when the sub-hero icon is
	/// drawn.
	/// </summary>
	void ReplaceHero(BattleConfig config)
	{
		RestInfo(config);
		HeroSetFuJiangIcon(config);
		FinishClose_SelectHero();
	}

	/// <summary>
	/// Shows the chosen hero's icon and stores that hero as subHero on the current card's config,
	/// if a card is selected.
	/// </summary>
	void GetFuJiang(BattleConfig config)
	{
		UITool.SetCardIcon(FuJiangIcon, null, config.hero.Name, config.hero.LvData.Quality);
		//英雄身上保存一份副将
		if (UiEmbattle.CurrentCard)
		{
			BattleConfig source = UiEmbattle.CurrentCard.GetComponent<CardItem>().MyHerosMs;
			source.subHero = config.hero;
		}
		FinishClose_SelectFuJiang ();
	}

	void ReplaceHeroModel(BattleConfig config)
	{
		ResManager.Instance.GetRes(Config.GetHeroPath(config.hero.CardId), LoadRes);
	}

	void LoadRes(ResLoader data)
	{
	}

	/// <summary>
	/// The store team is updated with the old config first. Seat, Type and leader flag are saved
	/// before GetHeroMs and written back afterwards, so the new hero keeps the old slot, type and
	/// leader status.
	/// </summary>
	void RestInfo(BattleConfig config)
	{
		CardItem cardItem = UiEmbattle.CurrentCard.GetComponent<CardItem>();

		ReplaceInStoreTeam(cardItem.MyHerosMs, config);

		//替换当前信息
		int currSeat = cardItem.MyHeroSeat;
		int currType = cardItem.MyHerosMs.hero.Type;
		bool bIsLeader = cardItem.Isleader;
		cardItem.GetHeroMs(config);
		cardItem.MyHeroSeat = currSeat;
		cardItem.MyHerosMs.hero.Type = currType;
		cardItem.Isleader = bIsLeader;
		cardItem.MyHerosMs.seat = currSeat;
	}

	//替换更新数据
	void ReplaceInStoreTeam(BattleConfig source, BattleConfig target)
	{
		UiEmbattle.ReplaceHero_InStoreTeam(source, target);
	}

	void SetModle(SkeletonDataAsset skeletonDataAsset)
	{
	}

	/// <summary>
	/// Uses the skeleton on CardItem.MyModle and falls back to HeroManager.MyModel when that asset
	/// is missing. Then it clears and resets the preview and loops "Idle" on track 0.
	/// </summary>
	void ShowSpecialModel(GameObject target)
	{
		target.layer = 11;
		SkeletonDataAsset sk = target.GetComponent<CardItem>().MyModle.GetComponent<SkeletonAnimation>().skeletonDataAsset;
		if (!sk)
			sk = target.GetComponent<HeroManager>().MyModel.GetComponent<SkeletonAnimation>().skeletonDataAsset;
		ModelskeAnimation.skeletonDataAsset = sk;
		ModelskeAnimation.skeletonDataAsset.Clear();
		ModelskeAnimation.Reset();
		ModelskeAnimation.state.SetAnimation(0, "Idle", true);
		target.layer = 11;
	}

	/// <summary>
	/// Atk is Attack + Level × AttackTime: Attack 50, Level 3 and AttackTime 10 show 80. Type -1
	/// shows AidTip.
	/// </summary>
	void SetLabel(BattleConfig config)
	{
		Lv.text = config.hero.Level.ToString();
		LeadValue.text = config.hero.LvData.Leadership.ToString();
		Atk.text =
			(config.hero.CardsBattle.Attack + config.hero.Level * config.hero.CardsBattle.AttackTime).ToString();
		Hp.text = (config.hero.CardsBattle.Life + config.hero.Level * config.hero.CardsBattle.Life).ToString();
		Name.text = config.hero.Name;
		string character = GetCharecter(config.hero.Character);
		Character.text = character;
		if (config.hero.Type == -1)
		{
			AidTip.gameObject.SetActive(true);
		}
		else
		{
			AidTip.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// With no sub-hero the sprite name is emptied, so no stale icon remains.
	/// </summary>
	void HeroSetFuJiangIcon(BattleConfig config)
	{
		if (config.subHero != null && !string.IsNullOrEmpty(config.subHero.CardId))
		{
			UITool.SetCardIcon(FuJiangIcon, null, config.subHero.Name, config.subHero.LvData.Quality);
		}
		else
		{
			FuJiangIcon.spriteName = string.Empty;
		}
	}

	/// <summary>
	/// The hero list is reopened before this panel hides.
	/// </summary>
	public void Close()
	{
		UiEmbattle.Heros_Open();
		this.gameObject.SetActive(false);
	}

	public void SetData_SelectCard(BattleConfig config)
	{
		SetButtonActivate(true);
		ModelskeAnimation.gameObject.SetActive(true);
		HeroSetFuJiangIcon(config);
		GameObject cardItem = UiEmbattle.CurrentCard;
		ShowSpecialModel(cardItem);
		CheckLeader(config);
		SetLabel(config);
	}

	/// <summary>
	/// All four triggers are hidden, then the attack-mode trigger alone is shown again. The
	/// sub-hero icon and leader flag are not refreshed.
	/// </summary>
	public void ShowAidHero(BattleConfig config)
	{
		SetLabel(config);
		ModelskeAnimation.gameObject.SetActive(true);
		GameObject cardItem = UiEmbattle.CurrentCard;
		ShowSpecialModel(cardItem);
		SetButtonActivate(false);
		TriggerSetAttackMode.gameObject.SetActive(true);
	}

	public void SetData_DefaultCard(BattleConfig config)
	{
		HeroSetFuJiangIcon(config);
	}

	public void FinishClose_SelectAttackMode()
	{
		Close();
	}

	//点击替换英雄确定按钮
	public void FinishClose_SelectHero()
	{
	}

	//选择副将确定按钮
	public void FinishClose_SelectFuJiang()
	{
	}
}
