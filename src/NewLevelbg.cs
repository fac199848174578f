/*
 * Lists ActivityConfig entries in a single-column ClipView with 5-pixel padding, whose factory
 * builds a NewActivityPakageItem for each entry. SetVOList hands the list to ResetAllItem to
 * rebuild every row.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewLevelbg : BaseView
{
    public StringDelegate onClickBtn;

    public ClipView clipView;

    public NewLevelbg(GameObject go)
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
        var item = new NewActivityPakageItem(itemGO, itemVO);
        return item;
    }

    public void SetVOList(List<ActivityConfig> data)
    {
        clipView.ResetAllItem(data);
    }


}
