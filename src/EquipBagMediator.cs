/*
 * Mediator for the equipment bag panel, which opens, closes or refreshes in response to three
 * notifications. For each of six equipment types it takes the config list from DataReader, matches
 * the player's owned equipment to each config by name, and stores the owned items and their count
 * on the config. It then sorts the list so owned and higher-quality gear comes first and asks the
 * view to rebind that type's tab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PureMVC.Interfaces;

public class EquipBagMediator : BaseMediator
{
    public new const string MEDIATOR_NAME = "EquipBagMediator";
    /// <summary>
    /// Type indices 0 to 5 are cast to EquipmentType, and the view uses the same index for its tab
    /// pages.
    /// </summary>
    const int EquipTypeNum = 6;

    public static EquipBagMediator Instance;
    EquipBagView view;

    public EquipBagMediator()
        : base(EquipBagMediator.MEDIATOR_NAME)
    {
        Instance = this;

        _uiLayer = UIManager.Layer.First;
    }

    public override IList<string> ListNotificationInterests()
    {
        return new List<string>
        {
            NotiConst.OPEN_EquipBag,
            NotiConst.CLOSE_EquipBag,
            NotiConst.UPDATE_EquipBag,
        };
    }

    public override void HandleNotification(INotification notification)
    {
        switch (notification.Name)
        {
            case NotiConst.OPEN_EquipBag:
                // Reopening an existing view always returns to the Weapon tab. On the first open
                // the view does not exist yet, and its constructor already selects Weapon.
                if (view != null)
                {
                    view.currTab = EquipBagView.Tab.Weapon;
                }
                OpenView();
                break;

            case NotiConst.CLOSE_EquipBag:
                CloseView();
                break;

            case NotiConst.UPDATE_EquipBag:
                UpdateEquipBag();
                break;
        }
    }

    void UpdateEquipBag()
    {
        // Each pass rewrites bagList and count on the shared config objects. It sorts that type's
        // list in place, and view.UpdateData then fetches the list again through DataReader.
        for (int i = 0; i < EquipTypeNum; i++)
        {
            var equipList = DataReader.GetAllEquipByType((EquipmentType)i);
            for (int m = 0, n = equipList.Count; m < n; m++)
            {
                EquipmentConfig eq = equipList[m];
                // FindAll compares by Name only, so every owned item whose name equals the
                // config's name is collected.
                eq.bagList = UIDataManager.Instance.role.AllEquipment.FindAll(a => a.Name == eq.Name);
                if (eq.bagList != null && eq.bagList.Count > 1)
                {
                    eq.bagList.Sort(DataSort.SortEquipByUsed);
                }
                // The null check keeps count at 0 when there is no bag list.
                eq.count = eq.bagList != null ? eq.bagList.Count : 0;
            }
            equipList.Sort(SortEquip);
            if (view != null)
            {
                view.UpdateData(i);
            }
        }
    }

    /// <summary>
    /// Sorts by count from high to low, then by quality from high to low, then by name in ascending
    /// order. For example, counts 2 and 0 put the config with count 2 first, and equal counts with
    /// qualities 3 and 5 put quality 5 first. A null on either side compares as equal.
    /// </summary>
    int SortEquip(EquipmentConfig a, EquipmentConfig b)
    {
        if (a != null && b != null)
        {
            if (a.count < b.count)
            {
                return 1;
            }
            if (a.count > b.count)
            {
                return -1;
            }
            if (a.EquipmentQuality < b.EquipmentQuality)
            {
                return 1;
            }
            if (a.EquipmentQuality > b.EquipmentQuality)
            {
                return -1;
            }
            return a.Name.CompareTo(b.Name);
        }
        return 0;
    }

    #region Functions

    /// <summary>
    /// Init sorts on whatever count values the configs already hold; counts are refreshed only by
    /// UPDATE_EquipBag.
    /// </summary>
    protected override void Init()
    {
        go = UITool.FindUIGameObject(UIConst.EquipBag, UITool.PanelType.Center);
        baseView = view = new EquipBagView(go);
        for (int i = 0; i < EquipTypeNum; i++)
        {
            var equipList = DataReader.GetAllEquipByType((EquipmentType)i);
            equipList.Sort(SortEquip);
            view.UpdateData(i);
        }
        // recordLast is set to false before base.Init, which reads it.
        recordLast = false;
        base.Init();
    }

    protected override void AddEvent()
    {
        view.onClickBtn = OnClickBtn;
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

    #endregion
}
