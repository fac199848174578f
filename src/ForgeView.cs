/*
 * Wraps the forge panel. InitStatic finds the close button and builds the CardEvolveView page.
 * Clicks on the close button are passed on by name through onClickBtn, so the owner decides what
 * happens. ShowTab switches the page and loads a card into it.
 */
using UnityEngine;

/// <summary>
/// 锻造界面: the forge screen, holding the evolve page; a card given on opening becomes its main card.
/// </summary>
public class ForgeView : BasePanel
{
    public enum Tab
    {
        Evolve,
    }

    public StringDelegate onClickBtn;
    public CardEvolveView evolveView;
    public Tab currTab;

    private GameObject closeBtn;

    public ForgeView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        evolveView = new CardEvolveView(mTrans.Find("Evolve").gameObject);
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

    public void ShowTab(Tab tab, HeroConfig vo)
    {
        currTab = tab;
        evolveView.Show(tab == Tab.Evolve);
        if (tab == Tab.Evolve && vo != null)
        {
            evolveView.mainCard.ResetItemVO(vo);
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        // Hiding the panel hides the evolve page too, and only ShowTab turns it back on.
        if (!isShow)
        {
            evolveView.Show(false);
        }
    }
}
