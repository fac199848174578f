/*
 * Popup showing one equipment fragment and where it can be obtained. PartEquipView creates it once
 * and stores it statically. PartEquipGridItem's check button calls ShowGet, which fills the cell,
 * builds the route list and shows the popup, and both buttons just hide it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 装备碎片的获取背景
/// </summary>
public class PartEquipGetView : BaseView
{
    #region 内部字段
    // 碎片信息
    private EquipmentConfig _vo;
    // 关闭按钮
    private GameObject CloseBtn;
    // 关闭按钮
    private GameObject SureBtn;
    // 碎片item
    private GameObject Item;
    // 碎片item的父级
    private GameObject ItemParent;
    // 碎片
    private PartEquipGridItem partGrid;
    /// <summary>
    /// 获取途径的clipView
    /// </summary>
    private PropGetFromView gainPath;
    #endregion

    public PartEquipGetView(GameObject go) : base(go)
    {

    }

    protected override void InitStatic()
    {
        CloseBtn = mTrans.Find("Button_Close").gameObject;
        SureBtn = mTrans.Find("Button_Confirm").gameObject;

        // The preview cell starts empty and ShowGet fills it.
        partGrid = new PartEquipGridItem(mTrans.Find("PartGrid").gameObject, null);
        gainPath = new PropGetFromView(mTrans.Find("ClipView").gameObject);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(CloseBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(SureBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        Show(false);
    }

    #region 外部接口
    /// <summary>
    /// 设置显示
    /// </summary>
    /// <param name="vo"></param>
    public void ShowGet(EquipmentConfig vo)
    {
        _vo = vo;
        partGrid.ResetItemVO(vo);
        // Two fixed routes are rebuilt on each call and passed to the route list together with the
        // routes from FragmentDropFromList.
        List<PropGetFromVO> typeList = new List<PropGetFromVO>();
        PropGetFromVO via;
        via = new PropGetFromVO();
        via.type = PropGetFromVO.Type.LiLianShop;
        via.location = "商店购买";
        typeList.Add(via);
        via = new PropGetFromVO();
        via.type = PropGetFromVO.Type.Extraction;
        via.location = "宝物抽取";
        typeList.Add(via);
        gainPath.SetFrom(vo.FragmentDropFromList, typeList);
        Show(true);
    }
    #endregion
}
