/*
 * Owns the pop-up's five sub-views, each built from the child object of the same name, and a Mask
 * click that reports by name. Showing the box calls ShowTab, which hides every sub-view and then
 * shows only the one for currTab, giving it data from vo first.
 */
using UnityEngine;

public class PopBoxView : BasePanel
{
    public object vo;
    public StringDelegate onClickBtn;

    public HeroMenuView heroMenu;

    public HeroSortView heroSort;

    public PartSortView partSort;

    public PartEquipSortView partEquipSort;
    public SellCardView sellCard;

    public enum Tab
    {
        HeroMenu,
        HeroSort,
        PartSort,
        PartEquipSort,
        SellCard
    }

    public PopBoxView(GameObject go)
        : base(go)
    {
    }

    public Tab currTab
    {
        get;
        set;
    }

    protected override void InitStatic()
    {
        sellCard = new SellCardView(mTrans.Find("SellCard").gameObject);
        heroMenu = new HeroMenuView(mTrans.Find("HeroMenu").gameObject);
        heroSort = new HeroSortView(mTrans.Find("HeroSort").gameObject);
        partSort = new PartSortView(mTrans.Find("PartSort").gameObject);
        partEquipSort = new PartEquipSortView(mTrans.Find("PartEquipSort").gameObject);
    }

    protected override void AddEvent()
    {
        // A click on Mask sends "Mask" through onClickBtn, and the mediator closes the box on that
        // name.
        MouseClickEvent.Get(mTrans.Find("Mask").gameObject, 1f).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow)
        {
            ShowTab(currTab);
        }
    }

    public void ShowTab(Tab tab)
    {
        currTab = tab;
        // All five sub-views are hidden first so a panel from a previous tab does not stay
        // visible.
        heroMenu.Show(false);
        partSort.Show(false);
        partEquipSort.Show(false);
        heroSort.Show(false);
        sellCard.Show(false);
        switch (tab)
        {
            case Tab.HeroMenu:
                // heroItem must be set before Show(true), because HeroMenuView reads its card id
                // while showing. A vo of another type gives null here.
                heroMenu.heroItem = vo as CardGridItem;
                heroMenu.Show(true);
                break;
            case Tab.HeroSort:
                heroSort.Show(true);
                break;
            case Tab.PartSort:
                partSort.Show(true);
                break;
            case Tab.PartEquipSort:
                partEquipSort.Show(true);
                break;
            case Tab.SellCard:
                // For the sell tab, vo must be a BagCardView.SellView. Its selected list and price
                // are copied to the sell view before it shows.
                var obj = vo as BagCardView.SellView;
                sellCard.sellList = obj.selectList;
                sellCard.price = obj.Price;
                sellCard.Show(true);
                break;
        }
    }
}
