// Stands in for the NGUI kit: UIInput, a text field; Type is the one way typed text reaches it.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public delegate char OnValidate(string text, int charIndex, char addedChar);

	public static UIInput current;

	public List<EventDelegate> onChange = new List<EventDelegate>();
	public List<EventDelegate> onSubmit = new List<EventDelegate>();
	public OnValidate onValidate;
	public int characterLimit;

	string mValue = "";
	UILabel mLabel;
	string mDefaultText = "";

	// The label that shows the text: the child named "Label", as the kit's input prefab has it.
	public UILabel label
	{
		get
		{
			if (mLabel == null)
			{
				Transform t = transform.Find("Label");
				if (t != null)
				{
					mLabel = t.GetComponent<UILabel>();
					if (mLabel != null) mDefaultText = mLabel.text;
				}
			}
			return mLabel;
		}
		set { mLabel = value; if (value != null) mDefaultText = value.text; }
	}

	public string value
	{
		get { return mValue; }
		set
		{
			value = value ?? "";
			if (mValue == value) return;
			mValue = value;
			UILabel lbl = label;
			if (lbl != null) lbl.text = mValue.Length > 0 ? mValue : mDefaultText;
			Execute(onChange);
		}
	}

	public string text { get { return value; } set { this.value = value; } }

	// Fills go's input with text as typed: each character passes onValidate and the length limit,
	// then the value changes (onChange) and is submitted (onSubmit), as on pressing Enter. False when go
	// is inactive, so it cannot be selected; an object without a UIInput is an error.
	public static bool Type(GameObject go, string text)
	{
		if (!NGUITools.GetActive(go)) return false;
		UIInput input = go.GetComponent<UIInput>();
		if (input == null) throw new System.ArgumentException(go.name + " has no UIInput");
		StringBuilder sb = new StringBuilder();
		foreach (char c in text ?? "")
		{
			if (input.characterLimit > 0 && sb.Length >= input.characterLimit) break;
			char ch = input.onValidate != null ? input.onValidate(sb.ToString(), sb.Length, c) : c;
			if (ch != '\0') sb.Append(ch);
		}
		UICamera.selectedObject = go;
		input.value = sb.ToString();
		input.Execute(input.onSubmit);
		return true;
	}

	void Execute(List<EventDelegate> list)
	{
		UIInput prev = current;
		current = this;
		try { EventDelegate.Execute(list); }
		finally { current = prev; }
	}
}
