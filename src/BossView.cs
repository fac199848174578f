/*
 * Holds the strong-enemy screen's two parts, a scrolling list of enemy items and a detail view,
 * and shows one of them at a time. While the list is shown, a one-second timer callback removes
 * items whose remaining time has run out and stops itself once the list is empty. Hiding the
 * screen also stops it.
 */
using UnityEngine;

public class BossView : BasePanel
{
    public enum Tab
    {
        BossList,
        BossDetail
    }
    public Tab currTab { get; set; }
    public bool refresh;
    public StringDelegate onClickBtn;

    GameObject closeBtn;
    public ClipView clipView;
    public BossDetailView bossDetail;

    public BossView(GameObject go) : base(go) { }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        bossDetail = new BossDetailView(mTrans.Find("BossDetail").gameObject);
        clipView = new ClipView(mTrans.Find("BossList").gameObject);
        clipView.createItem = CreateItem;
        // One item per line with 5-unit padding, each built as a BossItem by CreateItem.
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 1;

        TipsManger.Instance.RegisterTips(mTrans.Find("BossDetail/BossInfo/Sprite1").gameObject, "随机掉落武将灵石", Vector3.zero, TipsManger.Layer.NORMAL);
    }

    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        BossItem item = new BossItem(itemGO, itemVO);
        return item;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }

	void OnBtnClicked(GameObject source)
    {
		if (onClickBtn != null) {
			onClickBtn (source.name);
		}
	}

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        // Both parts start hidden until ShowBossList or ShowTab reveals one.
        if (isShow)
        {
            bossDetail.Show(false);
            clipView.Show(false);
        }
        else
        {
            ShowBossList(false);
            UITool.ShowLoading(false, true);
        }
    }

    public void ShowBossList(bool isShow)
    {
        if (isShow)
        {
            clipView.Show(true);
            clipView.ResetAllItem(UIDataManager.Instance.bossList);
            // Registers CheckBoss to run every second; ShowBossList(false) removes it.
            TimerMgr.Instance.AddCallBack(CheckBoss, TimerMgr.RepeatType.OneSecond);
        }
        else
        {
            TimerMgr.Instance.RemoveCallBack(CheckBoss, TimerMgr.RepeatType.OneSecond);
        }

    }

    void CheckBoss()
    {
        for (int i = 0, imax = clipView.itemList.Count; i < imax; i++)
        {
            // A remaining time at or below 0.01 counts as expired.
            if ((clipView.itemList[i] as BossItem).GetLastTime() <= 0.01f)
            {
                clipView.RemoveItemAt(i);
                i--; //删除这项之后i要减一，不然会跳过一项不执行
                imax--;
            }
        }

        // Once the last item is gone the timer stops, though the empty list stays visible.
        if (clipView.itemList.Count == 0)
            ShowBossList(false);
    }

    public void ShowTab(Tab tab)
    {
        // Hides both parts first so only the chosen tab ends up visible.
        currTab = tab;
        clipView.Show(false);
        bossDetail.Show(false);
        switch (tab)
        {
            case Tab.BossList:
                clipView.Show(true);
                break;
            case Tab.BossDetail:
                bossDetail.Show(true);
                break;
        }
    }
}
