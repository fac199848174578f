using UnityEngine;

/// <summary>
/// One slot of a drop reward: the item drawn as a RewardGrid on the same object, and its count.
/// </summary>
public class DropAwardGrid : BaseView
{
    private RewardGrid grid;
    private UILabel countLabel;

    public DropAwardGrid(GameObject go)
        : base(go)
    {
        grid = new RewardGrid(go);
    }

    protected override void InitStatic()
    {
        Transform count = mTrans.Find("Count");
        if (count != null)
            countLabel = count.GetComponent<UILabel>();
    }

    public void SetVO(HeroConfig vo)
    {
        grid.SetInfo(vo);
    }

    public void SetVO(FragmentConfig vo)
    {
        grid.SetInfo(vo);
    }

    public void SetVO(ZhuLingStoneConfig vo)
    {
        grid.SetInfo(vo);
    }

    public void SetVO(EquipmentConfig vo, bool isFragment = false)
    {
        grid.SetInfo(vo, isFragment);
    }

    public void SetNum(int num)
    {
        if (countLabel != null)
            countLabel.text = num > 0 ? "x" + num : string.Empty;
    }
}
