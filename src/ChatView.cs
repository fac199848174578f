/*
 * Binds the chat panel's child objects by path under the root and forwards clicks as object names
 * through onClickBtn, leaving the decisions to the mediator. The world and guild toggles are
 * stored in tabToggle. When a toggle turns on, the view records it as currTab and tells the
 * ChatServer component on the same object to switch channel. InitShow places both panel parts at
 * their hidden positions with the show button visible.
 */
using UnityEngine;

using System.Collections.Generic;

public class ChatView : BasePanel {
    public enum Tab
    {
        world,
        guild
    }
    public StringDelegate onClickBtn;

    public GameObject sprite_Bg;
    
    public UIInput inp;
    public UILabel input;
    public UIToggle worldBtn;
    public UIToggle guildBtn;

    public GameObject sendBtn;

    public GameObject sprite;
    public GameObject hideBtn;
    public GameObject showBtn;
    public GameObject occlusionBtn;
    /// <summary>
    /// Keyed by Tab so ToggleTab can look up the toggle that fired from its boxed Tab argument.
    /// </summary>
    public Dictionary<Tab, UIToggle> tabToggle;

    public Tab currTab { get; set; }

    public GameObject Button_yuyin;
    public ChatServer chatServer;

    public GameObject YuyinTips;

    public ChatView(GameObject go) : base(go)
    {
        // Initial position; ChatMediator.Init moves the object again after construction.
        cachedGO.transform.localPosition = new Vector3(-217f, 2, 13);
    }

    protected override void InitStatic()
    {
        sprite_Bg = mTrans.Find("Sprite_Bg").gameObject;

        inp = mTrans.Find("Sprite_Bg/Input").GetComponent<UIInput>();
        input = mTrans.Find("Sprite_Bg/Input/Label").GetComponent<UILabel>();
        tabToggle = new Dictionary<Tab, UIToggle>();
        tabToggle.Add(Tab.world, mTrans.Find("Sprite_Bg/TabBtns/world").GetComponent<UIToggle>());
        tabToggle.Add(Tab.guild, mTrans.Find("Sprite_Bg/TabBtns/Guild").GetComponent<UIToggle>());

        sendBtn = mTrans.Find("Sprite_Bg/Send").gameObject;
        occlusionBtn = mTrans.Find("Sprite_Bg/Button_Occlusion").gameObject;

        sprite = mTrans.Find("Sprite").gameObject;
        hideBtn = mTrans.Find("Sprite/Button_Hide").gameObject;
        showBtn = mTrans.Find("Sprite/Button_Show").gameObject;

        Button_yuyin = mTrans.Find("Sprite_Bg/Button_yuyin").gameObject;

        YuyinTips = mTrans.Find("Sprite_Bg/YuyinTip").gameObject;

        // ChatServer is read from the panel's own root object, not from a child.
        chatServer = mGO.GetComponent<ChatServer>();

        // The occlusion button is visible only while no guild config is cached.
        if (UIDataManager.Instance.sociatyConfig == null)
        {
            NGUITools.SetActive(occlusionBtn, true);
        }
        else
        {
            NGUITools.SetActive(occlusionBtn, false);
        }
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(sendBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(hideBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(showBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(occlusionBtn).onClick = OnBtnClicked;
        // The Tab value passed here comes back as ToggleTab's object argument.
        UIChangeEvent.Add(tabToggle[Tab.world], ToggleTab, Tab.world);
        UIChangeEvent.Add(tabToggle[Tab.guild], ToggleTab, Tab.guild);
        Debug.Log("AddEvent");
        
    }

    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            // The object name is the key ChatMediator switches on, such as "Send" or
            // "Button_Hide", so renaming these objects changes behaviour.
            onClickBtn(source.name);
        }
    }

    public void InitShow()
    {
        NGUITools.SetActive(hideBtn, false);
        NGUITools.SetActive(showBtn, true);
        
        sprite_Bg.transform.localPosition = new Vector3(-844, 0, 0);
        sprite.transform.localPosition = new Vector3(-330, 0, 0);
    }

    void ToggleTab(object tab)
    {
        Tab t = (Tab)tab;
        // Acts only when the toggle is now on, so a toggle turning off changes neither currTab nor
        // the channel.
        if (tabToggle[t].value)
        {
            currTab = t;
            ShowTab(currTab);
        }
    }

    /// <summary>
    /// Sets the channel directly, without consulting the toggles.
    /// </summary>
    public void ShowTab(Tab tab)
    {
        currTab = tab;
        chatServer.setChannel(tab);
    }
}
