/*
 * Builds the account login panel. InitStatic caches the register and login buttons, the
 * remember-me toggle and the two input fields. AddEvent sends both button clicks to one handler,
 * which passes the clicked object's name to onClickBtn. Showing the panel refills the inputs from
 * PlayerPrefs.
 */
using UnityEngine;
using PureMVC.Patterns;
using PureMVC.Interfaces;



	
	
public class AccountLoginView : BaseView
{

    /// <summary>
    /// Receives the clicked button's GameObject name, so a listener tells the buttons apart by
    /// their scene names "Register" and "Login".
    /// </summary>
    public StringDelegate onClickBtn;

 

    public UIInput account;

    public UIInput password;

    public UIToggle rememberMe;

    private GameObject registerBtn;

    private GameObject loginBtn;

    public AccountLoginView(GameObject go)
        : base(go)
    {

    }

    protected override void InitStatic()
    {
        registerBtn = mTrans.Find("Btn/Register").gameObject;
        loginBtn = mTrans.Find("Btn/Login").gameObject;
        rememberMe = mTrans.Find("Btn/RememberMe").GetComponent<UIToggle>();
        account = mTrans.Find("Account/Input").GetComponent<UIInput>();
        password = mTrans.Find("Password/Input").GetComponent<UIInput>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(registerBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(loginBtn).onClick = OnBtnClicked;
    }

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
        if (isShow)
        {
            // Only the "Account" key is checked; the stored password is read along with it. When
            // no account is saved, both fields are cleared so earlier text does not stay on a
            // later show.
            if (PlayerPrefs.HasKey("Account"))
            {
                account.value = PlayerPrefs.GetString("Account");
                password.value = PlayerPrefs.GetString("Password");
            }
            else 
            {
                account.value = string.Empty;
                password.value = string.Empty;
            }
        }
    }
}
