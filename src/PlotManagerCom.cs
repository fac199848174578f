/*
 * Drives the battle HUD's auto-fight toggle, speed slider and coin counter. Awake wires the button
 * handlers. StartSetTimeScale reads the role's unlock limits through SetByLevel, then restores the
 * per-user speed and auto settings from PlayerPrefs; ExitSetTimeScale writes them back and sets
 * timeScale to 1. SetTimeScale reacts to slider moves and falls back to the highest unlocked
 * speed, while DataSource carries the speed and auto values these methods share.
 */
using UnityEngine;
using System.Collections;

public class PlotManagerCom : MonoBehaviour
{
	
	public static int GameSpeed = 1;//1为普通2为x2速度  3为X3速度

	public TimeCount Clock;
	public GameObject PauseButton;
	public GameObject SkillBackSprite;	
	public UIPanel FadeIn;
	public GameObject CoinsAndTreasure;
	public GameObject ScreenMask;
	public GameObject HintServerError;
	public GameManager GameManager;
	public UISprite AutoBtn;
	public UISlider SpeedControl;
	public UiSkillManager UiSkillManager;
	public UILabel CoinNum;
	public UILabel TreasureNum;
	public UICamera FightUiCamera;
	public Transform TreasurePos;
	public GameObject Coin;
	public GameObject Treasure;
	public GameObject SpeedControlButton;
    public GameObject SpeedControlNum;
    public GameObject AutoEfs;

	private bool _bAuto;
	private int _coinNum;
	private int _coinNum2;
	private int _fightCount;
	private int _treasureNum;
	[SerializeField]
	private bool _bSpeed2;


	[SerializeField]
	private bool _bSpeed3;
	private bool _bAutoOpen;
	public static bool BAuto;

