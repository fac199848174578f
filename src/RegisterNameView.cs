/*
 * Role naming screen with sex buttons, a random-name button, a login button and a name input that
 * rejects spaces. Choosing a sex writes it to UIDataManager's role and draws a new random name,
 * and each show also fills in a random name. Sex and login clicks are also passed on by name to
 * onClickBtn.
 */
using UnityEngine;
using System.Collections.Generic;

public class RegisterNameView : BaseView
{
    public StringDelegate onClickBtn;

    public UIInput name;

    private GameObject randomNameBtn;

    private GameObject loginBtn;
    public GameObject man;
    public GameObject female;

    private List<string> nameList;

    public RegisterNameView(GameObject go)
        : base(go)
    {
        nameList = new List<string>();

    }
    protected override void InitStatic()
    {
        man = mTrans.Find("Sex/Man").gameObject;
        female = mTrans.Find("Sex/Female").gameObject;
        randomNameBtn = mTrans.Find("Btn/RandomName").gameObject;
        loginBtn = mTrans.Find("Btn/Login").gameObject;
        name = mTrans.Find("Name/Input").GetComponent<UIInput>();
        name.onValidate = Validate;
    }

    /// <summary>
    /// NGUI onValidate hook. Returning '\0' drops the typed character, so spaces never enter the
    /// name, while every other character passes unchanged.
    /// </summary>
    private char Validate(string text, int pos, char ch)
    {
        if (ch == ' ')
        {
            return '\0';
        }
        return ch;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(man).onClick = OnBtnClicked;
        MouseClickEvent.Get(female).onClick = OnBtnClicked;
        MouseClickEvent.Get(randomNameBtn).onClick = OnRandomNameBtnClicked;
        MouseClickEvent.Get(loginBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        // Sex is updated before the listener runs, so the listener already sees the new value.
        // Random-name clicks use their own handler and never reach the listener.
        switch (source.name)
        {
            case "Man":
                changeSex(true);
                break;

            case "Female":
                changeSex(false);
                break;
        }

        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    private void OnRandomNameBtnClicked(GameObject source)
    {
        RandomRoleName();
    }



    private void changeSex(bool value)
    {
        UIDataManager.Instance.role.Sex = value;
        
        RandomName.ClearNames();
        RandomName.GetName(name);

    }

    private void RandomRoleName() 
    {

        RandomName.GetName(name);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            RandomRoleName();
        }
        
    }
}
