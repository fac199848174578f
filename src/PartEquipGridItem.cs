/*
 * Draws one equipment-fragment cell. InitStatic looks up the widgets, UpdateItemVO stores the
 * EquipmentConfig, and Update shows the name, the icon, the held count against the combine count,
 * and a progress bar. Its check button opens the acquisition popup stored in
 * PartEquipView.partGetFrom. A null config shows an empty slot.
 */
using UnityEngine;

/// <summary>
/// 装备碎片
/// </summary>
public class PartEquipGridItem : BaseItem
{
    // 角色图标
    private UISprite iconSprite;
    // 角色头像框
    public UISprite iconBg;
    // 数量
    private UILabel countLabel;
    // 名称
    private UILabel name;
    // 数量进度条
    private UISlider countProgressbar;

    //查看按钮
    private GameObject CheckBtn;

    //显示的vo
    EquipmentConfig vo;


    public PartEquipGridItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {

    }

    protected override void InitStatic()
    {
        base.InitStatic();
        // Icon is required; the other children are optional at lookup.
        iconSprite = mTrans.Find("Icon").GetComponent<UISprite>();
        Transform tempT = mTrans.Find("Count");
        if (tempT != null)
        {
            countLabel = tempT.GetComponent<UILabel>();
        }

        tempT = mTrans.Find("IconBg");
        if (tempT != null)
        {
            iconBg = tempT.GetComponent<UISprite>();
        }
        tempT = mTrans.Find("Name");
        if (tempT != null)
        {
            name = tempT.GetComponent<UILabel>();
        }

        tempT = mTrans.Find("ProgressBar");
        if (tempT != null)
        {
            countProgressbar = tempT.GetComponent<UISlider>();
        }
        tempT = mTrans.Find("CheckBtn");
        if (tempT != null)
        {
            this.CheckBtn = tempT.gameObject;
            MouseClickEvent.Get(CheckBtn).onClick = ChekHander;
        }
    }

    void ChekHander(GameObject source)
    {
        // The catch-all fragment gets no acquisition popup.
        if (vo.Name != "万能碎片")
        {
            PartEquipView.partGetFrom.ShowGet(vo);
        }
    }

    protected override void UpdateItemVO(object itemVO)
    {
        // A value that is not an EquipmentConfig leaves vo null and yields an empty slot.
        vo = itemVO as EquipmentConfig;
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (vo != null)
        {
            // The label is the equipment name followed by a fixed suffix.
            name.text = vo.Name + "碎片";
            UITool.SetEquipIcon(iconSprite, iconBg, vo);
            // No fragment entry counts as zero held.
            int count = vo.fragment == null ? 0 : vo.fragment.Count;
            if (countLabel != null)
            {
                countLabel.text = count + "/" + vo.CombineCount;
            }
            if (countProgressbar != null)
            {
                // For example, 3 held of 10 needed fills the bar to 0.3.
                float val = (float)count / (float)vo.CombineCount;
                countProgressbar.value = val;
            }
        }
        else
        {
            // Empty slot: the icon is hidden and the frame is reset to the kuang1 sprite.
            iconSprite.alpha = 0;
            if (iconBg != null)
            {
                iconBg.spriteName = "kuang1";
            }
        }
    }
}
