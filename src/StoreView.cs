/*
 * Builds the store panel's close button, three tab toggles and the get-card tab view. Close clicks
 * are forwarded, by the button's object name, to whatever handler is set in onClickBtn. Showing
 * the panel shows the stored tab and switches its toggle on.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreView : BasePanel
{
    public enum Tab
    {
        GetCard,
        Prop,
        Recharge
    }
	
    public StringDelegate onClickBtn;
	
    public Dictionary<Tab, UIToggle> tabToggle;
    public StoreGetCardView cardView;
	
    GameObject closeBtn;
    int step = 0;
    GameObject guide;




    public StoreView(GameObject go) : base(go)
    {
    }
	
    public Tab currTab
    {
        get; set;
    }
	
    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
		
        tabToggle = new Dictionary<Tab, UIToggle>();
        tabToggle.Add(Tab.GetCard, mTrans.Find("TabBtns/GetCard").GetComponent<UIToggle>());
        tabToggle.Add(Tab.Prop, mTrans.Find("TabBtns/Prop").GetComponent<UIToggle>());
        tabToggle.Add(Tab.Recharge, mTrans.Find("TabBtns/Recharge").GetComponent<UIToggle>());
		
        GameObject tabGO = mTrans.Find("Tab/GetCard").gameObject;
        cardView = new StoreGetCardView(tabGO);
    }
	
    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn, 1).onClick = OnBtnClicked;
		
        UIChangeEvent.Add(tabToggle[Tab.GetCard], ToggleTab, Tab.GetCard);
        UIChangeEvent.Add(tabToggle[Tab.Prop], ToggleTab, Tab.Prop);
        UIChangeEvent.Add(tabToggle[Tab.Recharge], ToggleTab, Tab.Recharge);
    }
	
    void OnBtnClicked(GameObject source)
    {
        // The clicked object's name is passed on, and the mediator matches it against "Btn_Close".
        if (onClickBtn != null)
            onClickBtn(source.name);

    }
	
    void ToggleTab(object tab)
    {
        Tab curTab = (Tab) tab;
        // Skips toggles switching off and the tab already current, such as when Show sets the
        // toggle after calling ShowTab.
        if (tabToggle[curTab].value && currTab != curTab)
        {
            ShowTab(curTab);
        }
    }
	
    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            ShowTab(currTab);
            if (tabToggle.ContainsKey(currTab))
            {
                tabToggle[currTab].value = true;
            }
        }
    }
	
    public void ShowTab(Tab tab)
    {
        // Whatever the tab, only the get-card view is shown; the tab value is just recorded.
        currTab = tab;
        cardView.Show(true);
    }
}
