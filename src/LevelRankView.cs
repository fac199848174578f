/*
 * Shows the level leaderboard tab with the same flow as the combat-power tab, but it requests
 * ListTypes.Level, sorts by Level and shows OwnLevelRank. Show picks between the static cached
 * response, a fresh request and simply revealing the list. SetInfo stamps the data time, fills the
 * rows and marks the view initialised, so later Shows only refetch when the data is older than ten
 * minutes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = LogUtil;
public class LevelRankView : BaseView
{
    public static bool refresh;

    public ClipView clipView;
    public RankItem myRank;
    List<JjcRole> rankRoles;
    Dictionary<int, JjcRole> rankDic;
    DateTime dataServerTime;
    private int myFighting;
    private bool Init;
    /// <summary>
    /// Static, so a response already fetched is reused by a new instance without another request.
    /// </summary>
    public static JjcRoleAndRank jjcRoleAndRank;

    public LevelRankView(GameObject go)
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
            // Cached data is used before any fetch, and both cases apply only while Init is false.
            if (jjcRoleAndRank != null && !Init)
            {
                SetInfo();
            }
            else if ((rankDic == null || refresh) && !Init)
            {
                GetPvPTop10( ListTypes.Level);
            }
            else if (true)
            {
                // Estimated server time is the server tick snapshot plus the local ticks elapsed
                // since the local snapshot.
                DateTime localTime = new DateTime(DateTime.UtcNow.Ticks - UIDataManager.Instance.localTicks + UIDataManager.Instance.serverTicks);
                TimeSpan tsybetween = localTime - dataServerTime;
                if (tsybetween.TotalMinutes > 10)
                {
                    GetPvPTop10( ListTypes.Level);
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
        Cmds1.GetPvPTop10(Types, delegate(JjcRoleAndRank data)
        {
            UITool.ShowLoading(false,true);
            jjcRoleAndRank = data;

            SetInfo();
           
        },null);
    }
    void SetInfo()
    {
        // Show measures staleness from this stamp.
        dataServerTime = new DateTime(UIDataManager.Instance.serverTicks);
        rankDic = jjcRoleAndRank.RoleAndRank;
        GetRankRoles(rankDic);
        myRank.SetRank(jjcRoleAndRank.OwnLevelRank);



        clipView.ResetAllItem(rankRoles);
        clipView.Show(true);

        if (refresh)
        {
            refresh = false;
        }
        Init = true;
    }

    void GetRankRoles(Dictionary<int, JjcRole> dictionary)
    {
        // An empty dictionary leaves the previous rows in place.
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
        // Descending by Level: levels 30 as s1 and 45 as s2 give 15, so level 45 comes first.
        rankRoles.Sort((JjcRole s1, JjcRole s2) => s2.Level - s1.Level);
    }
    void InitRoleZhenConfig()
    {
    }
}
