/*
 * Registration panel with account, password and repeated-password inputs, plus register and login
 * buttons. Clicks on either button are passed on by GameObject name through onClickBtn. The inputs
 * are public so the listener can read the entered values.
 */
using UnityEngine;

public class RegisterAccountView : BaseView
{
    public StringDelegate onClickBtn;

    public UIInput account;

    public UIInput password;

    public UIInput passwordRepeat;

    private GameObject registerBtn;

    private GameObject loginBtn;

    public RegisterAccountView(GameObject go)
        : base(go)
    {

    }
    protected override void InitStatic()
    {
        registerBtn = mTrans.Find("Btn/Register").gameObject;
        loginBtn = mTrans.Find("Btn/Login").gameObject;
        account = mTrans.Find("Account/Input").GetComponent<UIInput>();
        password = mTrans.Find("Password/Input").GetComponent<UIInput>();
        passwordRepeat = mTrans.Find("PasswordRepeat/Input").GetComponent<UIInput>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(registerBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(loginBtn).onClick = OnBtnClicked;
    }

    /// <summary>
    /// Does nothing when no listener is attached.
    /// </summary>
    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
    }
}
