/*
 * Moves this object along X through battle phases with LeanTween. MoveToFight2 tweens to MiddlePos
 * and MoveToFight3 tweens to EndPos. When either tween completes, it closes the cutscene tip on
 * GameManager and runs GameManager's FreeSkillUse coroutine. MoveBack picks a return duration by
 * phase and, after a 2.8 second delay, tweens X linearly back to 0. Start plays the main music,
 * finds the GameManager by object name, hides the screen mask and fills PosList. The mask is then
 * toggled through MaskScreenOn and MaskScreenOff.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * 进入场景开始动画
 * 进入战斗动画
 * 战斗结束出战斗动画
 */
public class MainCameraManager : MonoBehaviour
{
    public Transform UI;
    public GameObject ScreenMaskPanel;//屏蔽层
    public UISprite FadeIn;
    public GameObject EffectPool;

    public GameObject HalfRight;
    public GameObject HalfLeft;
    public GameObject FullScreen;
    public GameManager GameManager;



    public float PunchRo;//撞击指示器转动度数


    public int MiddlePos;
    public int EndPos;
    public float DurationToFight2;
    public float DurationToFight3;
    /// <summary>
    /// Written by MoveBack and read by Go after the delay.
    /// </summary>
    private float _durationBack;//战斗后移动到指定时间

    public List<Vector3> PosList;

    void Start()
    {
        AudioController.PlayMusic("Main_sound_02", AudioTool.soundVolume);
        // Overwrites any Inspector assignment. An object named "_GameManager" with that component
        // must exist, or this line throws.
        GameManager = GameObject.Find("_GameManager").GetComponent<GameManager>();
        ScreenMaskPanel.SetActive(false);

   

        // Ten fixed entries; index 0 is the origin.
        PosList = new List<Vector3>() {new Vector3(0,0,0),new Vector3(3.56f,5f,56.4f),new Vector3(3.6f, 1f, 53.2f), new Vector3(4.5f, -2.1f, 50f),
                                                            new Vector3(12.6f, 5f, 56.4f),new Vector3(14.6f, 1f, 53.2f), new Vector3(16.8f, -2.1f, 50f),new Vector3(19f, 5f, 56.4f),
                                                            new Vector3(20.8f, 1f, 53.2f), new Vector3(23f, -2.1f, 50f)};
    }

    /// <summary>
    /// 战场移动中点
    /// </summary>
    public void MoveToFight2()
    {

        LeanTween.moveX(gameObject, MiddlePos, DurationToFight2).setOnComplete(FinishMoveToFight2);

    }

    /// <summary>
    /// 战场移动终点
    /// </summary>
    public void MoveToFight3()
    {
        LeanTween.moveX(gameObject, EndPos, DurationToFight3).setOnComplete(FinishMoveToFight3);
    }

    /// <summary>
    /// 战斗结束后返回指定时间阵地
    /// </summary>
    /// <param name="time"></param>
    public void MoveBack(int time)
    {
        // Only 2 and 3 set a duration; for example, time 3 gives a 7 second move. Any other value
        // keeps the last duration set, which is 0 before any call with 2 or 3.
        switch (time)
        {
            case 2:
                _durationBack = 4f;
                break;
            case 3:
                _durationBack = 7f;
                break;
        }
        // Go is invoked by name, so renaming that method silently stops the delayed move.
        Invoke("Go",2.8f);
    }

    void Go()
    {
        LeanTween.moveX(gameObject, 0, _durationBack).setEase(LeanTweenType.linear);
    }
    /// <summary>
    /// 完成移动指定战斗阶段
    /// </summary>
    void FinishMoveToFight2()
    {
        GameManager.Close_CutscenesTip();
        SkillCanUse();

        Collect();
    }

    void FinishMoveToFight3()
    {
        GameManager.Close_CutscenesTip();
        SkillCanUse();

        Collect();
    }



    void SkillCanUse()
    {
        // The coroutine belongs to GameManager but runs on this component, so it stops if this
        // object is disabled.
        StartCoroutine(GameManager.FreeSkillUse());
    }

    void Collect()
    {
    }
    /// <summary>
    /// 屏蔽层开
    /// </summary>
    public void MaskScreenOn()
    {
        ScreenMaskPanel.SetActive(true);
    }
    /// <summary>
    /// 屏蔽层关
    /// </summary>
    public void MaskScreenOff()
    {
         ScreenMaskPanel.SetActive(false);
    }
}
