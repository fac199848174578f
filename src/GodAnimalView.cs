/*
 * Hosts the god-beast panel with a close button and two tab views, detail and change. Show
 * reapplies currTab, and ShowTab hides both views before showing the chosen one, so only one is
 * visible.
 */
using UnityEngine;
public class GodAnimalView : BasePanel
{
    public enum Tab
    {
        Detail,
        Change,
    }

    /// <summary>
    /// Defaults to Detail and is kept across hides.
    /// </summary>
    private Tab _currTab;
    /// <summary>
    /// 当前选中的Tab
    /// </summary>
    public Tab currTab
    {
        get
        {
            return _currTab;
        }
        set
        {
            _currTab = value;
        }
    }
    public StringDelegate onClickBtn;
    GameObject closeBtn;
    public GodAnimalDetailview godAnimalDetailview;
    public GodAnimalChangeview godAnimalChangeview;
    public GodAnimalView(GameObject go) : base(go)
    {
    }


    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        godAnimalDetailview = new GodAnimalDetailview(mTrans.Find("Detail").gameObject);
        godAnimalChangeview = new GodAnimalChangeview(mTrans.Find("Change").gameObject);
		// Hidden at setup so only the detail view can be visible before the first ShowTab.
		godAnimalChangeview.Show(false);
    }
    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        AtlasGridItem item = new AtlasGridItem(itemGO, itemVO);
        item.toggleValue = false;
        return item;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }
    void OnBtnClicked(GameObject source)
    {
        // Passes the clicked name, "Btn_Close" here, to the mediator.
        if (onClickBtn != null)
            onClickBtn(source.name);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow == true)
            ShowTab(currTab);
    }
    public void ShowTab(Tab tab, object info = null)
    {
        currTab = tab;
        // Both views are hidden first, so a value outside the enum leaves nothing shown.
        godAnimalDetailview.Show(false);
		godAnimalChangeview.Show(false);
        switch (tab)
        {
            case Tab.Detail:
                godAnimalDetailview.Show(true);
                break;
            case Tab.Change:

				godAnimalChangeview.Show(true);
                break;
        }
    }
}
