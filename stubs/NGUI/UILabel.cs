// Stands in for the NGUI kit: UILabel, a text widget that keeps its text and colours.
using UnityEngine;

public class UILabel : UIWidget
{
	public Color gradientTop = Color.white;
	public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
	public Color effectColor = Color.black;

	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}
