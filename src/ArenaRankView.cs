/*
 * Shows the arena top list as RankItem rows in a ClipView, plus the player's own rank in a
 * separate row. The fetched list is static, so an instance that has not drawn yet draws a list
 * already fetched without calling the server. Otherwise Show fetches again only when nothing has
 * been drawn or the drawn list is stale.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Top arena list, beside the fight and level lists of RankView: the same rows and caching, its own
/// static data, ordered by arena rank.
/// </summary>
public class ArenaRankView : BaseView
{
    public static JjcRoleAndRank jjcRoleAndRank;

    public ClipView clipView;
    public RankItem myRank;
    List<JjcRole> rankRoles;
    DateTime dataServerTime;
    private bool Init;

    public ArenaRankView(GameObject go)
        : base(go)
    {
        rankRoles = new List<JjcRole>();
    }

    protected override void InitStatic()
    {
        myRank = new RankItem(mTrans.Find("MyRank").gameObject, null);
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 1;
    }

    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        return new RankItem(itemGO, itemVO);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            clipView.ScrollValue = 0;
            if (jjcRoleAndRank != null && !Init)
            {
                SetInfo();
                return;
            }
            // Estimates current server time as now minus the local reference ticks plus the server
            // reference ticks; local 1000, server 5000 and now 1600 give 5600.
            DateTime localTime = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
            // The list is fetched again once it is older than 10 minutes.
            if (!Init || (localTime - dataServerTime).TotalMinutes > 10)
            {
                GetPvPTop10();
            }
            else
            {
                clipView.Show(true);
            }
        }
    }

    void GetPvPTop10()
    {
        UITool.ShowLoading(true, true);
        Cmds1.GetPvPTop10(ListTypes.jjcRank, delegate(JjcRoleAndRank data)
        {
            UITool.ShowLoading(false, true);
            jjcRoleAndRank = data;
            SetInfo();
        }, null);
    }

    void SetInfo()
    {
        // Stamps the drawn list with the stored server reference ticks, which Show compares
        // against its estimated server time.
        dataServerTime = new DateTime(UIDataManager.Instance.serverTicks);
        Dictionary<int, JjcRole> rankDic = jjcRoleAndRank.RoleAndRank;
        // An empty dictionary keeps the previous rows and own rank, and they are redrawn
        // unchanged.
        if (rankDic.Count > 0)
        {
            rankRoles.Clear();
            foreach (KeyValuePair<int, JjcRole> keyvalue in rankDic)
            {
                rankRoles.Add(keyvalue.Value);
                // myRank changes only when the player is in the list; otherwise it keeps its old
                // value.
                if (keyvalue.Value._id == UIDataManager.Instance.role._id)
                {
                    myRank.SetRank(keyvalue.Value.jjcRank);
                }
            }
            // Best arena rank first.
            rankRoles.Sort((JjcRole s1, JjcRole s2) => s1.jjcRank - s2.jjcRank);
        }
        clipView.ResetAllItem(rankRoles);
        clipView.Show(true);
        Init = true;
    }
}
