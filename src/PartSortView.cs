/*
 * Binds five sort toggles under "Btn/", named Count, Country, Quality, Career and Fight. When a
 * toggle turns on, its name is reported through onClickBtn, and SetDefault can switch one on by
 * name.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;
using PureMVC.Interfaces;

public class PartSortView : BaseView
{
    public StringDelegate onClickBtn;
    private Dictionary<string, UIToggle> toggleBtns;
    private bool ignore;

    public PartSortView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        string[] tabs = new string[] { "Count","Country", "Quality", "Career", "Fight"};
        toggleBtns = new Dictionary<string, UIToggle>();

        for (int i = 0, len = tabs.Length; i < len; i++)
        {
            string tab = tabs[i];
            UIToggle btn = mTrans.Find("Btn/" + tab).GetComponent<UIToggle>();
            // Each toggle's name is passed as the event argument and becomes the dictionary key.
            UIChangeEvent.Add(btn, ToggleTab, tab);
            toggleBtns.Add(tab, btn);
        }
    }

    private void ToggleTab(object tab)
    {
        string index = (string)tab;
        // Checking value skips the change event raised when a toggle turns off.
        if (toggleBtns[index].value && onClickBtn != null)
        {
            onClickBtn(index);
        }
    }

    public void SetDefault(string tab)
    {
        ignore = true;
        // Names not among the five tabs are ignored.
        if (toggleBtns.ContainsKey(tab))
        {
            toggleBtns[tab].value = true;
        }
        ignore = false;
    }
}
