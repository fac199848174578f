/*
 * Holds the player panel's labels and head card item, all found under the Toggle child. SetData
 * fills them, and upFight can be called on its own to refresh fighting power.
 */
using UnityEngine;

public class PlayerInfoView : BasePanel
{
    public CardGridItem heroItem;
    private UILabel levelLabel;
    private UILabel fightLabel;
    private UILabel vipLabel;
    private UILabel nickLabel;
    private int step;
    private float barValue;

    public PlayerInfoView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        Transform parent = mTrans.Find("Toggle");
        heroItem = new CardGridItem(parent.gameObject, null);
        fightLabel = parent.Find("Label/Fight").GetComponent<UILabel>();
        levelLabel = parent.Find("Label/Nick/Level").GetComponent<UILabel>();
        vipLabel = parent.Find("Label/Vip").GetComponent<UILabel>();
        nickLabel = parent.Find("Label/Nick").GetComponent<UILabel>();
    }

    protected override void AddEvent()
    {
    }

    public void SetData(string nick, double exp, double expMax, int level, int vip)
    {
        // This is float division: 250 exp of 1000 gives 0.25. An expMax of 0 yields Infinity or
        // NaN rather than an exception.
        barValue = (float)exp / (float)expMax;

        levelLabel.text = "Lv." + level.ToString();
        upFight();
        vipLabel.text = vip.ToString();
        nickLabel.text = nick;
    }

    public void upFight()
    {
        // Fighting power is read fresh on each call instead of being passed in.
        fightLabel.text = (UIDataManager.Instance.GetMyFighting()).ToString();
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow)
        {
        }
    }
}
