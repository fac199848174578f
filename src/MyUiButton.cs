/*
 * Reads the role's tutorial step on Start and shows the guide object only at step 3; GetResMs
 * gathers hero ids for the battle, and disabling the object clears HasCommit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MyUiButton : MonoBehaviour {

	public enum ButtonType
	{
		Commit,
		Details,
		ChangeMode
	}

	public GameObject guide;
	public CardItem CurrentCard;
	public int CurrentMode;
	public GameObject CurrentOb;
	public bool HasCommit;   //用来控制，资源没回来之前，不会再点击对战了
	private UiEmbattle _uiEmbattle;


	public UILabel MyLabel;

	public int step;
	
	public ButtonType MyButtonType;


	private void Start ()
	{
		step = UIDataManager.Instance.role.RoleInfo.TutorialStep;

		_uiEmbattle = NGUITools.FindInParents<UiEmbattle>(transform.parent);

		switch (step)
		{
			case 3:
				guide.SetActive(true);
				break;
		}
	}

	/// <summary>
	/// Enemy ids come first, wave by wave, then the team's card ids. Duplicates are kept.
	/// </summary>
	private List<string> GetResMs()
	{
		List<string> needResMs = new List<string>();

		var tempZhen = DataSource.CurrentEnemyZhen;
		foreach (var waveC in tempZhen.Waves)
		{
			needResMs.AddRange(waveC.Heros.Select(heroInfo => heroInfo.Value._id));
		}
		foreach (var battleC in DataSource.CurrentPlyaerTeam)
		{
			var battleid =battleC.hero.CardId;
			needResMs.Add(battleid);
		}
		return needResMs;
	}

	void OnDisable()
	{
		HasCommit = false;
	}
}
