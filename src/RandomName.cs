/*
 * Fills a UIInput with random names drawn from a static queue. GetName takes the head of the
 * queue, or, when the queue is empty, asks the server for a comma-separated batch. The reply is
 * appended, and GetName runs again on the input it last received.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

/// <summary>
/// 随机名字
/// </summary>
public class RandomName
{
    private static UIInput input;
    private static List<string> nameList = new List<string>();

    private static bool isLoading = false;
    public static void GetName(UIInput input)
    {
        RandomName.input = input;
        if (nameList.Count > 0)
        {
            input.value = nameList[0];
            nameList.RemoveAt(0);
        }
        else
        {
            RequestName();
        }
    }

    public static void ClearNames()
    {
        nameList.Clear();
    }

    private static void RequestName()
    {
        // isLoading blocks overlapping requests. It is cleared on success and on failure alike,
        // and a failed request leaves the input unchanged.
        if (isLoading)
        {
            return;
        }
        isLoading = true;

        Cmds1.GetRandomName(UIDataManager.Instance.role.Sex, (string str) =>
        {
            isLoading = false;
            string[] strs = str.Split(',');
            nameList.AddRange(strs);
            GetName(input);
        }
        ,(string error) =>
        {
            isLoading = false;
        });
    }

    /// <summary>
    /// 从第三方网站请求随机名字
    /// </summary>
    private static IEnumerator SubmitWWW()
    {
        WWWForm form = new WWWForm();
        form.AddField("num", 20);
        form.AddField("sex", 2);
        form.AddField("name_num", 3);
        form.AddField("submit", "确认生成");

        WWW www = new WWW("http://names.example/tool/names", form);
        yield return www;
        if (www.isDone)
        {
            // Keeps the HTML between the first tool_item div and the next closing div, then splits
            // it on the red and blue font markers into alternating pieces.
            string resultStr = www.text.Split(new string[] { "<div id=\"tool_item\">" }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new string[] { "</div>" }, StringSplitOptions.RemoveEmptyEntries)[0];
            List<string> names = new List<string>(resultStr.Split(new string[] { "<li><font color=red>", "</font><font color=blue>", "</font></li>" }, StringSplitOptions.RemoveEmptyEntries));
            names.RemoveAt(names.Count - 1);
            int loopCount = names.Count;
            for (int i = 0; i < names.Count; i++)
            {
                if (string.IsNullOrEmpty(names[i].Trim()))
                {
                    names.RemoveAt(i);
                    i--;
                }
                else if (names[i].Contains("<ul>"))
                {
                    names.RemoveAt(i);
                    i--;
                }
                else
                {
                    names[i] = names[i].Trim();
                }
            }
            // Adjacent pieces are joined in pairs. From [A, B, C, D], i = 0 makes AB and removes
            // B, and i = 1 makes CD and removes D, so AB and CD are queued.
            loopCount = names.Count / 2;
            for (int i = 0; i < loopCount; i++)
            {
                names[i] = string.Format("{0}{1}", names[i], names[i + 1]);
                nameList.Add(names[i]);
                names.RemoveAt(i + 1);
            }
            GetName(input);
        }
    }
}
