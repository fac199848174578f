/*
 * Server picker with a recent slot, a recommended slot and a grid of further servers.
 * SetOnClickBtn must run before SetData, because SetData copies the stored delegate into each grid
 * item it creates. A click passes the item's ServerVO, which may be null, to that delegate. The
 * first list entry fills the recommended slot and the rest fill the grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ServerListView : BaseView
{
    public UIInput account;

    private ObjectDelegate onClickBtn;

    public GameObject panel;

    private ServerItem resentServer;

    private ServerItem recommendServer;

    private List<ServerItem> newServerList;

    private GameObject newBtn;

    public ServerListView(GameObject go)
        : base(go)
    {
            
    }
    protected override void InitStatic()
    {
        resentServer = new ServerItem(mTrans.Find("Recent/Btn").gameObject);
        recommendServer = new ServerItem(mTrans.Find("Recommend/Btn").gameObject);
        newBtn = mTrans.Find("New/Btn").gameObject;
        panel = mTrans.Find("New/Panel/ItemRoot").gameObject;
        newServerList = new List<ServerItem>();
    }

    public void SetOnClickBtn(ObjectDelegate onClickBtn)
    {
        this.onClickBtn = onClickBtn;
        resentServer.onClickBtn = onClickBtn;
        recommendServer.onClickBtn = onClickBtn;
    }
    public void SetData(ServerVO resent, List<ServerVO> serverList)
    {
        resentServer.SetVO(resent);
        recommendServer.SetVO(serverList != null && serverList.Count > 0 ? serverList[0] : null);
        if (serverList != null)
        {
            // Index 0 is the recommended server, so the grid starts at 1. The first grid entry
            // reuses the scene's newBtn, and later entries clone it.
            for (int i = 1, count = serverList.Count; i < count; i++)
            {
                GameObject itemGo = (i == 1) ? newBtn : UnityEngine.Object.Instantiate(newBtn) as GameObject;
                UITool.AddChild(itemGo, panel);
                itemGo.transform.localScale = Vector3.one;
                // Three per row, 305 apart starting at x -450, with rows 100 apart going down: i=1
                // sits at (-450,0), i=3 at (160,0) and i=4 at (-450,-100).
                itemGo.transform.localPosition = new Vector3((i - 1) % 3 * 305 - 450, (i - 1) / 3 * -100, -1);
                ServerItem item = new ServerItem(itemGo);
                item.SetVO(serverList[i]);
                item.onClickBtn = onClickBtn;
                newServerList.Add(item);
            }
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        // With fewer than two servers no grid item exists, so the whole New section (newBtn's
        // parent) is hidden.
        if(isShow && newServerList.Count == 0) {
            newBtn.transform.parent.gameObject.SetActive(false);
        }
    }

    private class ServerItem : BaseView
    {
        public ServerVO info;

        public ObjectDelegate onClickBtn;

        private UILabel name;

        private UISprite state;

        private Collider collider;

        public ServerItem (GameObject go) :base(go)
        {
        }

        protected override void InitStatic()
        {
            name = mTrans.Find("Label").gameObject.GetComponent<UILabel>();
            state = mTrans.Find("State").gameObject.GetComponent<UISprite>();
            collider = mTrans.collider;
        }

        protected override void AddEvent()
        {
            MouseClickEvent.Get(mGO).onClick = OnBtnClicked;
        }

        private void OnBtnClicked(GameObject source)
        {
            if (onClickBtn != null)
            {
                onClickBtn(info);
            }
        }

        /// <summary>
        /// A null info shows placeholder text and disables the collider so the empty slot cannot be
        /// clicked. Otherwise the state sprite name is "zhuantai" followed by info.type.
        /// </summary>
        public void SetVO(ServerVO info) 
        {
            this.info = info;
            if (info != null)
            {
                name.text = info.name;
                collider.enabled = true;
                state.spriteName = "zhuantai" + info.type;
            }
            else
            {
                name.text = "无";
                collider.enabled = false;
            }
        }
    }
}
