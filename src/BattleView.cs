/*
 * Battle panel view: finds the close button, wraps the Level child in a BattleLevelView, forwards
 * close clicks by name through onClickBtn, and shows the level view each time the panel is shown.
 */
using UnityEngine;

public class BattleView : BasePanel
{
    public int step;
    public StringDelegate onClickBtn;

    public BattleLevelView levelView;

    GameObject closeBtn;

    public BattleView(GameObject go) : base(go)
    {

    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;

        levelView = new BattleLevelView(mTrans.Find("Level").gameObject);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }

    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn(source.name);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow)
        {
            levelView.Show(true);
        }
    }
}
