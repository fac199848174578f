/*
 * Shows a list of ActivityConfig entries in a one-column ClipView with 5-unit padding and builds a
 * NewLeiJiItem for each entry; SetVOList replaces every item with the given list.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;


public class NewLeiJi : BaseView 
{
    public StringDelegate onClickBtn;

    public ClipView clipView;



    public NewLeiJi(GameObject go)
        : base(go)
    {

    }
    protected override void InitStatic()
    {

        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 1;
    }

    //创建itme
    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        NewLeiJiItem item = new NewLeiJiItem(itemGO, itemVO);
        return item;
    }

    public void SetVOList(List<ActivityConfig> data)
    {
        clipView.ResetAllItem(data);
    }




}
