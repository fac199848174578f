using UnityEngine;

/// <summary>
/// 商品信息: what a shop item (tagged Shop_Item) shows on the tip panel when it is tapped.
/// </summary>
public class ItemInfo : MonoBehaviour
{
    public Showtips Tips;
    public int ItemNum;
    public string ItemName;
    public int ItemCost;

    public void SetInfo()
    {
        if (Tips == null)
        {
            return;
        }
        if (Tips.ImagenumLabel != null)
            Tips.ImagenumLabel.text = ItemNum.ToString();
        if (Tips.ImagenameLabel != null)
            Tips.ImagenameLabel.text = ItemName;
        if (Tips.ImagecostLabel != null)
            Tips.ImagecostLabel.text = ItemCost.ToString();
    }
}
