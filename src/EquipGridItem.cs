/*
 * Grid cell that shows one equipment config: name, owned count, a "+N" suffix tag, the description
 * and the icon. It accepts either an EquipmentBag, which is resolved to its config, or an
 * EquipmentConfig directly. Every child widget is optional.
 */
using UnityEngine;

public class EquipGridItem : BaseItem
{
    public EquipmentBag vo;
    public EquipmentConfig configVO;

    private UILabel nameLabel;
    private UILabel detailLabel;
    private UILabel countLabel;
    private UILabel tipsLabel;
    private UISprite iconSprite;
    private UISprite iconBg;
    private UISprite tipsSprite;

    public EquipGridItem(GameObject go, object itemVO)
        :base(go, itemVO)
    {

    }

    protected override void InitStatic()
    {
        base.InitStatic();
        // A missing child leaves its field null, and Update then skips that widget.
        Transform t = mTrans.Find("Icon");
        if (t != null)
        {
            iconSprite = t.GetComponent<UISprite>();
        }
        t = mTrans.Find("IconBg");
        if (t != null)
        {
            iconBg = t.GetComponent<UISprite>();
        }
        t = mTrans.Find("TipSp");
        if (t != null)
        {
            tipsSprite = t.GetComponent<UISprite>();
        }
        t = mTrans.Find("Name");
        if (t != null)
        {
            nameLabel = t.GetComponent<UILabel>();
        }
        t = mTrans.Find("Detail");
        if (t != null)
        {
            detailLabel = t.GetComponent<UILabel>();
        }
        t = mTrans.Find("Count");
        if (t != null)
        {
            countLabel = t.GetComponent<UILabel>();
        }
        t = mTrans.Find("Tips");
        if (t != null)
        {
            tipsLabel = t.GetComponent<UILabel>();
        }
    }

    protected override void UpdateItemVO(object itemVO)
    {
        // A null item leaves vo and configVO holding the previous values.
        if (itemVO != null)
        {
            // This is an exact type comparison, so only EquipmentBag itself goes through
            // GetEquipmentConfig. Any other type is cast to EquipmentConfig, which gives null when
            // it does not match, and Update then draws nothing.
            if (itemVO.GetType() == typeof(EquipmentBag))
            {
                vo = itemVO as EquipmentBag;
                configVO = vo.GetEquipmentConfig();
            }
            else
            {
                vo = null;
                configVO = itemVO as EquipmentConfig;
            }
        }
        base.UpdateItemVO(itemVO);
    }

    #region Update View

    public override void Update()
    {
        if (configVO != null)
        {
            if (tipsSprite != null)
            {
                tipsSprite.alpha = 0;
            }
            if (nameLabel != null)
            {
                nameLabel.text = configVO.Name.ToString();
            }
            if (countLabel != null)
            {
                // The count is wrapped in NGUI color markup: [aaff00] sets the color and [-]
                // restores it.
                countLabel.text = "已拥有：[aaff00]" + configVO.count + "[-]";
            }
            if (tipsLabel != null)
            {
                // Shows the name's text from its last '+' onward. For example, "Sword+3" shows
                // "+3", and a name without '+' shows an empty tag.
                int index = configVO.Name.LastIndexOf('+');
                tipsLabel.text = (index != -1) ? configVO.Name.Substring(index) : string.Empty;
            }
            if (detailLabel != null)
            {
                // Each semicolon in the description becomes its own line.
                string text = configVO.Desc.Replace(";", "\n");
                detailLabel.text = "[aaff00]" + text + "[-]";
            }
            UITool.SetEquipIcon(iconSprite, iconBg, configVO);
        }
    }
    #endregion
}
