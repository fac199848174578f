/*
 * Drives a tutorial overlay and switches GameManager's GameShowState as the player clicks through.
 * GoTeach hides both guides and sets Continue, but only on its first call. The first mask click
 * closes XiaoQiao and sets Continue, and later clicks close JiangZiYa and set TeachFinish. Both
 * mask paths hide the mask and call RecoverTime. Nothing in this class sets DontReConverTime back
 * to false.
 */
using UnityEngine;

public class TeachSkillUse : MonoBehaviour {

    public GameManager GameManager;
    public GameObject JiangZiYa;
    public GameObject XiaoQiao;

    public bool FinishStep1 = false;

	//大遮罩层
	public GameObject Mask;
    
	//不重置时间
	public bool DontReConverTime = false;
    public GameObject TeachSpeed;
    public GameObject TeachAuto;

    void Awake()
    {
        // Replaces any value assigned in the Inspector. If no object named "_GameManager" exists,
        // Find returns null and GetComponent throws.
        GameManager = GameObject.Find("_GameManager").GetComponent<GameManager>();
        transform.localPosition = Vector3.zero;
    }

    void OnEnable()
    {
        // Only this method checks the two guide objects for null; the other methods use them
        // directly.
        if (JiangZiYa) 
		{
			JiangZiYa.SetActive(false);
		}

        if (XiaoQiao) 
		{
			XiaoQiao.SetActive(false);
		}
    }

	//点击大遮罩
    public void OnClick_Mask()
    {
        if (DontReConverTime == false)
        {
            DontReConverTime = true;
            Finish_GoXiaoQiao();
        }
        else if (DontReConverTime)
        {
            Finish_GoJiangZiYa();
        }
    }

	//关闭将子牙
    void Finish_GoJiangZiYa()
    {
        Mask.SetActive(false);

        JiangZiYa.SetActive(false);
        GameManager.RecoverTime();
		GameManager.GameShowState = GameManager.GameShowstate.TeachFinish;
    }

	//关闭小乔
    void Finish_GoXiaoQiao()
    {
        Mask.SetActive(false);
        XiaoQiao.SetActive(false);

        GameManager.RecoverTime();
		GameManager.GameShowState = GameManager.GameShowstate.Continue;
    }


	//开始教学
    public void GoTeach()
    {
        JiangZiYa.SetActive(false);
        XiaoQiao.SetActive(false);

        //第一次进入教学吧
        if (FinishStep1 == false)
        {
            FinishStep1 = true;
            GameManager.GameShowState = GameManager.GameShowstate.Continue;            
        }
    }

	//跳到小桥教学
    public void Go_XiaoQiao()
    {
        XiaoQiao.SetActive(true);
    }

	//跳到将子牙教学
    public void Go_JiangZiYa()
    {
        JiangZiYa.SetActive(true);
    }


	//清理加速减速转自动教学
	public void ClearTeach()
	{
	    TeachSpeed.SetActive(false);
        TeachAuto.SetActive(false);
	}

	//加速教学
	public void GoTeachSpeed()
	{
		TeachSpeed.SetActive(true);
	}


	//自动播放教学
    public void GoTeachAuto()
	{
	     TeachAuto.SetActive(true);
	}
}
