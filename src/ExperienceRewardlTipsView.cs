/*
 * Small popup that shows a stage's Coin reward; showTips opens it with the value, and a click on
 * the "mask" child hides it.
 */
using UnityEngine;

public class ExperienceRewardlTipsView : BaseView
{
	private GameObject mask;
    public UILabel numLab;
    
    public ExperienceRewardlTipsView(GameObject go)
        : base(go)
    {

    }

	protected override void InitStatic ()
	{
        numLab = mTrans.Find ("CoinLabel").GetComponent<UILabel> ();
		mask = mTrans.Find ("mask").gameObject;

	}
	
	protected override void AddEvent ()
	{
        MouseClickEvent.Get (mask).onClick = btnsHander;
	}

    void btnsHander (GameObject source)
    {
		Show (false);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {

        }
    }
    /// <summary>
    /// Shows the popup before writing the label, so the label is filled even when the popup was
    /// hidden.
    /// </summary>
    public void showTips(ZhenConfig config)
    {
        Show(true);
        numLab.text = config.Coin.ToString();
    }

}
