/*
 * Root view of the activity window. It looks up six tab buttons, two slide buttons and a close
 * button, builds one sub-view per content area, and forwards every click to onClickBtn as the
 * clicked object's name. showVipTapy picks which content sub-view is visible, while creatActivity,
 * InitTiliView and creatSeven hand server lists to the sub-views. The list given to creatActivity
 * is kept in data and reused when the stamina tab is filled later, so creatActivity has to run
 * first for that tab to show entries.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System;
using System.Collections.Generic;

public class NewActivityPanel : BasePanel
{
    /// <summary>
    /// Tab identifiers stored by the mediator; the values run from 0 to 5.
    /// </summary>
    public enum NewActivityType
    {
        ONE = 0,
        TWO,
        THREE,
        FOUR,
        FIVE,
        SXS

    }
    public StringDelegate onClickBtn;

    private NewActivityActivation newActivityActivation;
    public NewfirstPunch newfirstPunch;
    public NewLevelbg newLevelbg;
    public NewQiRi newQiRi;
    NewTili newTili;
    public NewLeiJi newLeiJi;


    /// <summary>
    /// These objects' names matter: OnBtnClicked forwards each name, and the mediator switches on
    /// those exact strings.
    /// </summary>
    GameObject leftBtn, rightBtn, closeBtn, itemfirstPunchBtn, itemtiliBtn, itemlevelBtn, itemqiriBtn, itemjihuomaBtn, itemleijiBtn;
    public GameObject panel;
    GameObject go1, go2, go3, go4,go5,go6;
    int curTime;

    public GameObject sprite_red;

    private List<ActivityConfig> data = null;
    private List<SevenActivityListConfig> dataSeven = null;
    public NewActivityPanel(GameObject go)
        : base(go)
    {

    }
    protected override void InitStatic()
    {
        //关闭按钮
        closeBtn = mTrans.Find("Btn_Close").gameObject;


        //六个按钮
        itemfirstPunchBtn = mTrans.Find("Panel/item_firstPunch/Btn_firstPunch").gameObject;
        itemtiliBtn = mTrans.Find("Panel/item_tili/Btn_tili").gameObject;
        itemlevelBtn = mTrans.Find("Panel/item_level/Btn_level").gameObject;
        itemqiriBtn = mTrans.Find("Panel/item_qiri/Btn_qiri").gameObject;
        itemjihuomaBtn = mTrans.Find("Panel/item_jihuoma/Btn_jihuoma").gameObject;
        itemleijiBtn = mTrans.Find("Panel/item_leiji/Btn_leiji").gameObject;
        

        //滑动
        leftBtn = mTrans.Find("Button_Left").gameObject;
        rightBtn = mTrans.Find("Button_Right").gameObject;

        //六个Itme
        go1 = mTrans.Find("firstPunch").gameObject;
        go2 = mTrans.Find("Activation").gameObject;
        go3 = mTrans.Find("tili").gameObject;
        go4 = mTrans.Find("levelbg").gameObject;
        go5 = mTrans.Find("qiri").gameObject;
        go6 = mTrans.Find("leiji").gameObject;
        panel = mTrans.Find("Panel").gameObject;
        // The red dot on the stamina button, also handed to NewTili below through a second lookup
        // of the same path.
        sprite_red = mTrans.Find("Panel/item_tili/Btn_tili/Sprite_red").gameObject;
        newActivityActivation = new NewActivityActivation(go2);
        newfirstPunch = new NewfirstPunch(go1);
        newLevelbg = new NewLevelbg(go4);
        newQiRi = new NewQiRi(go5);
        newTili = new NewTili(go3);
        newLeiJi = new NewLeiJi(go6);
        newTili.SetTIleTIps(mTrans.Find("Panel/item_tili/Btn_tili/Sprite_red").gameObject);
        // Runs only after all six sub-views exist, because it calls Show on each; the window
        // starts on the first-punch content.
        showVipTapy(0);
    }



    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(itemfirstPunchBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(itemtiliBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(itemlevelBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(itemqiriBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(itemjihuomaBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(itemleijiBtn).onClick = OnBtnClicked;

        MouseClickEvent.Get(leftBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(rightBtn).onClick = OnBtnClicked;
        
    }
    void OnBtnClicked(GameObject source)
    {
        // Clicks that arrive before a handler is assigned are dropped.
        if (onClickBtn != null)
        {
            onClickBtn.Invoke(source.name);
        }
    }

    /// <summary>
    /// Shows exactly one area: 0 NewfirstPunch, 1 NewTili, 2 NewLevelbg, 3 NewQiRi, 4
    /// NewActivityActivation, 5 NewLeiJi; any other value changes nothing.
    /// </summary>
    public void showVipTapy(int lab)
    {
        switch (lab)
        {
            case 0:
                newfirstPunch.Show(true);
                newActivityActivation.Show(false);
                newLevelbg.Show(false);
                newQiRi.Show(false);
                newTili.Show(false);
                newLeiJi.Show(false);
                break;
            case 1:
                newfirstPunch.Show(false);
                newActivityActivation.Show(false);
                newLevelbg.Show(false);
                newQiRi.Show(false);
                newTili.Show(true);
                newLeiJi.Show(false);
                break;
            case 2:
                newfirstPunch.Show(false);
                newActivityActivation.Show(false);
                newLevelbg.Show(true);
                newQiRi.Show(false);
                newTili.Show(false);
                newLeiJi.Show(false);
                break;
            case 3:
                newfirstPunch.Show(false);
                newActivityActivation.Show(false);
                newLevelbg.Show(false);
                newQiRi.Show(true);
                newTili.Show(false);
                newLeiJi.Show(false);
                break;
            case 4:
                newfirstPunch.Show(false);
                newActivityActivation.Show(true);
                newLevelbg.Show(false);
                newQiRi.Show(false);
                newTili.Show(false);
                newLeiJi.Show(false);
                break;
            case 5:
                newfirstPunch.Show(false);
                newActivityActivation.Show(false);
                newLevelbg.Show(false);
                newQiRi.Show(false);
                newTili.Show(false);
                newLeiJi.Show(true);
                break;

        }
    }

    /// <summary>
    /// 创建活动列表
    /// </summary>
    /// <param name="value"></param>
    public void creatActivity(List<ActivityConfig> value = null)
    {
        // Stored even when null, and the stamina tab then shows an empty list.
        data = value;
        if (value==null)
        {
            return;
        }
        //首次充值
        newfirstPunch.SetVO(data.Find(a => a.Type == 7)); 

    }

    /// <summary>
    /// 体力售卖
    /// </summary>
    public void InitTiliView()
    {
        // The view and the red-dot check both use the Type 3 entries, or an empty list when no
        // activity data was stored.
        newTili.SetVO(data == null ? new List<ActivityConfig>() : data.FindAll(a => a.Type == 3));
        List<ActivityConfig> listTemp = data == null ? new List<ActivityConfig>() : data.FindAll(a => a.Type == 3);
        // The dot turns on at the first entry whose IsRewardCanGet is 2 and the loop stops; each
        // earlier entry turns it off. E.g. values 1, 2 give off then on, and an empty list leaves
        // the dot as it was.
        for (int i = 0; i < listTemp.Count; i++)
        {
            ActivityConfig temp = listTemp[i];
            if (temp.IsRewardCanGet == 2)
            {
                sprite_red.SetActive(true);
                break;
            }
            else
            {
                sprite_red.SetActive(false);
            }

        }

    }

    /// <summary>
    /// 七日活动
    /// </summary>
    public void creatSeven(List<SevenActivityListConfig> value = null)
    {
        // Stores the list and passes it on unchanged, including null.
        dataSeven = value;
        newQiRi.setinfoData(dataSeven);
    }

}
