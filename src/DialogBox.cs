/*
 * Plays a two-stage scripted intro with Spine animations and sounds. Go runs animations 0 then 1,
 * each started from the previous one's Complete handler, then builds the scripted dialog and
 * either runs it or starts the game. Go2 runs animations 2 then 3, then requests the first-card
 * list and sends it with SHOWSELECT. The pass button skips whichever stage the shared
 * ClickPassCount points to, and both stages expect the four animations in that list order.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;

public class DialogBox : MonoBehaviour
{
    static System.Action<List<FirstGetNewCardConfig>> bfx;
    public UIButton PassBtn;
    public List<GameObject> StarList;

    public List<SkeletonAnimation> SkeletonAnimations;

    /// <summary>
    /// Each value is passed as the third argument of AudioController.Play for the sound of the
    /// matching name.
    /// </summary>
    public float Zhaohuan;
    public float Kaimen;
    public float Shanbai;
    public float Daxiao;
    public float Turanluolei;
    public float Huanhu;

    /// <summary>
    /// Shared stage counter: the animation completion handlers and the pass button both add to it,
    /// and OnClickPassBtn only acts when its own increment lands on 1 or 2.
    /// </summary>
    public int ClickPassCount;
    void Awake()
    {
        ClickPassCount = 0;

        EventDelegate.Add(PassBtn.onClick, OnClickPassBtn); 

        transform.position = Vector3.zero;

        for (int i = 0; i < SkeletonAnimations.Count; i++)
        {
            SkeletonAnimations[i].gameObject.SetActive(false);
        }

        // Only the first animation is sped up, to double speed.
        SkeletonAnimations[0].timeScale = 2.0f;
    }

    public void Go()
    {
        AudioTool.PlayMusic("FirstFight.mp3");
        SkeletonAnimations[0].gameObject.SetActive(true);
        SkeletonAnimations[0].state.SetAnimation(0, "animation", false);
        AudioController.Play("召唤", AudioTool.soundVolume, Zhaohuan);

        // The second animation is started from inside this handler, so it only begins once the
        // first reports completion.
        SkeletonAnimations[0].state.Complete += (a, b, c) =>
        {
          
            SkeletonAnimations[0].gameObject.SetActive(false);

            AudioController.Play("开门", 1, Kaimen);
            AudioController.Play("闪白", 1, Shanbai);

            SkeletonAnimations[1].gameObject.SetActive(true);
            SkeletonAnimations[1].state.SetAnimation(0, "animation", false);

            SkeletonAnimations[1].state.Complete += (d, e, f) =>
            {
                SkeletonAnimations[1].gameObject.SetActive(false);
                PassBtn.gameObject.SetActive(false);
                gameObject.SetActive(true);
                ShowDialog();    
                // Music volume is multiplied each time this runs, so 1.0 becomes 0.8.
                AudioTool.musicVolume = AudioTool.musicVolume * 0.8f;

                // Ending the first stage here sets the count to 1, so a pass click during Go2
                // makes it 2 and takes the second skip branch.
                ClickPassCount++;
            };
        };

    }

    public void Go2()
    {
        GetComponent<UIPanel>().Refresh();
   
        PassBtn.gameObject.SetActive(true);

        AudioController.Play("大笑", AudioTool.soundVolume, Daxiao);
        AudioController.Play("突然落雷", AudioTool.soundVolume, Turanluolei);

        SkeletonAnimations[2].gameObject.SetActive(true);
        SkeletonAnimations[2].state.SetAnimation(0, "animation", false);

        SkeletonAnimations[2].state.Complete += (a, b, c) =>
        {
            SkeletonAnimations[2].gameObject.SetActive(false);

            AudioController.Play("欢呼", AudioTool.soundVolume, Huanhu);

            SkeletonAnimations[3].gameObject.SetActive(true);
            SkeletonAnimations[3].state.SetAnimation(0, "animation", false);

            SkeletonAnimations[3].state.Complete += (d, e, f) =>
            {
                SkeletonAnimations[3].gameObject.SetActive(false);

                SendMesAndShowSelect();

                // Advances the same counter that OnClickPassBtn compares against 1 and 2.
                ClickPassCount++;
            };
        };
     
    }

    /// <summary>
    /// 剧情1结束后
    /// </summary>
    void ShowDialog()
    {
        MakeDialogData();
        // When DialogView cannot run the dialog, the game is started directly on the scene's
        // _GameManager object with skills enabled.
        if (DialogView.Instance.TryRunDialog())
            DialogView.Instance.RunDialog();
        else
        {
            GameManager temp = GameObject.Find("_GameManager").GetComponent<GameManager>();
            temp.SetupShowGame();
            temp.SkillCanUse = true;
        }
    }

    void MakeDialogData()
    {
        // Replaces DataSource.DiaList on every call, so it holds only these two conversations,
        // keyed 1000 and 1001.
        DataSource.DiaList = new Dictionary<string, NpcDialogConfig>();

        NpcDialogConfig DL1 = new NpcDialogConfig();
        DL1.DialogList = new List<DialogConfig>();
        DialogConfig D1 = new DialogConfig();
        D1.Name = "吕布";
        D1.Message = "哼！就你们这群战力5的渣也想阻我成魔神!";
        D1.Cardid = "40506";
        DialogConfig D2 = new DialogConfig();
        D2.Name = "关羽";
        D2.Message = "吕布!我敬你是条汉子,别在执迷成魔了!";
        D2.Cardid = "10503";
        DialogConfig D3 = new DialogConfig();
        D3.Name = "张飞";
        D3.Message = "二哥,你跟这厮有什么好说的!";
        D3.Cardid = "10505";
        DialogConfig D4 = new DialogConfig();
        D4.Name = "甄姬";
        D4.Message = "快别闹.不然等会就要被他大招秒杀了！必须给左慈拖延召唤的时间！";
        D4.Cardid = "30508";
        DialogConfig D5 = new DialogConfig();
        D5.Name = "吕布";
        D5.Message = "一群不自量力的兽!先让你们成为我成魔的第一批奴仆,然后在去收拾所谓的神吧!";
        D5.Cardid = "40506";

        DL1.DialogList.Add(D1);
        DL1.DialogList.Add(D2);
        DL1.DialogList.Add(D3);
        DL1.DialogList.Add(D4);
        DL1.DialogList.Add(D5);

        DataSource.DiaList.Add("1000", DL1);

        NpcDialogConfig DL2 = new NpcDialogConfig();
        DL2.DialogList = new List<DialogConfig>();
        DialogConfig D6 = new DialogConfig();
        D6.Name = "甄姬";
        D6.Message = "这次真的被秒杀了!对不起!";
        D6.Cardid = "30508";
        DialogConfig D7 = new DialogConfig();
        D7.Name = "关羽";
        D7.Message = "难道萌界就要这样被毁灭了吗?";
        D7.Cardid = "10503";
        DialogConfig D8 = new DialogConfig();
        D8.Name = "甄姬";
        D8.Message = "不!我相信左慈一定能够召唤出异界的英雄!";
        D8.Cardid = "30508";
        DialogConfig D10 = new DialogConfig();
        D10.Name = "吕布";
        D10.Message = "别做梦了!接受失败的教训吧!成为我忠臣的奴仆吧——噬魂!";
        D10.Cardid = "40506";
        DL2.DialogList.Add(D6);
        DL2.DialogList.Add(D7);
        DL2.DialogList.Add(D8);
        DL2.DialogList.Add(D10);
        DataSource.DiaList.Add("1001", DL2);


    }

    void SendMesAndShowSelect()
    {
        // The loading indicator stays up until the card list callback arrives, and that callback
        // forwards the list with the SHOWSELECT notification.
        UITool.ShowLoading(true);
        Cmds1.GetFirstGetNewCardList((List<FirstGetNewCardConfig> x) =>
        {
            UITool.ShowLoading(false);
            PureMVC.Patterns.Facade.Instance.SendNotification("SHOWSELECT", x);
        });
    }

    void OnClickPassBtn()
    {
        PassBtn.gameObject.SetActive(false);
        ClickPassCount++;

        // The count is incremented before these checks, so a click during the first stage gives 1
        // and skips straight to the dialog.
        if (ClickPassCount == 1)
        {
            SkeletonAnimations[0].gameObject.SetActive(false);
            SkeletonAnimations[1].gameObject.SetActive(false);
            ShowDialog();
        }

        if (ClickPassCount == 2)
        {
            // Skips the second animation pair and requests the card list without waiting for the
            // pair to finish.
            SkeletonAnimations[2].gameObject.SetActive(false);
            SkeletonAnimations[3].gameObject.SetActive(false);
            SendMesAndShowSelect();
        }

    }
}
