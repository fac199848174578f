/*
 * Wraps the activation-code panel. It finds the input field and its one button, and reports a
 * button click by passing the button's object name to onClickBtn. The listener reads the entered
 * code from inputLab.
 */
using UnityEngine;

public class ActivationCodeView : BaseView
{
    public UIInput inputLab;

    public GameObject btn;

    public StringDelegate onClickBtn;

    public ActivationCodeView(GameObject go) : base(go)
    {

    }
    protected override void InitStatic()
    {
        btn = mTrans.Find("Btn/ActivationCodBtn").gameObject;
        inputLab = mTrans.Find("Input_Description").GetComponent<UIInput>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(btn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }
}
