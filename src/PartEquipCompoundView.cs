/*
 * Popup that combines equipment fragments into whole equipment. SetVO must be called before the
 * popup is shown: it fills the fragment and target cells and works out how many pieces the held
 * fragments make. Confirm sends the combine request. In the reply callback it updates the role's
 * equipment and fragment lists, notifies both bags, refreshes itself and closes.
 */
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

/// <summary>
/// 装备碎片的合成界面
/// </summary>
public class PartEquipCompoundView : BaseView
{
    #region 内部变量
    // 碎片
    private EquipmentConfig vo;
    // 关闭按钮
    private GameObject CloseBtn;
    // 确认按钮
    private GameObject SureBtn;
    // 碎片item
    private GameObject Item;
    // 碎片item的父级
    private GameObject ItemParent;
    // 碎片
    private PartEquipGridItem partGrid;
    // 目标
    private EquipGridItem targetGrid;
    // 碎片数量
    private UILabel countLabel;
    // 合成几件装备
    private int targetCount;
    #endregion

    public PartEquipCompoundView(GameObject go): base(go)
    {
        
    }

    protected override void InitStatic()
    {
        CloseBtn = mTrans.Find("Button_Close").gameObject;
        SureBtn = mTrans.Find("Button_Confirm").gameObject;

        countLabel = mTrans.Find("Count").GetComponent<UILabel>();

        // Both cells start empty and are filled by SetVO.
        partGrid = new PartEquipGridItem(mTrans.Find("PartGrid").gameObject, null);
        targetGrid = new EquipGridItem(mTrans.Find("TargetGrid").gameObject, null);

    }
    protected override void AddEvent()
    {
        MouseClickEvent.Get(CloseBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(SureBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        // Buttons are told apart by their GameObject names, so renaming them in the prefab breaks
        // this switch.
        switch (source.name)
        {
            case "Button_Close":
                Show(false);
                break;
            case "Button_Confirm":
                // The count is checked locally first; with too few fragments a message is shown
                // and no request is sent.
                if (vo.fragment != null && vo.fragment.Count >= vo.CombineCount)
                {
                    Cmds1.HandleEquipmentFragmentSynthesis(vo.Name, data =>
                    {
                        UITool.ShowFloatMsg(string.Format("成功合成[4EFEB3]{0}[-]件[FF8000]{1}[-]", targetCount, vo.Name), 2f);//提示信息
                        // The returned items are appended to the role's equipment list.
                        UIDataManager.Instance.role.AllEquipment.AddRange(data);//数据更新
                        Facade.Instance.SendNotification("UPDATE_EquipBag");//通知更新装备背包
                        // Removes exactly the fragments spent: with 25 held, CombineCount 10 and
                        // targetCount 2, 20 are taken and 5 remain.
                        vo.fragment.Count -= targetCount * vo.CombineCount;
                        // An entry that reaches zero is dropped from the role's fragment list.
                        if (vo.fragment.Count == 0)
                        {
                            UIDataManager.Instance.role.AllEquipmentFragment.Remove(vo.fragment);
                        }
                        Facade.Instance.SendNotification("UPDATE_PartEquip_BAG");//通知更新碎片背包
                        // Running SetVO again recomputes targetCount from the reduced count.
                        SetVO(vo);
                        Show(false);
                    });
                }
                else
                {
                    UITool.ShowFloatMsg("碎片不足", 2f);
                }
                break;
        }
    }

    public void SetVO(EquipmentConfig vo)
    {
        this.vo = vo;
        partGrid.ResetItemVO(vo);
        targetGrid.ResetItemVO(vo);
        // Integer division: 25 fragments at 10 each gives 2. No fragment entry, or a CombineCount
        // of 0, gives 0.
        targetCount = vo.fragment == null || vo.CombineCount == 0 ? 0 : (vo.fragment.Count / vo.CombineCount);
        countLabel.text = targetCount.ToString();
    }
}
