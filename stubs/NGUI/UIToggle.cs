// Stands in for the NGUI kit: UIToggle, an on/off widget; turning one on turns off the others of its group.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
	public static UIToggle current;

	static List<UIToggle> list = new List<UIToggle>();

	public List<EventDelegate> onChange = new List<EventDelegate>();
	// Toggles sharing a non-zero group form one group. At 0, the toggles beside it (same parent, other
	// names: tabs, not the cloned items of a list) form one, as the game's tab rows are built.
	public int group;
	public bool optionCanBeNone;

	bool mIsActive;

	public bool value
	{
		get { return mIsActive; }
		set
		{
			// Within a group the one that is on stays on until another is turned on.
			if (value || optionCanBeNone || !InGroup()) Set(value);
		}
	}

	protected void OnEnable() { if (!list.Contains(this)) list.Add(this); }

	protected void OnDisable() { list.Remove(this); }

	void OnClick() { if (enabled) value = !value; }

	bool SameGroup(UIToggle other)
	{
		if (other == this || other == null) return false;
		if (group != 0) return other.group == group;
		Transform parent = transform.parent;
		return other.group == 0 && parent != null && other.transform.parent == parent && other.name != name;
	}

	bool InGroup()
	{
		foreach (UIToggle t in SiblingToggles()) if (SameGroup(t)) return true;
		return false;
	}

	IEnumerable<UIToggle> SiblingToggles()
	{
		if (group != 0) return list.ToArray();
		Transform parent = transform.parent;
		List<UIToggle> found = new List<UIToggle>();
		if (parent == null) return found;
		for (int i = 0; i < parent.childCount; ++i)
		{
			UIToggle t = NGUITools.Peek<UIToggle>(parent.GetChild(i).gameObject);
			if (t != null) found.Add(t);
		}
		return found;
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state)
			foreach (UIToggle t in SiblingToggles())
				if (SameGroup(t)) t.Set(false);
		mIsActive = state;
		UIToggle prev = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = prev; }
	}
}
