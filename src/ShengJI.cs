/*
 * Runs a popup that compares two pairs of numbers, then starts feature guides once it is closed.
 * AnitionGo turns the object on and starts the Go coroutine. Go first resets the visuals with
 * ClearUpGrade and fills the four labels. It then shows the arrows, the two target labels and
 * finally the close button, in timed steps. Clicking the button hides the popup, which makes
 * OnDisable reset the visuals again. The click then passes every entry of the role's LimitDic to
 * SetNewGuide, which can open a scene guide, close the open displays and rotate the map.
 */
using UnityEngine;
using System.Collections;

public class ShengJI : MonoBehaviour
{
	public GameObject Button;
	
	public UILabel LabelClv;
	public UILabel LabelTlv;
	public UILabel LabelClead;
	public UILabel LabelTlead;
	
	public TweenScale TweenScale;
	
	public GameObject Arrow1;
	public GameObject Arrow2;
	
	// Use this for initialization
	void Awake ()
	{
        UIEventListener.Get(Button).onClick = BtnCloseClick;
        // Keeps x and y at 1 and sets z to 0.
        transform.localScale = new Vector3(1, 1, 0);
	}
	
	void OnEnable()
	{
		// Reports the role's current level to TalkingDataFunc each time the popup becomes active,
		// including when AnitionGo activates it.
		TalkingDataFunc.SetAccountLevel(UIDataManager.Instance.role.RoleInfo.Level);
	}
	
	public void BtnCloseClick(GameObject btn)
	{
		// Deactivating first triggers OnDisable, so the popup is already reset before any guide is
		// opened below.
		gameObject.SetActive(false);
		
		// Each key is handled in the dictionary's enumeration order, so several entries set to 1
		// each run their own guide steps in that order.
		foreach(LimitIdEum key in UIDataManager.Instance.role.LimitDic.Keys)
		{
			SetNewGuide(key,UIDataManager.Instance.role.LimitDic[key]);
		}
        
	}
	
	//新手引导设置
	public void SetNewGuide(LimitIdEum type,int isOpen)
	{
		// Without a MainSceneManager instance, such as outside the main scene, no guide is started
		// for any key.
		if(MainSceneManager.Instance != null)
		{
			// The Jjc, Floor, LimitStage, Talent and Sociaty cases act only when their LimitDic
			// value is exactly 1. Each then opens guide slots 0, 1, 2, 3 or 4 of newGuideList and
			// rotates the map by its own fixed angle.
			switch(type)
			{
				case LimitIdEum.Jjc:
				{
					if(UIDataManager.Instance.role.LimitDic[LimitIdEum.Jjc]==1)
					{
                        SceneControl.Instance.openLastView = false;
						// The level view is hidden only when the battle mediator reports itself
						// open.
						if(BattleMediator.Instance.isOpen)
						{
				          	BattleMediator.Instance.view.levelView.Show( false );
						}
						
						MainSceneManager.Instance.newGuideList[0].SetActive(true);
						UIManager.Instance.UnRegisterAllDisplay(false);
						MainSceneManager.Instance.RotateMap(-58);
					}
					
				}
				break;
				
				case LimitIdEum.Floor:
				{
					if(UIDataManager.Instance.role.LimitDic[LimitIdEum.Floor]==1)
					{
					 SceneControl.Instance.openLastView = false;
						 if(BattleMediator.Instance.isOpen)
						{
				          	BattleMediator.Instance.view.levelView.Show( false );
						}
						UIManager.Instance.UnRegisterAllDisplay(false);
						MainSceneManager.Instance.newGuideList[1].SetActive(true);
						MainSceneManager.Instance.RotateMap(-60);
						
					}
				}
				break;
				
				case LimitIdEum.LimitStage:
				{
					if(UIDataManager.Instance.role.LimitDic[LimitIdEum.LimitStage]==1)
					{
					 SceneControl.Instance.openLastView = false;
						 if(BattleMediator.Instance.isOpen)
						{
				          	BattleMediator.Instance.view.levelView.Show( false );
						}
						UIManager.Instance.UnRegisterAllDisplay(false);
						MainSceneManager.Instance.newGuideList[2].SetActive(true);
						MainSceneManager.Instance.RotateMap(-32);
					}
				}
				break;
				
				case LimitIdEum.StrongeEnemy:
				{
					// Unlike the other cases, this one passes the current value on whatever it is
					// and leaves the decision to MainUIMediator.
					MainUIMediator.Instance.ShowNewGuide(LimitIdEum.StrongeEnemy,UIDataManager.Instance.role.LimitDic[LimitIdEum.StrongeEnemy]);
				}
				break;
				
				case LimitIdEum.Helper:
				{
				
				}
				break;
				
				case LimitIdEum.DailyTask:
				{
				
				}
				break;
				
				case LimitIdEum.Friend:
				{
				
				}
				break;
				
				case LimitIdEum.GoToEnemy:
				{
				
				}
				break;
				
				case LimitIdEum.Talent:
				{
					if(UIDataManager.Instance.role.LimitDic[LimitIdEum.Talent]==1)
					{
                      SceneControl.Instance.openLastView = false;
					 if(BattleMediator.Instance.isOpen)
						{
				          	BattleMediator.Instance.view.levelView.Show( false );
						}
						
						MainSceneManager.Instance.newGuideList[3].SetActive(true);
						UIManager.Instance.UnRegisterAllDisplay(false);
						MainSceneManager.Instance.RotateMap(-62);
						
					}
				}
				break;
				
				case LimitIdEum.Sociaty:
				{
					if(UIDataManager.Instance.role.LimitDic[LimitIdEum.Sociaty]==1)
					{
                      SceneControl.Instance.openLastView = false;
					 if(BattleMediator.Instance.isOpen)
						{
				          	BattleMediator.Instance.view.levelView.Show( false );
						}
						
						MainSceneManager.Instance.newGuideList[4].SetActive(true);
						UIManager.Instance.UnRegisterAllDisplay(false);
						MainSceneManager.Instance.RotateMap(-3);
					}
				}
				break;
			}
		}
		
	}

