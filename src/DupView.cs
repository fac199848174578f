/*
 * Dungeon panel with two toggled tabs and a prize view that opens over the tower tab. Tab clicks
 * go through ToggleTab, which sends OPEN_DUP rather than switching directly. ShowTab does the
 * switch, storing currTab, showing one tab view and turning its toggle on. Showing the panel
 * replays currTab, and hiding it hides all three views.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

/// <summary>
/// 副本界面: the tower and the time-limited dungeons, one tab each; the tower prize shows over the
/// tower tab.
/// </summary>
public class DupView : BasePanel
{
    public enum Tab
    {
        PataDup,
        TimeLimitDup,
        DupPrize,
    }

    public StringDelegate onClickBtn;
    public Tab currTab;
    public NewPataDupView newPataDupView;
    public NewLitmitDupView newLitmitDupView;
    public DupPrizeView dupPrizeView;
    /// <summary>
    /// Holds only the two real tabs; DupPrize has no toggle, so any code that indexes this by tab
    /// must handle DupPrize first.
    /// </summary>
    public Dictionary<Tab, UIToggle> tabToggle;

    private GameObject closeBtn;

    public DupView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        tabToggle = new Dictionary<Tab, UIToggle>();
        tabToggle.Add(Tab.PataDup, mTrans.Find("TabBtn/PataDup").GetComponent<UIToggle>());
        tabToggle.Add(Tab.TimeLimitDup, mTrans.Find("TabBtn/TimeLimitDup").GetComponent<UIToggle>());
        newPataDupView = new NewPataDupView(mTrans.Find("Tab/PataDup").gameObject);
        newLitmitDupView = new NewLitmitDupView(mTrans.Find("Tab/TimeLimitDup").gameObject);
        dupPrizeView = new DupPrizeView(mTrans.Find("DupPrize").gameObject);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        UIChangeEvent.Add(tabToggle[Tab.PataDup], ToggleTab, Tab.PataDup);
        UIChangeEvent.Add(tabToggle[Tab.TimeLimitDup], ToggleTab, Tab.TimeLimitDup);
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn(source.name);
    }

    /// <summary>
    /// A tab is asked for through OPEN_DUP, so its unlock is checked as on any opening; a locked
    /// tab leaves the current one selected.
    /// </summary>
    private void ToggleTab(object tab)
    {
        Tab key = (Tab)tab;
        // Ignores the off event of the toggle being left and a click on the tab already shown.
        if (!tabToggle[key].value || currTab == key)
        {
            return;
        }
        Facade.Instance.SendNotification("OPEN_DUP", key);
        // If OPEN_DUP has not made key current by the time it returns, the old toggle is switched
        // back on; ContainsKey skips this when currTab is DupPrize.
        if (currTab != key && tabToggle.ContainsKey(currTab))
        {
            tabToggle[currTab].value = true;
        }
    }

    public void ShowTab(Tab tab)
    {
        // DupPrize returns before currTab is set, so the tab underneath the prize stays current.
        if (tab == Tab.DupPrize)
        {
            dupPrizeView.Show(true);
            return;
        }
        currTab = tab;
        newPataDupView.Show(tab == Tab.PataDup);
        newLitmitDupView.Show(tab == Tab.TimeLimitDup);
        if (!tabToggle[tab].value)
        {
            tabToggle[tab].value = true;
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            // The prize opens over the tower.
            if (currTab == Tab.DupPrize)
            {
                ShowTab(Tab.PataDup);
                ShowTab(Tab.DupPrize);
            }
            else
            {
                ShowTab(currTab);
            }
        }
        else
        {
            newPataDupView.Show(false);
            newLitmitDupView.Show(false);
            dupPrizeView.Show(false);
        }
    }
}
