/*
 * Keeps one list of chat rows per tab and builds a row for each incoming message. Each tab is
 * capped at 50 rows, and the oldest row is dropped first. Only the current tab's rows are active;
 * Sort stacks them top to bottom with alternating backgrounds. When a new row lands in the visible
 * tab, the panel tweens so the newest rows come into view. setChannel hides the old tab's rows and
 * lays out the new tab's.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using torredex;

public class ChatRenderView : BaseView
{
    /// <summary>
    /// Besides capping rows per tab, Sort also uses this value as the vertical step between rows.
    /// </summary>
    const int MaxCount = 50;
    /// <summary>
    /// Per-row distance used by ScrollToBottom when computing how far to move the panel.
    /// </summary>
    const int moveDis = 53;
    public GameObject Itemprefap;
    public GameObject Parent;
    /// <summary>
    /// Rows per tab in arrival order, oldest at index 0.
    /// </summary>
    public Dictionary<ChatView.Tab, List<ChatRenderItem>> GameObjDic;
    /// <summary>
    /// /*默认世界频道*/
    /// </summary>
    private ChatView.Tab curtab;
    private Dictionary<ChatView.Tab, List<TorredexMessage>> MessageDic;
    private UIScrollView srollView;
    /*当前显示通道key*/
    private int CurKey;
    public ChatRenderView(GameObject go)
        : base(go)
    { 
		GameObjDic = new Dictionary<ChatView.Tab,List<ChatRenderItem>>();
		MessageDic = new  Dictionary<ChatView.Tab,List<TorredexMessage>>();
		CurKey = ChatServer.WorldKey;
    }

    protected override void InitStatic()
    {
        Itemprefap = mTrans.Find("Item").gameObject;
        Itemprefap.SetActive(false);
        Parent = mTrans.Find("ItemRoot").gameObject;
        srollView = mTrans.GetComponent<UIScrollView>();
    }

    protected override void AddEvent()
    {
    }
    public void AddMsg(TorredexMessage message)
    {
        RenderMsg(message);
    }
    /// <summary>
    /// Field rather than local: a receiver id matching neither case reuses whatever tab the
    /// previous message set.
    /// </summary>
    private ChatView.Tab recTab;
    void RenderMsg(TorredexMessage message)
    {
        Log.Cly("收到聊天消息:" + message.text + " " + message.receiver.ID);
        ChatRenderItem script = new ChatRenderItem(UnityEngine.Object.Instantiate(Itemprefap) as GameObject);
        script.SerVo(message);
        UITool.AddChild(script.cachedGO, Parent);
        // A new row starts active only if it belongs to the visible channel.
        bool needShow = CurKey == (int)message.receiver.ID ? true : false;
        script.cachedGO.SetActive(needShow);
        // These ids equal ChatServer.WorldKey and ChatServer.GuildKey.
        switch ((int)message.receiver.ID)
        {
            case 750382:
                recTab = ChatView.Tab.world;
                break;
            case 750386:
                recTab = ChatView.Tab.guild;
                break;
        }
        List<ChatRenderItem> scLIst;
        if (!GameObjDic.ContainsKey(recTab))
        {
            scLIst = new List<ChatRenderItem>();
            scLIst.Add(script);
            GameObjDic.Add(recTab, scLIst);
        }
        else
        {
            scLIst = GameObjDic[recTab];
            scLIst.Add(script);
            // Adding the 51st row removes and destroys the oldest, so a tab never holds more than
            // 50.
            if (scLIst.Count > MaxCount)
            {
                ChatRenderItem go2 = scLIst[0];
                scLIst.RemoveAt(0);
                go2.Remove();
            }
            GameObjDic[recTab] = scLIst;
        }
        // Re-lays out the current tab even when the message went to another tab.
        Sort();
        // Scrolls only for the visible tab, only while the user is not dragging, and only beyond
        // six rows.
        if (recTab == curtab && !srollView.isDragging && scLIst.Count > 6)
        {
            ScrollToBottom();
        }
    }


    void ScrollToBottom()
    {
        List<ChatRenderItem> scLIst = GameObjDic[curtab];
        // With 10 rows, diff is 4*53 = 212, so the panel moves to y 4 while the clip offset tweens
        // to 150.7-212 = -61.3, both over 0.4 s.
        float diff = (scLIst.Count - 6) * moveDis;
        float endValue = -208 + diff;

        LeanTween.moveLocalY(mTrans.gameObject, endValue, 0.4f);
        float endClipoffset = 150.7f;
        float startClip = mTrans.GetComponent<UIPanel>().clipOffset.y;
        // LeanTween.value calls value with each interpolated float to update the panel's clip
        // offset.
        LeanTween.value(mTrans.gameObject, value, startClip, endClipoffset - diff, 0.4f);
    }
    void value(float val)
    {
        mTrans.GetComponent<UIPanel>().clipOffset = new Vector2(0, val);
    }
    /// <summary>
    /// 刷新并排序
    /// </summary>
    void Sort()
    {
        // A tab that has received no messages has no list and nothing to lay out.
        if (!GameObjDic.ContainsKey(curtab))
        {
            return;
        }

        List<ChatRenderItem> gostLIst = GameObjDic[curtab];
        int index = 0;
        bool needBg = true;
        foreach (ChatRenderItem vo in gostLIst)
        {
            // Reactivates every row of the tab, including rows hidden earlier by setChannel.
            vo.cachedGO.SetActive(true);
            vo.NeedShowBg = needBg;
            needBg = !needBg;
            // First row at y 366, each next one 50 lower, e.g. the third at 266.
            vo.cachedGO.transform.localPosition = new Vector3(0, 366 - index * MaxCount, 0);
            index++;
        }
    }

    public void setChannel(ChatView.Tab tab)
    {
        if (curtab == tab)
        {
            return;
        }
        switch (tab)
        {
            case ChatView.Tab.world:
                CurKey = ChatServer.WorldKey;
                break;
            case ChatView.Tab.guild:
                CurKey = ChatServer.GuildKey;
                break;
        }
        // Hides the outgoing tab's rows before curtab changes; Sort then activates the incoming
        // tab's rows.
        if(GameObjDic.ContainsKey(curtab))
        {
            List<ChatRenderItem> gostLIst = GameObjDic[curtab];
            if (gostLIst != null)
            {
                foreach (ChatRenderItem item in gostLIst)
                {
                    item.cachedGO.SetActive(false);
                }
            }
        }
        curtab = tab;
        Sort();
        srollView.Scroll(0);
    }
}
