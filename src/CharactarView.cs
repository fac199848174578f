using UnityEngine;

/// <summary>
/// 武将背包界面: the hero card bag with its close button. Package is the plain opening from the main
/// menu; Bag is the opening that comes to work on a card (strengthen, evolve, sell).
/// </summary>
public class CharactarView : BasePanel
{
    public enum Tab
    {
        Package,
        Bag,
    }

    public StringDelegate onClickBtn;
    public BagCardView bagView;
    public Tab currTab;
    /// <summary>
    /// The body of the notification that opened the screen.
    /// </summary>
    public object vo;

    private GameObject closeBtn;

    public CharactarView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        bagView = new BagCardView(mTrans.Find("Bag").gameObject);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn(source.name);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        bagView.Show(isShow);
    }
}
