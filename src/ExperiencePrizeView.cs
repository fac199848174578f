using UnityEngine;

/// <summary>
/// Prize popup after a chest opens: the coins of the stage just cleared (DataSource.CurrentEnemyZhen);
/// tapping the mask closes it.
/// </summary>
public class ExperiencePrizeView : BaseView
{
    public static ExperiencePrizeView Instace;

    private GameObject mask;
    public UILabel numLab;

    public ExperiencePrizeView(GameObject go)
        : base(go)
    {
        Instace = this;
    }

    protected override void InitStatic()
    {
        numLab = mTrans.Find("CoinLabel").GetComponent<UILabel>();
        mask = mTrans.Find("mask").gameObject;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(mask).onClick = btnsHander;
    }

    void btnsHander(GameObject source)
    {
        Show(false);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow && DataSource.CurrentEnemyZhen != null)
        {
            numLab.text = DataSource.CurrentEnemyZhen.Coin.ToString();
        }
    }
}