	#region 升级动画
	
	/// <summary>
	/// The object must be active before StartCoroutine, because Unity will not start a coroutine on
	/// an inactive GameObject.
	/// </summary>
	public void AnitionGo(int currentLv = 0, int uplv = 0, int currentlead = 0, int uplead = 0)
	{
		gameObject.SetActive(true);
		StartCoroutine(Go(currentLv,uplv,currentlead,uplead));
	}
	
	
	/// <summary>
	/// Timeline after the call: arrows appear at 0.8 s, the target labels at 1.3 s and the close
	/// button at 1.8 s. Disabling the object partway through stops the coroutine.
	/// </summary>
	IEnumerator Go(int currentLv = 0, int uplv = 0, int currentlead = 0, int uplead = 0)
	{
		ClearUpGrade();
		SetUpGradeNum(currentLv,uplv,currentlead,uplead);
		yield return new WaitForSeconds(0.8f);
		Arrow1.SetActive(true);
		Arrow2.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		LabelTlead.gameObject.SetActive(true);
		LabelTlv.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.5f);		
		Button.SetActive(true);
	}
	
	//清理升级信息
	void ClearUpGrade()
	{
		Button.SetActive(false);
		Arrow1.SetActive(false);
		
		TweenAlpha TweenAlpha1 = Arrow1.GetComponent<TweenAlpha>();
		TweenAlpha1.ResetToBeginning();
		TweenAlpha1.enabled = true;
		Arrow2.SetActive(false);
		
		TweenAlpha TweenAlpha2 = Arrow2.GetComponent<TweenAlpha>();
		TweenAlpha2.ResetToBeginning();
		TweenAlpha2.enabled = true;
		
		TweenScale.ResetToBeginning();
		TweenScale.enabled = true;
		LabelTlv.gameObject.SetActive(false);
		LabelTlead.gameObject.SetActive(false);
	}
	//设置升级文本
	void SetUpGradeNum(int currentLv = 0, int uplv = 0, int currentlead = 0, int uplead = 0)
	{
		LabelClv.text = currentLv.ToString();
		LabelTlv.text = uplv.ToString();
		LabelClead.text = currentlead.ToString();
		LabelTlead.text = uplead.ToString();
		
	}
	
	
	/// <summary>
	/// Resetting here means the next activation starts with the button, arrows and target labels
	/// hidden.
	/// </summary>
	void OnDisable()
	{
		ClearUpGrade();
	}
	
}
#endregion
