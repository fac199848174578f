/*
 * Shows one shared tips box on a center panel. TipsBoxView.Instance builds it lazily from the
 * "TipsBox" object. ShowTab fills the label and moves the box to a fixed spot for the chosen tab,
 * and a click on its background hides it again. TipsBoxMediator only names the box and puts it on
 * the second UI layer.
 */
using UnityEngine;

public class TipsBoxMediator : BaseMediator
{
    public const string MEDIATORNAME = "TIPSBOXMEDIATOR";
    public TipsBoxView view;
    public TipsBoxMediator() : base(MEDIATORNAME)
    {
        _uiLayer = UIManager.Layer.Second;
    }
}

public class TipsBoxView : BasePanel
{
    public enum Tab
    {
        strength,
        coin,
        gold
    }

    /// <summary>
    /// Created on the first read of Instance and reused after that; the click handler hides this
    /// shared object.
    /// </summary>
    private static TipsBoxView instance;

    private UILabel label;

    private GameObject bg;

    public TipsBoxView(GameObject go)
        : base(go)
    {
    }

    public static TipsBoxView Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TipsBoxView(UITool.FindUIGameObject("TipsBox", UITool.PanelType.Center));
            }

            return instance;
        }

    }

    public Tab curTab { get; set; }

    public Vector3 Pos { get; set; } 
    protected override void InitStatic()
    {
        label = mTrans.Find("BG/Label").GetComponent<UILabel>();
        bg = mTrans.Find("BG").gameObject;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(bg).onClick = OnBtnClick;
    }

    private void OnBtnClick(GameObject ob)
    {
        instance.Show(false);
    }

    /// <summary>
    /// The box's position comes from fixed per-tab coordinates, not from pos, which is only stored
    /// so Show(true) can replay the same call.
    /// </summary>
    public void ShowTab(Tab tab, Vector3 pos)
    {
        // Calls base.Show and not the override, because the override calls ShowTab and would
        // recurse without end.
        base.Show(true);
        Pos = pos;

        curTab = tab;
        switch (tab)
        {
            case Tab.strength:
                label.text = "体力";
                mTrans.localPosition = new Vector3(-40, 264, 0);
                break;
            case Tab.coin:
                label.text = "金钱";
                mTrans.localPosition = new Vector3(-370, 264, 0);
                break;
            case Tab.gold:
                label.text = "元宝";
                mTrans.localPosition = new Vector3(-204, 264, 0);
                break;
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            ShowTab(curTab, Pos);
        }
    }
}
