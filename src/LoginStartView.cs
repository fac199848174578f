/*
 * Start screen with a server button, whose label shows the current server name, and an enter-game
 * button. Both clicks are passed on by object name through onClickBtn.
 */
using UnityEngine;

public class LoginStartView : BaseView
{
    public StringDelegate onClickBtn;

    /// <summary>
    /// Write-only. The setter writes straight to the label, which is null until InitStatic has
    /// found it.
    /// </summary>
    public string currServerName
    {
        set
        {
            serverName.text = value;
        }
    }

    private GameObject serverBtn;

    private GameObject gameEnterBtn;

    private UILabel serverName;

    public LoginStartView(GameObject go)
        : base(go)
    {

    }
    protected override void InitStatic()
    {
		serverBtn = mTrans.Find ("Btn/Server").gameObject;
		gameEnterBtn = mTrans.Find ("Btn/GameEnter").gameObject;
        serverName = mTrans.Find("Btn/Server/Label").GetComponent<UILabel>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(serverBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(gameEnterBtn).onClick = OnBtnClicked;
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

        

    }
}
