/*
 * Turns six sort toggles into string events. Each toggle under Btn is registered with its own
 * name, and ToggleTab reports that name through onClickBtn only when the toggle is now on.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroSortView : BaseView
{
    public StringDelegate onClickBtn;
    public Dictionary<string, UIToggle> toggleBtns;
    private bool ignore;
    public HeroSortView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        string[] arrName = { "CollectTime", "Country", "Quality", "Career", "Fight", "Attack" };
        toggleBtns = new Dictionary<string, UIToggle>();
        for (int i = 0, imax = arrName.Length; i < imax; i++)
        {
            string name = arrName[i];
            UIToggle toggle = mTrans.Find("Btn/" + name).GetComponent<UIToggle>();
            // These names must match HeroCardSortType names, because PopBoxMediator passes
            // type.ToString() to SetDefault.
            UIChangeEvent.Add(toggle, ToggleTab, name);
            toggleBtns.Add(name, toggle);
        }
    }

    private void ToggleTab(object tab)
    {
        if (ignore)
        {
            return;
        }
        string tName = tab as string;
        if (toggleBtns[tName].value && onClickBtn != null)
        {
            onClickBtn(tName);
        }
    }


    /// <summary>
    /// 设置默认选中的排序方式
    /// </summary>
    public void SetDefault(string tab)
    {
        // ignore blocks ToggleTab while the default is set in code, so opening the box does not
        // count as a user choice. An unknown tab name changes nothing.
        ignore = true;
        if (toggleBtns.ContainsKey(tab))
        {
            toggleBtns[tab].value = true;
        }
        ignore = false;
    }
}
