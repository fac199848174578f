/*
 * Shows one equipment config as an item icon plus the list of places it can be obtained, taken
 * from its drop list.
 */
using UnityEngine;

public class EquipInfoView : BaseView
{
	PropGetFromView gainPath;
	EquipGridItem equipItem;
	EquipmentConfig vo;
	public EquipInfoView(GameObject go)
		: base(go)
	{
	}
	protected override void InitStatic()
	{
		this.gainPath = new PropGetFromView(mTrans.Find("GainPath").gameObject);
		this.equipItem = new EquipGridItem(mTrans.Find("Item").gameObject, null);
	}
	public void SetVO(EquipmentConfig vo)
	{
		this.vo = vo;
		this.equipItem.ResetItemVO(vo);
		this.gainPath.SetFrom(vo.DropFromList);
	}
}
