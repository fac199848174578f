/*
 * In-battle pause menu. Go freezes play by hiding the skill camera, stopping the boss countdown in
 * BOSS mode and setting timeScale to 0. Close undoes those steps and restores the player's saved
 * speed. Exit leaves the battle for the UI scene.
 */
using UnityEngine;
using PureMVC.Patterns;


public class SystemTap : MonoBehaviour
{
	public UIPanel ScreenFade;

	public GameManager GameManager;

	//开关
	public GameObject Window;

	public UiSkillManager UiSkillManager;

	void Start()
	{
		GameManager = GameObject.Find("_GameManager").GetComponent<GameManager>();
	}

	/// <summary>
	/// 开始
	/// </summary>
	public void Go()
	{
		// In SHOWGAME mode the menu never opens.
		if (GameManager.GAMEMODE == GameManager.GameMODE.SHOWGAME)
			return;

		Window.SetActive(true);
		GameManager.PauseTime();
		GameManager.Close_SkillCamera();

		if (GameManager.GAMEMODE == GameManager.GameMODE.BOSS)
		{
			GameManager.PlotManagerBoss.StopCd();
		}

		Time.timeScale = 0;
	}


	/// <summary>
	/// 关闭
	/// </summary>
	public void Close()
	{
		GameManager.RecoverTime();
		// DataSource.TimeValue is the default speed; only a stored value of exactly 0.5 under this
		// user's "SpeedControl" key replaces it.
		Time.timeScale = DataSource.TimeValue;
		if (PlayerPrefs.HasKey(UIDataManager.Instance.user.name + "SpeedControl"))
		{
			// 0.5 = 1.75 ,  0 = 1
			float speedValue = PlayerPrefs.GetFloat(UIDataManager.Instance.user.name + "SpeedControl");
			if (speedValue == 0.5f)
			{
				Time.timeScale = 1.75f;
			}
		}
		GameManager.Open_SkillCamera();
		Window.SetActive(false);
		if (GameManager.GAMEMODE == GameManager.GameMODE.BOSS)
		{
			GameManager.PlotManagerBoss.CD_Continue();
		}
		// The fade panel is optional, and its alpha is reset only when one is assigned.
		if (ScreenFade)
		{
			ScreenFade.alpha = 0;
		}
	}

	public void Exit()
	{
		GameManager.GameOver = true;
		GameManager.RecoverTime();
		GameManager.CloseUi();

		SceneControl.Instance.LoadUILevel();

		Facade.Instance.SendNotification("UPDATE_ROLE_INFO");
		// timeScale is set back to 1 so the UI scene doesn't load with the time scale the battle
		// left.
		Time.timeScale = 1;
	}
}
