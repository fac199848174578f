/*
 * Runs the guild search dialog: the typed name is sent to the server, and a hit is stored as a
 * one-item list in the static searchResultList. The guild screen is then asked to open its list
 * tab, where GuildListView shows and clears that list.
 */
using PureMVC.Interfaces;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using PureMVC.Patterns;

/// <summary>
/// /搜索公会view
/// </summary>
public class SearchGuildView : BaseView
{
    public GameObject closeBtn;
    public GameObject searchBtn;
    public UILabel inputLabel;

    public SearchGuildView(GameObject go)
        : base(go)
    { }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Gos/Button_Close").gameObject;
        searchBtn = mTrans.Find("Button").gameObject;    
        inputLabel = mTrans.Find("Input_Search/Label").GetComponent<UILabel>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(searchBtn).onClick = OnBtnClicked;
    }

    void OnBtnClicked(GameObject source)
    {
        switch (source.name)
        {
            case "Button_Close":
                Show(false);
                break;
            case "Button":
                // The input label still holding its prompt text is treated as empty input and no
                // request is sent.
                if (inputLabel.text == "请输入公会名称")
                {
                    UITool.ShowFloatMsg("请输入公会名称",2);
                    return;
                }
                UITool.ShowLoading(true, true, string.Empty);
                Cmds1.GetSociatysByName(inputLabel.text, data =>
                    {
                        UITool.ShowLoading(false, true, string.Empty);
                         // The dialog is hidden when any reply arrives, whether or not a guild was
                         // found.
                         Show(false);
                        if (data == null)
                        {
                            UITool.ShowFloatMsg("没有搜索到相关公会", 2);
                            return;
                        }
                        Debug.Log("返回公会搜索!");
                        searchResultList = new List<SociatyConfig>();
                        searchResultList.Add(data);
                       Facade.Instance.SendNotification("OPEN_GUID", GuildView.Tab.GuildList);
                    }
                , null);
                break;
        }
    }

    /// <summary>
    /// Null means no pending result; set here and consumed and reset to null by GuildListView.Show.
    /// </summary>
    public static List<SociatyConfig> searchResultList; //搜索结果
  
}
