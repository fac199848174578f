/*
 * Shows the combat-power leaderboard tab. Show either reuses the cached response, fetches a new
 * one or just reveals the list; GetPvPTop10 requests data behind a loading indicator; SetInfo
 * builds rows sorted by Fighting and sets the player's own rank. The response sits in a static
 * field shared by every instance, while Init and dataServerTime belong to each instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = LogUtil;
public class FightRankView : BaseView
{
    /// <summary>
    /// Forces a fetch on a first Show when nothing is cached; SetInfo resets it.
    /// </summary>
    public static bool refresh;

    public ClipView clipView;
    public RankItem myRank;
    List<JjcRole> rankRoles;
    Dictionary<int, JjcRole> rankDic;
    DateTime dataServerTime;
    private bool Init;
    public static JjcRoleAndRank jjcRoleAndRank;
    public FightRankView(GameObject go)
        : base(go)
    {
        rankRoles = new List<JjcRole>();
    }
    protected override void InitStatic()
    {
        myRank = new RankItem(mTrans.Find("MyRank").gameObject,null);
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 1;
    }
    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        RankItem item = new RankItem(itemGO, itemVO);
        return item;
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            clipView.ScrollValue = 0;
            // Branch order matters: cached data wins over refresh, and both apply only before the
            // first SetInfo. With no cache and no refresh, dataServerTime still holds its default
            // year-one value, so the ten-minute check below always fetches.
            if (jjcRoleAndRank!=null && !Init)
            {
                SetInfo();
            }
            else if (refresh && !Init)
            {
                GetPvPTop10( ListTypes.Fighting);
            }
            else if (true)
            {
                // Estimates the current server time by adding the local ticks elapsed since
                // localTicks to serverTicks.
                DateTime localTime = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
                TimeSpan tsybetween = localTime - dataServerTime;
                if (tsybetween.TotalMinutes > 10)
                {
                    GetPvPTop10( ListTypes.Fighting);
                }
                else
                {
                    clipView.Show(true);
                   
                }
            }
        }
    }
    public IEnumerator RenderItem()
    {

        yield return new WaitForSeconds(0.2f);


        SetInfo();

        StatisticsManager.carrier.StopCoroutine(RenderItem());
        yield break;
    }
    void GetPvPTop10(ListTypes Types)
    {
        UITool.ShowLoading(true,true);
        // The callback stores the response in the shared static field before SetInfo reads it.
        Cmds1.GetPvPTop10(Types, delegate(JjcRoleAndRank data)
        {
            UITool.ShowLoading(false,true);
            jjcRoleAndRank = data;

            SetInfo();
           
        },null);
    }
    void SetInfo()
    {
        // Requires jjcRoleAndRank to be set, either by the fetch callback or by an earlier
        // response.
        rankDic = jjcRoleAndRank.RoleAndRank;
        dataServerTime = new DateTime( UIDataManager.Instance.serverTicks);

        GetRankRoles(rankDic);
        myRank.SetRank(jjcRoleAndRank.OwnFightingRank);



      clipView.ResetAllItem(rankRoles);

        clipView.Show(true);
        if (refresh)
        {
            refresh = false;
        }
        Init = true;
    }

    /// <summary>
    /// An empty dictionary returns early, so the previous rankRoles stay in the list.
    /// </summary>
    void GetRankRoles(Dictionary<int, JjcRole> dictionary)
    {
        if (dictionary.Count == 0)
        {
            return;
        }
        rankRoles.Clear();
        foreach (KeyValuePair<int, JjcRole> keyvalue in dictionary)
        {
            JjcRole role = keyvalue.Value;
            rankRoles.Add(role);
        }
        // Descending by Fighting: with 800 as s1 and 1200 as s2 the result is 400, so 1200 sorts
        // first.
        rankRoles.Sort((JjcRole s1, JjcRole s2) => (int)(s2.Fighting - s1.Fighting));
    }
}
