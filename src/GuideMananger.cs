/*
 * Acts as a scene singleton, set in Awake, that loads the DialogBox and TeachSkill prefabs from
 * Resources, parents them under itself at scale 20 and forwards guide steps to them.
 * Creat_DialogBox starts the first intro stage at once. Go_DialogBox2 and the teaching calls need
 * the instance stored by the matching Creat method, or, for InTeachUseSkill, one assigned
 * beforehand.
 */
using UnityEngine;

public class GuideMananger : MonoBehaviour
{
    public GameObject InTeachUseSkill;
    public static GuideMananger Instance;

    private int _goCount;//第回合次数

    private GameObject _dialogbox;
    void Awake()
    {
        Instance = this;
    }

    public void Creat_DialogBox()
    {
        _dialogbox = (GameObject)Instantiate(Resources.Load("DialogBox"));
        _dialogbox.transform.parent = transform;
        _dialogbox.transform.localScale = new Vector3(20,20,1);
        _dialogbox.GetComponent<DialogBox>().Go();
    }
    public void Go_DialogBox2()
    {
        // Reuses the box made by Creat_DialogBox, so its Go2 stage runs on the same object as Go.
        _dialogbox.GetComponent<DialogBox>().Go2();
    }



    public void Creat_TeachSkillUse()
    {
        InTeachUseSkill = (GameObject)Instantiate(Resources.Load("TeachSkill")); 
        InTeachUseSkill.transform.parent = transform;
        InTeachUseSkill.transform.localScale = new Vector3(20,20,1);
    
    }


    public void Go_XiaoQiao()
    {
        InTeachUseSkill.GetComponent<TeachSkillUse>().Go_XiaoQiao();
    }

    public void Go_JiangZiYa()
    {
        InTeachUseSkill.GetComponent<TeachSkillUse>().Go_JiangZiYa();
    }
    public void GoTeachSpeed()
    {
        InTeachUseSkill.GetComponent<TeachSkillUse>().GoTeachSpeed();
    }

    public void GoTeachAuto()
    {
        InTeachUseSkill.GetComponent<TeachSkillUse>().GoTeachAuto();
    }

    public void ClearTeach()
    {
        InTeachUseSkill.GetComponent<TeachSkillUse>().ClearTeach();
    }

 
}
