/*
 * Shows reward strings as DropRewardItem rows, one per line, revealed one at a time. ShowReward
 * copies the list and registers AddRewardToEnd on the half-second timer. Each tick appends the
 * first pending reward; when none remain, the finish sprite appears and the timer is removed.
 * Hiding clears pending rewards and removes the timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class SaoDangRewardView : BaseView
{

    #region 按钮
    private ClipView clipView;

    private GameObject closeBtn;
    private UISprite finishSprite;
    #endregion

    private List<string> rewardList = new List<string>();

    public SaoDangRewardView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 1;

        finishSprite = mTrans.Find("FinishSprite").GetComponent<UISprite>();
    }

    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        DropRewardItem item = new DropRewardItem(itemGO, itemVO);
        return item;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }

    void OnBtnClicked(GameObject source)
    {
        Show(false);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            clipView.ScrollValue = 1;
        }
        else
        {
            rewardList.Clear();
            TimerMgr.Instance.RemoveCallBack(AddRewardToEnd, TimerMgr.RepeatType.HalfSecond);
        }
    }

    /// <summary>
    /// 显示奖励
    /// </summary>
    public void ShowReward(List<string> rewardList)
    {
        finishSprite.alpha = 0;
        clipView.Clear();
        this.rewardList.Clear();
        this.rewardList.AddRange(rewardList);
        // Example: three rewards appear on the first three ticks and the finish sprite on the
        // fourth.
        TimerMgr.Instance.AddCallBack(AddRewardToEnd, TimerMgr.RepeatType.HalfSecond);
    }
    /// <summary>
    /// 加载奖励
    /// </summary>
    void AddRewardToEnd()
    {
        if (rewardList.Count > 0)
        {
            // GetRange passes a one-element list, so each tick adds a single row.
            clipView.AddItem(rewardList.GetRange(0, 1));
            rewardList.RemoveAt(0);
        }
        else
        {
            finishSprite.alpha = 1;
            TimerMgr.Instance.RemoveCallBack(AddRewardToEnd, TimerMgr.RepeatType.HalfSecond);
        }
    }
}
