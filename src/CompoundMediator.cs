/*
 * Mediator for the fragment compound panel. An OPEN_Compound notification opens the panel, and
 * either fragment bag update refreshes its lists only while it is open. UpdateData looks up each
 * fragment the role holds by name in the DataReader tables, writes the held count onto that
 * config, and hands the card and equipment lists to the two tab views. The nested CompoundPanel
 * owns the close button and the two tab toggles. It keeps currTab, so reopening the panel shows
 * the tab last chosen.
 */
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

/// <summary>
/// 合成界面: the fragments held, card fragments (PartCardView) and equipment fragments
/// (PartEquipView, whose PartEquipCompoundView forges them), one tab each.
/// </summary>
public class CompoundMediator : BaseMediator
{
    public const string MEDIATOR_NAME = "CompoundMediator";
    /// <summary>
    /// Set by the constructor, so it refers to the last CompoundMediator built.
    /// </summary>
    public static CompoundMediator Instance;
    private CompoundPanel view;

    public CompoundMediator() : base(MEDIATOR_NAME)
    {
        Instance = this;
        _uiLayer = UIManager.Layer.Second;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>()
        {
            "OPEN_Compound", "UPDATE_DEBRIS_BAG", "UPDATE_PartEquip_BAG"
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case "OPEN_Compound":
                OpenView();
                break;
            case "UPDATE_DEBRIS_BAG":
            case "UPDATE_PartEquip_BAG":
                // view is assigned only in Init, so this guard keeps bag updates that arrive
                // before the panel exists, or while it is closed, from touching it.
                if (view != null && isOpen)
                    UpdateData();
                break;
        }
    }

    protected override void Init()
    {
        go = UITool.FindUIGameObject("Compound", UITool.PanelType.Center);
        baseView = view = new CompoundPanel(go);
        base.Init();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnClickBtn;
    }

    // Each opening (also coming back from a fragment's detail) shows the fragments held now.
    protected override void Update()
    {
        UpdateData();
    }

    void OnClickBtn(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Close":
                Close();
                break;
        }
    }

    /// <summary>
    /// The configs of the fragments the role holds, each with its count.
    /// </summary>
    void UpdateData()
    {
        Role role = UIDataManager.Instance.role;
        List<FragmentConfig> cards = new List<FragmentConfig>();
        if (role.Fragments != null)
        {
            foreach (FragmentSimpleConfig frag in role.Fragments)
            {
                FragmentConfig config;
                // A fragment whose name has no entry in the config table is left out of the list
                // rather than shown without data.
                if (DataReader.fragmentConfigNameDic.TryGetValue(frag.Name, out config))
                {
                    config.count = frag.Count;
                    cards.Add(config);
                }
            }
        }
        List<EquipmentConfig> equips = new List<EquipmentConfig>();
        if (role.AllEquipmentFragment != null)
        {
            foreach (EquipmentFragment frag in role.AllEquipmentFragment)
            {
                EquipmentConfig config;
                if (DataReader.equipmentNameDic.TryGetValue(frag.Name, out config))
                {
                    // The equipment config is given the fragment record as well as its count.
                    config.fragment = frag;
                    config.count = frag.Count;
                    equips.Add(config);
                }
            }
        }
        // Both lists are built anew on each refresh, and they are empty, not null, when the role
        // holds no fragments.
        view.partCardView.dataSource = cards;
        view.partEquipView.dataSource = equips;
    }

    public class CompoundPanel : BasePanel
    {
        public enum Tab
        {
            Card,
            Equip,
        }

        public StringDelegate onClickBtn;
        public PartCardView partCardView;
        public PartEquipView partEquipView;
        /// <summary>
        /// Defaults to Card, the first enum member, so the first opening shows the card tab.
        /// </summary>
        public Tab currTab;
        private Dictionary<Tab, UIToggle> tabToggle;
        private GameObject closeBtn;

        public CompoundPanel(GameObject go) : base(go)
        {
        }

        protected override void InitStatic()
        {
            closeBtn = mTrans.Find("Btn_Close").gameObject;
            tabToggle = new Dictionary<Tab, UIToggle>();
            tabToggle.Add(Tab.Card, mTrans.Find("TabBtn/Card").GetComponent<UIToggle>());
            tabToggle.Add(Tab.Equip, mTrans.Find("TabBtn/Equip").GetComponent<UIToggle>());
            partCardView = new PartCardView(mTrans.Find("Tab/Card").gameObject);
            partEquipView = new PartEquipView(mTrans.Find("Tab/Equip").gameObject);
        }

        protected override void AddEvent()
        {
            MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
            UIChangeEvent.Add(tabToggle[Tab.Card], ToggleTab, Tab.Card);
            UIChangeEvent.Add(tabToggle[Tab.Equip], ToggleTab, Tab.Equip);
        }

        private void OnBtnClicked(GameObject source)
        {
            if (onClickBtn != null)
                onClickBtn(source.name);
        }

        private void ToggleTab(object tab)
        {
            Tab key = (Tab)tab;
            // Only a toggle turned on for a tab other than the one shown switches tabs. Turning a
            // toggle off, or reselecting the shown tab, does nothing.
            if (tabToggle[key].value && currTab != key)
                ShowTab(key);
        }

        public void ShowTab(Tab tab)
        {
            currTab = tab;
            partCardView.Show(tab == Tab.Card);
            partEquipView.Show(tab == Tab.Equip);
        }

        public override void Show(bool isShow)
        {
            base.Show(isShow);
            if (isShow)
            {
                // ShowTab sets currTab before the toggle is set. If setting the toggle raises
                // ToggleTab, that call finds the same tab and does not show it again.
                ShowTab(currTab);
                tabToggle[currTab].value = true;
            }
            else
            {
                partCardView.Show(false);
                partEquipView.Show(false);
            }
        }
    }
}