	private void Awake()
	{
		UIEventListener.Get(AutoBtn.gameObject).onClick = go =>
		{
			_bAuto = !_bAuto;
			// The choice is applied only when auto fight is unlocked; otherwise the limit's
			// description shows for 2 seconds.
			if (_bAutoOpen)
			{
				if (_bAuto)
				{
					BAuto = true;
					UiSkillManager.AutoBtnClick();
					DataSource.BAutoFight = true;
                    AutoBtn.spriteName = "AutoFight";
                    AutoEfs.SetActive(true);
				}
				else
				{
					BAuto = false;
					DataSource.BAutoFight = false;
                    AutoBtn.spriteName = "AutoFighting";
                    AutoEfs.SetActive(false);
				}
			}
			else
			{
				string tips = UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.FightAuto).Discribe;
				UITool.ShowFloatMsg(tips, 2);
			}
		};
		SpeedControl.alpha = 0.5f;
		// While the speed button is held, the number display shows and the slider is fully opaque;
		// release returns it to half alpha.
		UIEventListener.Get(SpeedControlButton).onPress = (go, state) =>
		{
			SpeedControlNum.SetActive(state);
            SpeedControl.alpha = state ? 1 : 0.5f;
		};
	}

	public void ActiveExitButton()
	{
		if (GameManager.HasGetServerMs)
		{
			if (DataSource.HasAidHero)
			{
				PureMVC.Patterns.Facade.Instance.SendNotification("FRIEND_ADD_AID", UIDataManager.Instance.AidRole);
			}			
		}
		else
		{
			// Polls once a second until the server data arrives, then reruns this method.
			StartCoroutine(WaitGetServerMs());
		}
		
	}

	public void Exit(GameObject ob = null)
	{
		GameManager.ExitFightScenceFail();
		UnityEngine.Time.timeScale = 1;
	}

	public void FailConnect()
	{
		PureMVC.Patterns.Facade.Instance.SendNotification("OPEN_LOGIN");
	}

	private IEnumerator WaitGetServerMs()
	{
		while (true)
		{
			yield return new WaitForSeconds(1);
			if (!GameManager.HasGetServerMs) continue;
			ActiveExitButton();
			yield break;
		}
	}

	public void ExitSetTimeScale() {
		UnityEngine.Time.timeScale = 1;
		// Keys are the user's name plus a suffix, so each account keeps its own settings.
		string bvalue = UIDataManager.Instance.user.name + "SpeedControl";		
		PlayerPrefs.SetFloat(bvalue, DataSource.SpeedValue);
		PlayerPrefs.SetInt(UIDataManager.Instance.user.name + "BAutoFight", DataSource.BAutoFight ? 1 : 0);
    }

	public void StartSetTimeScale() {
		// Must run first: _bAutoOpen decides whether the saved auto setting is restored.
		SetByLevel();
		if (PlayerPrefs.HasKey(UIDataManager.Instance.user.name + "SpeedControl")) {
			DataSource.SpeedValue = PlayerPrefs.GetFloat(UIDataManager.Instance.user.name + "SpeedControl");
		}
		if (PlayerPrefs.HasKey(UIDataManager.Instance.user.name + "BAutoFight")) {
			if (_bAutoOpen)
			{
				DataSource.BAutoFight = PlayerPrefs.GetInt(UIDataManager.Instance.user.name + "BAutoFight") == 1 ? true : false;
			}
			else
			{
				DataSource.BAutoFight = false;
			}
		} 
        AutoBtn.spriteName = DataSource.BAutoFight ? "AutoFight" : "AutoFighting";
		_bAuto = DataSource.BAutoFight;
        AutoEfs.SetActive(DataSource.BAutoFight);
        // PVP and FIELD battles show the auto state and disable the button's collider so it cannot
        // be clicked.
        if (GameManager.GAMEMODE == GameManager.GameMODE.PVP || GameManager.GAMEMODE==GameManager.GameMODE.FIELD)
        {
            AutoBtn.spriteName = "AutoFight";
            AutoEfs.SetActive(true);
            AutoBtn.gameObject.GetComponent<BoxCollider>().enabled = false;
        }
		SpeedControl.value = DataSource.SpeedValue;
		// A restored 0.5 gives timeScale 1.6 here, while the same slider step in SetTimeScale
		// gives 1.75.
		UnityEngine.Time.timeScale = SetMyTimeScale(DataSource.SpeedValue);
		SpeedControl.value = DataSource.SpeedValue;
		UIPanel panel = NGUITools.FindInParents<UIPanel>(SpeedControl.gameObject);
		SpeedControl.gameObject.SetActive(false);
		SpeedControl.gameObject.SetActive(true);
		panel.Refresh();
	}

	public void SetByLevel() {
		// A limit counts as unlocked when its entry exists and is above 0; these flags are only
		// set true, never cleared.
		if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.FightAuto) && UIDataManager.Instance.role.LimitDic[LimitIdEum.FightAuto] > 0) {
			_bAutoOpen = true; 
		}
		if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.FightSpeedUp2) && UIDataManager.Instance.role.LimitDic[LimitIdEum.FightSpeedUp2] > 0) {
			_bSpeed2 = true;				 
		}
		if (UIDataManager.Instance.role.LimitDic.ContainsKey(LimitIdEum.FightSpeedUp3) && UIDataManager.Instance.role.LimitDic[LimitIdEum.FightSpeedUp3] > 0) {
			_bSpeed3 = true;
		}
        AutoBtn.gameObject.SetActive(true);
        SpeedControl.gameObject.SetActive(true);
	}

	public void SetCoinNum(int num) {
		_fightCount++;
		// With num 1000 the target is 200, then 500, then 1000; from the fourth call the previous
		// target is kept.
		switch (_fightCount) {
			case 1 :
				_coinNum = (int)(num * 0.2f);
				break;
			case 2 :
				_coinNum = (int)(num * 0.5f);
				break;
			case 3:
				_coinNum = num;
				break;
		}
		// Counts from the last finished target over 1.3 seconds; _coinNum2 updates only on
		// completion, so a call made mid-tween restarts from the older value.
		LeanTween.value(gameObject, x =>
		{
			int n = (int)x;
			CoinNum.text = n.ToString();
		}
			, _coinNum2, _coinNum, 1.3f).setOnComplete(() => 
        {
			_coinNum2 = _coinNum;
		});
		
	}

	public void SetTreasure(int num) {
		TreasureNum.text = num.ToString();
	}

	public void SetTimeScale() {
		// Only exact values 0, 0.5 and 1 match; any other value changes nothing and reapplies the
		// last TimeValue.
		if (SpeedControl.value == 0) {
			DataSource.TimeValue = 1.1f;
			DataSource.SpeedValue = 0;
		}
		if (SpeedControl.value == 0.5) {
			if (_bSpeed2)
			{
				DataSource.SpeedValue = 0.5f;
				DataSource.TimeValue = 1.75f;
			}
			else
			{
				string tips = UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.FightSpeedUp2).Discribe;
				UITool.ShowFloatMsg(tips, 2);
				SpeedControl.value = 0;
				DataSource.TimeValue = 1.1f;
				DataSource.SpeedValue = 0;
				
			}			
		}
		if (SpeedControl.value == 1) {
			if (_bSpeed3) {
				DataSource.TimeValue = 2.3f;
				DataSource.SpeedValue = 1f;
			} else  if (_bSpeed2){
				string tips = UIDataManager.Instance.GetRolLimitConfig(LimitIdEum.FightSpeedUp3).Discribe;
				UITool.ShowFloatMsg(tips, 2);
				SpeedControl.value = 0.5f;
				DataSource.SpeedValue = 0.5f;
				DataSource.TimeValue = 1.75f;
			}
			else
			{
				SpeedControl.value = 0;
				DataSource.TimeValue = 1.1f;
				DataSource.SpeedValue = 0;
			}
		}
		UnityEngine.Time.timeScale = DataSource.TimeValue;
	}

	private float SetMyTimeScale(float speedvalue) {
		// Any value other than 0.5 or 1 counts as normal speed, GameSpeed 1.
		if (speedvalue == 0.5) {
			GameSpeed = 2;
			return 1.6f;
		}
		if (speedvalue == 1) {
			GameSpeed = 3;
			return 2f;
		}
		GameSpeed = 1;
		return 1f;
	}
}
