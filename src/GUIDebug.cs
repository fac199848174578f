/*
 * In-game debug overlay built with IMGUI. It shows FPS, frame time and heap use, a scrollable log
 * fed by AddLog, and buttons that send debug commands to the server. LateUpdate refreshes the
 * performance figures about once a second, and OnGUI draws them together with the log. AddLog
 * stores numbered entries and cuts them into screen-width lines that OnGUI displays ten at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using AssemblyCSharp;
using PureMVC.Interfaces;
using PureMVC.Patterns;
#pragma warning disable
public class GUIDebug : MonoBehaviour
{
    /// <summary>
    /// 調試窗口
    /// </summary>
    public static GUIDebug Get(GameObject go)
    {
        GUIDebug gui = go.GetComponent<GUIDebug>();
        if (gui == null)
        {
            gui = go.AddComponent<GUIDebug>();
        }
        return gui;
    }
    public bool isOpen = true;
    private string input = string.Empty;
    /// <summary>
    /// Seconds between performance refreshes in LateUpdate.
    /// </summary>
    private float updateInterval = 1.0f;
    private int enterIndex = 1;
    private int btnHeight = 40;
    private int btnTop = 10;
    private int seconLinTop = 80;

    /// <summary>
    /// Number of log lines visible at once. It also sets the wrap width to one tenth of the screen
    /// width in characters.
    /// </summary>
    const int displayMAX = 10;

    //界面上顯示調試信息
    UILabel lable;
    /// <summary>
    /// Wrapped display lines, the only list OnGUI draws.
    /// </summary>
    List<string> linesText;

    //原始组信息
    List<string> debugInfos;


    /// <summary>
    /// Index of the first visible line; the slider moves it.
    /// </summary>
    float verticalValue = 0;
    float lastInterval;
    float timeNow;
    float fps;
    float ms;
    float usedMemory;
    int frames = 0;
    int index = 0;

    //-------------------------------------------
    //--處理所有的對外調用接口
    public void AddLog(string str)
    {
        // Entries are numbered from enterIndex, which the Clear button resets to 1.
        string data = enterIndex + ":" + str;
        enterIndex++;

        debugInfos.Add(data);

        //处理查看界面上字体的时候，需要换行problem
        //换行规则是 split如果是字体长度是Screen.width/displayMAX
        string[] wraptext = WrapText(data, Screen.width / displayMAX).Split('\n');

        linesText.AddRange(wraptext);

        // Only debugInfos is capped at 500 entries; linesText is not trimmed here.
        if (debugInfos.Count > 500)
        {
            debugInfos.RemoveAt(0);
        }


        // Scrolls to the newest lines. A negative value only matters once there are at least
        // displayMAX lines, and by then the slider clamps it.
        verticalValue = linesText.Count - displayMAX;
    }

    void Awake()
    {
        debugInfos = new List<string>();
        linesText = new List<string>();
    }

    void LateUpdate()
    {
        frames++;
        timeNow = Time.realtimeSinceStartup;

        if (timeNow > lastInterval + updateInterval)
        {
            // Frames divided by elapsed real time. For example, 60 frames over 1.0 s gives 60 FPS,
            // and ms becomes 1000/60 ≈ 16.67. The Max guard avoids dividing by zero.
            fps = frames / (timeNow - lastInterval);
            ms = 1000.0f / Mathf.Max(fps, 0.00001f);
            frames = 0;
            lastInterval = timeNow;
            // Converts heap bytes to megabytes.
            usedMemory = UnityEngine.Profiler.usedHeapSize / (1024f * 1024f);
        }

        if (Input.GetKeyDown(KeyCode.A))
        {
        }
    }

    void OnGUI()
    {
        GUI.Label(new Rect(10, Screen.height - 20, 350, 200), string.Format("{0:00.00}FPS ({1:00.00}ms)   Memory:{2:00.00}M", fps, ms, usedMemory));
        //status show debug
        if (!isOpen)
        {
            if (GUI.Button(new Rect(10, btnTop, 80, btnHeight), "Debug ON"))
            {
                isOpen = true;
            }

        }
        else
        {
            //close btn
            if (GUI.Button(new Rect(10, btnTop, 80, btnHeight), "Debug OFF"))
            {
                isOpen = false;
            }
            //clear btn
            if (GUI.Button(new Rect(100, btnTop, 85, btnHeight), "Debug Clear"))
            {
                // Clears only the displayed lines; debugInfos keeps its entries.
                linesText.Clear();
                enterIndex = 1;
            }

            input = GUI.TextField(new Rect(210, btnTop + 5, 150, 30), input);
            //send GM btn
            if (GUI.Button(new Rect(370, btnTop, 85, btnHeight), "Send GM"))
            {
                if (!string.IsNullOrEmpty(input))
                {
                    //发送GM命令
                    string[] commonds = input.ToLower().Split(":".ToCharArray());

                    if (commonds.Length > 0)
                    {
                        switch (commonds[0])
                        {
                            case "boss":
                                Cmds1.DebugGetEnemy();
                                break;
                            default:
                                Cmds1.DebugGetReward(input, callback => UIDataManager.Instance.AddRewardData(callback));
                                break;
                        }

                    }
                }

            }
            //skip guide
            if (GUI.Button(new Rect(470, btnTop, 85, btnHeight), "跳过新手"))
            {
                // Sets the local guide step to 20 and switches the guide off before asking
                // NewGuildManager to pass it.
                UIDataManager.Instance.localGuideStep = 20;

                DataSource.newguide = false;

                NewGuildManager.Instance.PassGuild();
            }
            //skip introduce
            if (GUI.Button(new Rect(570, btnTop, 85, btnHeight), "跳过开场战斗"))
            {
                UITool.ShowLoading(true);
                Cmds1.GetFirstGetNewCardList(list =>
                {
                    UITool.ShowLoading(false);
                    Facade.Instance.SendNotification("SHOWSELECT", list);
                });
            }
            if (GUI.Button(new Rect(670, btnTop, 85, btnHeight), "LoginOut"))
            {
                UITool.ShowLoading(false);
                DataSource.LoginOut = true;
                Facade.Instance.SendNotification("OPEN_LOGIN", LoginView.Tab.LoginStart);
                DataSource.hasSelectServer = DataSource.hasQUASALIALoginBack = false;
                LoginMediator.Instance.isLogining = false;
                ProgressBar.Instance.Close();
            }
            if (GUI.Button(new Rect(170, seconLinTop, 85, btnHeight), "RMB"))
            {
                // Sends a fixed reward string and merges the reply into UIDataManager.
                Cmds1.DebugGetReward("体力（9999999）;天赋点(999999);金币（9999999）;元宝（9999999）;VIP(10)", callback =>
                {
                    UIDataManager.Instance.AddRewardData(callback);
                });

            }
            if (GUI.Button(new Rect(270, seconLinTop, 85, btnHeight), "fight 1-9"))
            {
                CmdTestFight.Instance.TestFight(1,1,18,8);
            }
            if (GUI.Button(new Rect(370, seconLinTop, 85, btnHeight), "fight H1-9"))
            {
                CmdTestFight.Instance.TestFight(51,1,68,8);
            }
            if (GUI.Button(new Rect(570, seconLinTop, 85, btnHeight), "enemy"))
            {
                CmdTestFight.Instance.TestEnemy();
            }
            GUI.Label(new Rect(10, btnHeight + btnTop, Screen.width, 20), "Debug Output:");
            int cnt = linesText.Count;

            // With fewer than displayMAX lines, all are drawn and no slider is shown.
            if (cnt < displayMAX)
            {
                for (int i = 0; i < cnt; i++)
                {
                    index = i;
                    if (index < cnt)
                    {
                        GUI.Label(new Rect(10, btnHeight + btnTop + 20 + (20 * i), Screen.width, 20), linesText[index]);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else
            {
                verticalValue = GUI.VerticalSlider(new Rect(0, btnHeight + btnTop + 20, 30, 200), verticalValue, 0, cnt - displayMAX);
                for (int i = 0; i < displayMAX; i++)
                {
                    index = (int)verticalValue + i;
                    if (index < cnt)
                    {
                        GUI.Label(new Rect(10, btnHeight + btnTop + 20 + (20 * i), Screen.width, 20), linesText[index]);
                    }
                    else
                    {
                        break;
                    }
                }

            }
        }

    }

    /// <summary>
    ///按每行长度插入换行
    /// </summary>
    string WrapText(string text, int lineLength)
    {
        // len is the original length. Each inserted newline shifts later positions by one, so the
        // step is lineLength + 1. For example, 25 characters with a width of 10 get breaks after
        // characters 10 and 20.
        int len = text.Length;
        int sumlen = lineLength;
        string s = text;

        while (sumlen < len)
        {
            s = s.Insert(sumlen, "\n");
            sumlen = sumlen + lineLength + 1;
        }

        return s;
    }
}
