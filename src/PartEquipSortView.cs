/*
 * Binds the "Count" and "Quality" toggles under "Btn/" to one handler. It reports the tab name to
 * onClickBtn when a toggle turns on, and lets callers switch a known tab on.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class PartEquipSortView : BaseView
{
    public StringDelegate onClickBtn;
    private Dictionary<string, UIToggle> toggleBtns;
    private bool ignore;

    public PartEquipSortView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        string[] tabs = new string[] { "Count","Quality", };
        toggleBtns = new Dictionary<string, UIToggle>();

        for (int i = 0, len = tabs.Length; i < len; i++)
        {
            string tab = tabs[i];
            UIToggle btn = mTrans.Find("Btn/" + tab).GetComponent<UIToggle>();
            // The tab name is the event argument, so ToggleTab knows which toggle changed.
            UIChangeEvent.Add(btn, ToggleTab, tab);
            toggleBtns.Add(tab, btn);
        }
    }

    private void ToggleTab(object tab)
    {
        string index = (string)tab;
        // Turning a toggle off also raises the change event, so only the toggle being switched on
        // is reported.
        if (toggleBtns[index].value && onClickBtn != null)
        {
            onClickBtn(index);
        }
    }

    public void SetDefault(string tab)
    {
        ignore = true;
        // Unknown tab names are silently ignored.
        if (toggleBtns.ContainsKey(tab))
        {
            toggleBtns[tab].value = true;
        }
        ignore = false;
    }
}
