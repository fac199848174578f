/*
 * Holds the god-beast change tab, a three-column list whose rows are built from SociatyConfig
 * data, with one change button.
 */
using UnityEngine;
/// <summary>
/// One cell of the change list; it finds its name label and icon and keeps the SociatyConfig it is
/// given.
/// </summary>
public class AnimalChangItem : BaseItem
{
    UILabel NameLab;
    UISprite Icon;
    SociatyConfig vo;
    public AnimalChangItem(GameObject go,object itemVO)
        : base(go, itemVO)
	{
	}
	protected override void InitStatic()
	{
		base.InitStatic();
        NameLab=mTrans.Find("Name").GetComponent<UILabel>();
        Icon = mTrans.Find("Icon").GetComponent<UISprite>();
	}
	protected override void UpdateItemVO(object itemVO)
	{
        // Anything that is not a SociatyConfig leaves vo null.
        vo = itemVO as SociatyConfig;
		base.UpdateItemVO(itemVO);
	}
	public override void Update()
	{
        // A non-null vo leads to no label or icon changes.
        if (vo != null)
        {

        }
	}

}
public class GodAnimalChangeview : BaseView
{
    public GameObject ChangeBtn;
	public ClipView clipView;


    public GodAnimalChangeview(GameObject go)
        : base(go)
    {
    }


    protected override void InitStatic()
    { 
        ChangeBtn = mTrans.Find("Btn_Change").gameObject;
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        // Three cells per row, with 5-unit padding.
        clipView.MaxPerLine = 3;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(ChangeBtn).onClick = OnBtnClicked;
		clipView.onClickItem = OnClickItem;
    }
	BaseItem CreateItem(GameObject itemGO, object itemVO)
	{
        AnimalChangItem item = new AnimalChangItem(itemGO, itemVO);
		return item;
	}
    void OnClickItem(BaseItem item)
    {

    }
    void OnBtnClicked(GameObject source)
    {
        // Only "Btn_Change" is matched, and that case does nothing.
        switch (source.name)
        {
            case "Btn_Change":
                break;
        }
    }
    public override void Show(bool isShow)
    {
        base.Show(isShow);
    }
}
