/*
 * Backs a guild skill upgrade panel. InitStatic finds four buttons under Btn, and AddEvent routes
 * all of them to OnBtnClick, which passes the clicked object's name to whoever set onClickBtn. The
 * cost and level values sit in public fields and properties for the caller to fill.
 */
using UnityEngine;
public class GuildSkillUpgradeView : BaseView
{
    public StringDelegate onClickBtn;
    public object vo;
    public int Gold = 0;//消耗金币
    public int Yuan = 0;//消耗魂晶


    private UISlider m_Num;
    private GameObject Btn_TenGold;
    private GameObject Btn_TenYuan;
    private GameObject Btn_HundredYuan;
    private GameObject Btn_ThousandYuan;
    private float sliderValue;
    private int upgradeLevel;
    public GuildSkillUpgradeView(GameObject go) : base(go) { }


    // 升级花费
    public int account
    {
        // account reads and writes the same Gold field, so setting either one changes both.
        get { return Gold; }
        set { Gold = value; }
    }

    //技能内政提升
    public float slider_value
    {
        get { return sliderValue; }
        set { sliderValue = value; }
    }

    // 升级等级
    public int level
    {
        get { return upgradeLevel; }
        set { upgradeLevel = value; }
    }




    protected override void InitStatic()
    {
        Btn_TenGold = mTrans.Find("Btn/Button1").gameObject;
        Btn_TenYuan = mTrans.Find("Btn/Button2").gameObject;
        Btn_HundredYuan = mTrans.Find("Btn/Button3").gameObject;
        Btn_ThousandYuan = mTrans.Find("Btn/Button4").gameObject;

    }
    protected override void AddEvent()
    {
        MouseClickEvent.Get(Btn_TenGold, 1f).onClick = OnBtnClick;
        MouseClickEvent.Get(Btn_TenYuan, 1f).onClick = OnBtnClick;
        MouseClickEvent.Get(Btn_HundredYuan, 1f).onClick = OnBtnClick;
        MouseClickEvent.Get(Btn_ThousandYuan, 1f).onClick = OnBtnClick;
    }
    private void OnBtnClick(GameObject button)
    {
        if (onClickBtn != null)
        {
            // The listener gets only the button's GameObject name, such as Button1, so renaming a
            // button in the scene changes what the listener must match.
            onClickBtn(button.name);
        }
    }
}
