/*
 * Setup loads the card and fades it in. MyClick fades it back out once, and IsAction ignores
 * clicks that come before Setup or after the first one.
 */
using UnityEngine;
using static DataSource;

public class ShowFightCard : MonoBehaviour
{
    public CardMsLoad CardMsLoad;
    public UIPanel MyPanel;

    public TweenAlpha MyTweenAlpha;


    public bool IsAction = false;
	
	public void Setup(DropFightCard info)
    {
		CardMsLoad.Setup(info.MyHeroConfig,false,true);
		CardMsLoad.gameObject.SetActive(true);
        MyTweenAlpha.PlayForward();
        IsAction = true;
    }
	
	public void MyClick()
    {
		if(!IsAction) 
		{
			return;	
		}
		IsAction = false;
        MyTweenAlpha.PlayReverse();
    }
}
