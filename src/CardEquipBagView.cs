/*
 * Shows the equipment choices for one slot of a hero. SetVO stores the hero and the focused slot,
 * and SetEquipBag either lists the usable equipment in a one-column ClipView or, when there is
 * none, shows a default item from defaultEquipID. Picking a list item shows a floating button
 * panel for equipping or upgrading. Equip and unequip requests go through Cmds1, and their results
 * are copied into the role's equipment list and the hero's UseEquipment. UpdateInfo then refreshes
 * the parent view and redraws the list for the same slot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PureMVC.Patterns;

public class CardEquipBagView : BaseView
{
    /// <summary>
    /// Indexed by (int)EquipmentType. The FEI_BIAO entry is a ';'-separated list picked by the
    /// hero's BaseData.Character, and every other entry is a single ID.
    /// </summary>
    private String[] defaultEquipID = 
        new String[]{
                "1;25;44",
                "63", 
                "135",
                "111",
                "89",
                "159"
        };

    public CardEquipemtView partent;

    private GameObject unwieldBtn;
    private GameObject currTag;
    private GameObject equipBtn;
    private GameObject equipBtnBg;
    private GameObject equipUpgradeBtn;
    private GameObject equipBtnGO;
    private ClipView equipCanUsed;
    private EquipInfoView defaultEquipInfo;
    
    private CardEquipemtView.CardEquipGrid focusEquipGrid;
    private HeroConfig vo;

    private EquipGridItem equipItem;

    public CardEquipBagView(GameObject go)
        : base(go)
    {

    }

    /// <summary>
    /// The Equip, Bg, Upgrade and CurrUpgrade buttons all go to OnClickEquipBagBtn, which branches
    /// on the clicked object's name.
    /// </summary>
    protected override void InitStatic()
    {
        defaultEquipInfo = new EquipInfoView(mTrans.Find("DefaultEquip").gameObject);
        equipCanUsed = new ClipView(mTrans.Find("ClipView").gameObject);
        equipCanUsed.createItem = CreateItem;
        equipCanUsed.onClickItem = OnClickEquipItem;
        equipCanUsed.Padding = new Vector2(5, 5);
        equipCanUsed.MaxPerLine = 1;
        unwieldBtn = equipCanUsed.cachedTrans.Find("Btn_Unwield").gameObject;
        MouseClickEvent.Get(unwieldBtn).onClick = OnUnwieldBtnClicked;

        currTag = equipCanUsed.cachedTrans.Find("Panel/CurrTag").gameObject;
        MouseClickEvent.Get(equipCanUsed.cachedTrans.Find("Panel/CurrTag/CurrUpgrade").gameObject).onClick = OnClickEquipBagBtn;

        equipBtnGO = equipCanUsed.cachedTrans.Find("Panel/Btn").gameObject;
        equipBtn = equipBtnGO.transform.Find("Equip").gameObject;
        MouseClickEvent.Get(equipBtn).onClick = OnClickEquipBagBtn;
        equipBtnBg = equipBtnGO.transform.Find("Bg").gameObject;
        MouseClickEvent.Get(equipBtnBg).onClick = OnClickEquipBagBtn;
        equipUpgradeBtn = equipBtnGO.transform.Find("Upgrade").gameObject;
        MouseClickEvent.Get(equipUpgradeBtn).onClick = OnClickEquipBagBtn;
    }

    /// <summary>
    /// Removes the equipment in the focused slot with a one-element change list. Each returned
    /// change is applied before UpdateInfo redraws.
    /// </summary>
    void OnUnwieldBtnClicked(GameObject source)
    {
        if (this.focusEquipGrid.vo == null)
        {
            UITool.ShowFloatMsg("没有可卸下的装备");
            return;
        }
        List<EquipmentChange> cs = new List<EquipmentChange>();
        EquipmentChange c = new EquipmentChange();
        c.HeroId = vo._id;
        c.EquipmentId = this.focusEquipGrid.vo.Id;
        cs.Add(c);
        UITool.ShowLoading(true);
        Cmds1.HandleEquipmentDown(cs,
            (List<EquipmentChangeBack> data) =>
            {
                UITool.ShowLoading(false);

                for (int i = 0, max = data.Count; i < max; i++)
                {
                    EquipmentChangeBack temp = data[i];
                    EquipmentChangeBack(temp);
                }
                this.UpdateInfo();
            }, null);
    }

    /// <summary>
    /// The old item's UserID is cleared and the new item's UserID is set to HeadId. After that the
    /// hero's whole UseEquipment is replaced from the response. Items not found in AllEquipment are
    /// skipped.
    /// </summary>
    private void EquipmentChangeBack(EquipmentChangeBack data)
    {
        if (data.OldEquipment != null)
        {
            // 遍历装备包,为装备包里的数据赋值，用于下次打开详细时不用发协议
            EquipmentBag oldEquipBag = UIDataManager.Instance.role.AllEquipment.Find(
                (a) =>
                {
                    return a.Id == data.OldEquipment.Id; 
                });
            if (oldEquipBag != null)
            {
                oldEquipBag.UserID = String.Empty;
            }
        }
        if (data.NewEquipment != null)
        {
            EquipmentBag newEquipBag = UIDataManager.Instance.role.AllEquipment.Find(
                (a) =>
                {
                    return a.Id == data.NewEquipment.Id;
                }
            );
            if (newEquipBag != null)
            {
                newEquipBag.UserID = data.HeadId;
            }
        }

        vo.UpdateEquipment(data.UseEquipment);
    }

    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        EquipGridItem item = new EquipGridItem(itemGO, itemVO);
        return item;
    }

    /// <summary>
    /// Whichever button was hit, the floating button panel is hidden afterwards. A click on Bg
    /// matches no case, so it only hides the panel.
    /// </summary>
    private void OnClickEquipBagBtn(GameObject source)
    {
        switch (source.name)
        {
            case "Equip":
                Equip();
                break;
            case "Upgrade":
                // equipItem is the list item last selected in OnClickEquipItem.
                this.ToUpgrade(equipItem.configVO);
                break;
            case "CurrUpgrade":
                this.ToUpgrade(DataReader.GetEquipByName(this.focusEquipGrid.vo.Name));
                break;
        }
        equipBtnGO.SetActive(false);
    }

    /// <summary>
    /// An empty Order means the item cannot be upgraded. If Order names no known equipment, the
    /// detail screen opens with t itself.
    /// </summary>
    private void ToUpgrade(EquipmentConfig t)
    {
        if(!String.IsNullOrEmpty(t.Order))
        {
            EquipmentConfig vo = DataReader.GetEquipByID(t.Order);

            (Facade.Instance as Facade).SendNotification("OPEN_EquipDetail",
                (vo == null ? t : vo)
            );
        }
        else
        {
            UITool.ShowFloatMsg("该装备无法进化");
        }
    }

    /// <summary>
    /// Needs equipItem to be set by a prior OnClickEquipItem.
    /// </summary>
    private void Equip()
    {
        EquipmentChange c = new EquipmentChange();
        c.HeroId = vo._id;
        c.EquipmentId = equipItem.vo.Id;
        UITool.ShowLoading(true);
        Cmds1.HandleEquipmentChange(c, (EquipmentChangeBack data) =>
        {
            UITool.ShowLoading(false);
            EquipmentChangeBack(data);
            this.UpdateInfo();
            NewGuildManager.Instance.removeGuild(cachedGO.transform.parent.gameObject, true);

        }, null);
    }

    /// <summary>
    /// Selecting the item already worn in the focused slot hides the button panel. Any other item
    /// moves the panel onto the clicked item.
    /// </summary>
    private void OnClickEquipItem(BaseItem source)
    {
        equipItem = (source as EquipGridItem);

        if (this.vo.UseEquipment != null && 
            this.vo.UseEquipment.ContainsKey(this.focusEquipGrid.type) && 
            this.vo.UseEquipment[this.focusEquipGrid.type].Id == equipItem.vo.Id)
        {
        	equipBtnGO.SetActive (false);
        }
        else 
        { 
        	equipBtnGO.SetActive(true);
        	equipBtnGO.transform.position = source.cachedGO.transform.position;
        	NewGuildManager.Instance.removeGuild (cachedGO.transform.parent.gameObject, true);
        }
    }

    /// <summary>
    /// With usable items, the list is reset to the top, and CurrTag shows only when the slot
    /// already holds equipment. Without any, the list is hidden and defaultEquipInfo is shown only
    /// if the default ID resolves to a config.
    /// </summary>
    private void SetEquipBag(CardEquipemtView.CardEquipGrid focusEquipGrid)
    {
        if (focusEquipGrid.canUseList.Count > 0)
        {
            currTag.SetActive(focusEquipGrid.vo != null);
            equipBtnGO.SetActive(false);
            this.equipCanUsed.Show(true);
            this.equipCanUsed.ScrollValue = 0f;
            this.equipCanUsed.ResetAllItem(focusEquipGrid.canUseList);
            this.defaultEquipInfo.Show(false);
        }
        else
        {
            this.equipCanUsed.Show(false);
            EquipmentConfig vo;
            String[] equipID;
            switch (focusEquipGrid.type)
            {
                case EquipmentType.FEI_BIAO:// 暗器
                    equipID = defaultEquipID[(int)focusEquipGrid.type].Split(';');
                    vo = DataReader.GetEquipByID(equipID[this.vo.BaseData.Character]);
                    break;
                default:
                    vo = DataReader.GetEquipByID(defaultEquipID[(int)focusEquipGrid.type]);
                    break;
            }

            if (vo != null)
            {
                this.defaultEquipInfo.Show(true);
                this.defaultEquipInfo.SetVO(vo);
            }
        }
    }

    public void SetVO(HeroConfig vo, CardEquipemtView.CardEquipGrid focusEquipGrid)
    {
        this.vo = vo;
        this.focusEquipGrid = focusEquipGrid;
        this.SetEquipBag(focusEquipGrid);
    }

    /// <summary>
    /// Reuses the focusEquipGrid stored by SetVO, so SetVO must have been called first.
    /// </summary>
    public void UpdateInfo()
    {
        partent.partentView.UpdateVo();
        this.SetEquipBag(this.focusEquipGrid);
    }
}
