/*
 * Shows the system panel, with a settings section built from its Setting child. A click on the
 * close button sends that button's GameObject name through onClickBtn, so the panel's owner
 * decides what the click does.
 */
using PureMVC.Interfaces;
using UnityEngine;
using PureMVC.Patterns;
using Holoville.HOTween;

public class SystemView : BasePanel
{
    public StringDelegate onClickBtn;
    public SystemSettingView settingView;
    private GameObject closeBtn;
    public SystemView(GameObject go)
        : base(go)
    {
	}
    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        GameObject goSetting = mTrans.Find("Setting").gameObject;
        settingView = new SystemSettingView(goSetting);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }
}
