/*
 * Lists ActivityConfig entries in a single-column ClipView that builds a NewSingViewItem for each
 * entry. SetVOList passes the list to ResetAllItem, which rebuilds every row.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewSingView : BaseView
{
    public StringDelegate onClickBtn;

    public ClipView clipView;

    public NewSingView(GameObject go)
        : base(go)
    {

    }

    protected override void InitStatic()
    {
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5f, 5f);
        clipView.MaxPerLine = 1;
    }

    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        var item = new NewSingViewItem(itemGO, itemVO);
        return item;
    }

    public void SetVOList(List<ActivityConfig> data)
    {

        clipView.ResetAllItem(data);
    }


}
