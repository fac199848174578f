/*
 * Draws one stone cell with an icon, a name and a count. Its toggle is disabled both at
 * construction and whenever the cell is empty.
 */
using UnityEngine;

/// <summary>
/// 驻灵石
/// </summary>
public class ZhuLingGridItem : BaseItem
{
    // 角色图标
    private UISprite iconSprite;
    // 数量
    private UILabel count;
    // 名称
    private UILabel name;

    ZhuLingStoneConfig vo;

    public ZhuLingGridItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {
        // The toggle comes from the base item; disabling it here turns it off for every cell from
        // the start.
        if (toggle != null)
        {
            toggle.enabled = false;
        }
    }

    protected override void InitStatic()
    {
        base.InitStatic();
        iconSprite = mTrans.Find("Icon").GetComponent<UISprite>();
        Transform tempT = mTrans.Find("Count");
        if (tempT != null)
        {
            count = tempT.GetComponent<UILabel>();
        }
        tempT = mTrans.Find("Name");
        if (tempT != null)
        {
            name = tempT.GetComponent<UILabel>();
        }
    }

    protected override void UpdateItemVO(object itemVO)
    {
        vo = itemVO as ZhuLingStoneConfig;
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (vo != null)
        {
            // No frame sprite is passed, only the icon.
            UITool.SetZhuLingStoneIcon(iconSprite, null, vo);
            if (name != null)
            {
                name.text = vo.Name;
            }
            if (count != null)
            {
                // A count of zero or less leaves the label blank.
                count.text = vo.Count > 0 ? vo.Count.ToString() : string.Empty;
            }
        }
        else
        {
            // Empty slot: the toggle is turned off again and the icon is hidden.
            if (toggle != null)
            {
                toggle.enabled = false;
            }
            iconSprite.alpha = 0;
        }
    }
}
