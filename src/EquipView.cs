/*
 * Equipment detail and synthesis panel. SetVO seeds a one-entry browse list and calls
 * SetCompoundInfo. That fills the info view, the main item and either four material slots or one
 * fragment slot, and works out whether every material is on hand. Clicking a material slot browses
 * to it. The compound button checks materials and coin, offers to unequip materials worn by
 * heroes, and otherwise sends the synthesis request. Success callbacks update the role's
 * equipment, fragment and coin data locally, broadcast update notifications and re-run
 * SetCompoundInfo.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class EquipView : BasePanel
{
	public StringDelegate onClickBtn;
	public GameObject compoundBtn;

	GameObject closeBtn;
	UILabel coinLabel;
	EquipGridItem mainItem;
	GameObject materialGO;
	EquipMaterialsGrid partMaterial;
	List<EquipMaterialsGrid> materialsGrids;
	List<EquipmentBag> materials;
	/// <summary>
	/// Configs browsed in this panel's list; a newly clicked material is inserted at the front.
	/// </summary>
	List<EquipmentConfig> showVOList;
	EquipmentConfig compoundVO;
	EquipmentConfig vo;
	EquipInfoView infoView;
	ClipView clipView;
	/// <summary>
	/// True only when every required material is on hand. SetCompoundInfo sets it, and the compound
	/// button checks it before synthesis.
	/// </summary>
	bool full;
	public EquipView(GameObject go)
		: base(go)
	{
		showVOList = new List<EquipmentConfig>();
	}

	protected override void InitStatic()
	{
		this.closeBtn = mTrans.Find("Btn_Close").gameObject;
		MouseClickEvent.Get(this.closeBtn).onClick = this.OnBtnClicked;

		this.infoView = new EquipInfoView(mTrans.Find("Info").gameObject);

		Transform compoundTrans = mTrans.Find("Compound");
		this.compoundBtn = compoundTrans.Find("Btn_Compound").gameObject;
		MouseClickEvent.Get(this.compoundBtn).onClick = this.OnCompoundBtnClicked;
		this.coinLabel = compoundTrans.Find("Coin/Label").GetComponent<UILabel>();

		this.mainItem = new EquipGridItem(compoundTrans.Find("MainItem").gameObject, null);

		this.materialsGrids = new List<EquipMaterialsGrid>();
		this.materials = new List<EquipmentBag>();
		this.materialGO = compoundTrans.Find("Materials").gameObject;
		// Slot objects are named Item0 to Item3, and OnClickMaterialsGrid parses that name back
		// into an index.
		for (int i = 0; i < 4; i++)
		{
			EquipMaterialsGrid materialsGrid = new EquipMaterialsGrid(materialGO.transform.Find("Item" + i).gameObject);
			MouseClickEvent.Get(materialsGrid.cachedGO).onClick = this.OnClickMaterialsGrid;
			this.materialsGrids.Add(materialsGrid);
		}
		this.partMaterial = new EquipMaterialsGrid(compoundTrans.Find("PartMaterial").gameObject);

		this.clipView = new ClipView(compoundTrans.Find("ShowItems/ClipView").gameObject);
		this.clipView.createItem = this.CreateItem;
		this.clipView.onClickItem = this.OnClickShowItems;
		this.clipView.Padding = new Vector2(5, 5);
		this.clipView.MaxPerLine = 1;
	}
	BaseItem CreateItem(GameObject itemGO, object itemVO)
	{
		EquipGridItem gridItem = new EquipGridItem(itemGO, itemVO);
		return gridItem;
	}
	void OnClickShowItems(BaseItem source)
	{
		EquipGridItem gridItem = source as EquipGridItem;
		// Skips the rebuild when the clicked item is already the one being compounded.
		if (compoundVO != gridItem.configVO)
		{
			this.SetCompoundInfo(gridItem.configVO);
		}
	}
	private void OnBtnClicked(GameObject source)
	{
		if (this.onClickBtn != null)
		{
			this.onClickBtn(source.name);
		}
	}

	void OnClickMaterialsGrid(GameObject source)
	{
		// Drops the four-character prefix of the slot name, so Item2 gives index 2.
		int index = int.Parse(source.name.Substring(4));
		EquipMaterialsGrid gridItem = this.materialsGrids[index];
		EquipmentConfig configVO = gridItem.configVO;
		SetCompoundInfo(configVO);
		this.infoView.SetVO(configVO);
		this.clipView.focusVO = configVO;
		// A new config goes to the front, with the list scrolled to the top. An existing one
		// scrolls to about five entries above it: index 8 of 10 gives Clamp(3, 0, 10) / 10 = 0.3.
		if (!showVOList.Contains(configVO))
		{
			showVOList.Insert(0, configVO);
			clipView.ScrollValue = 0;
		}
		else
		{
			int count = showVOList.Count;
			clipView.ScrollValue = Mathf.Clamp((showVOList.IndexOf(configVO) - 5), 0, count) / (float)count;
		}
		clipView.ResetAllItem(showVOList);
	}

	void OnCompoundBtnClicked(GameObject source)
	{
		// full comes from the last SetCompoundInfo call.
		if (!full)
		{
			UITool.ShowFloatMsg("缺少合成材料", 2);
			return;
		}
		// Fragment synthesis spends only fragments and skips the coin check. tVO keeps the config
		// the request was made for.
		if( compoundVO.IsFragment == IsFragment.Yes )
		{
			EquipmentConfig tVO = compoundVO;
			Cmds1.HandleEquipmentFragmentSynthesis(tVO.Name,
			(List<EquipmentBag> data) =>
			{
				UITool.ShowFloatMsg(string.Format("成功合成[4EFEB3]{0}[-]件[FF8000]{1}[-]", partMaterial.targetCount, tVO.Name), 2);
				UIDataManager.Instance.role.AllEquipment.AddRange(data);
				Facade.Instance.SendNotification(MsgConst.UPDATE_EquipBag);
				// Consumes fragments for every item made. With 7 fragments and CombineCount 3,
				// targetCount is 2, so 6 are removed and 1 is left. An entry that reaches zero is
				// dropped from the role's fragment list.
				tVO.fragment.Count -= partMaterial.targetCount * tVO.CombineCount;
				if( tVO.fragment.Count == 0 )
				{
					UIDataManager.Instance.role.AllEquipmentFragment.Remove(tVO.fragment);
				}
				Facade.Instance.SendNotification(MsgConst.UPDATE_PartEquip_BAG);
				SetCompoundInfo(compoundVO);
			});
			return;
		}
		// Stops when CheckCoinLack reports too little coin for the recipe.
		if (UITool.CheckCoinLack(compoundVO.Coin, "金币不足"))
		{
			return;
		}
		// Materials with a non-empty UserID are worn by a hero. If any exist, the user is asked to
		// unequip them and no synthesis request is sent on this click.
		usedEq = materials.FindAll((EquipmentBag a) =>
		{
			return a.UserID != string.Empty;
		});

		if (usedEq.Count > 0)
		{
			MsgBox.Instance.Show(OnEquipUsed, string.Empty, "部分合成材料已装备在武将身上了，是否全部卸下？", "卸下", "取消");
			return;
		}
		EquipmentSynthesis equipmentSynthesisVo = new EquipmentSynthesis();
		equipmentSynthesisVo.Name = compoundVO.Name;
		equipmentSynthesisVo.EquipmentId = GetMaterialsID();
		UITool.ShowLoading(true);
		Cmds1.HandleEquipmentSynthesis(equipmentSynthesisVo,
			(EquipmentBag data) =>
			{
				UITool.ShowLoading(false);
				UITool.ShowFloatMsg(string.Format("成功合成[4EFEB3]{0}[-]件[FF8000]{1}[-]", 1, compoundVO.Name), 2);
				// Removes the consumed bags from the role's equipment, adds the result and deducts
				// the recipe coin locally before refreshing the panel.
				for (int i = 0, count = materials.Count; i < count; i++)
				{
					EquipmentBag tBag = materials[i];
					if (UIDataManager.Instance.role.AllEquipment.Contains(tBag))
					{
						UIDataManager.Instance.role.AllEquipment.Remove(tBag);
					}
				}
				UIDataManager.Instance.role.AllEquipment.Add(data);
				Facade.Instance.SendNotification(MsgConst.UPDATE_EquipBag);

				UIDataManager.Instance.role.RoleInfo.Coin -= compoundVO.Coin;
				Facade.Instance.SendNotification(MsgConst.UPDATE_ROLE_INFO);

				SetCompoundInfo(compoundVO);
			});
	}

	/// <summary>
	/// Worn materials found on the last compound click; OnEquipUsed reads them.
	/// </summary>
	List<EquipmentBag> usedEq;
	void OnEquipUsed(bool state)
	{
		// Only the confirm choice sends the unequip request; each returned change goes through
		// EquipmentChangeBack.
		if (state)
		{
			UITool.ShowLoading(true);
			List<EquipmentChange> tList = usedEq.ConvertAll((EquipmentBag a) =>
			{
				return new EquipmentChange
				{
					HeroId = a.UserID,
					EquipmentId = a.Id
				};
			});
			Cmds1.HandleEquipmentDown(tList, (List<EquipmentChangeBack> data) =>
			{
				UITool.ShowLoading(false);
				for (int i = 0, count = data.Count; i < count; i++)
				{
					EquipmentChangeBack(data[i]);
				}
			});
		}
	}

	void EquipmentChangeBack(EquipmentChangeBack data)
	{
		// Updates the hero's equipment, then clears the wearer on the removed item and sets it on
		// the newly worn one, matching bag entries by Id.
		HeroConfig tHero = UIDataManager.Instance.Bag.Find((HeroConfig a) => { return a._id == data.HeadId; });
		tHero.UpdateEquipment(data.UseEquipment);
		if (data.OldEquipment != null)
		{
			EquipmentBag tEquip = UIDataManager.Instance.role.AllEquipment.Find((EquipmentBag a) =>
				{
					return a.Id == data.OldEquipment.Id;
				});
			if (tEquip != null)
			{
				tEquip.UserID = string.Empty;
			}
		}
		if (data.NewEquipment != null)
		{
			EquipmentBag tEquip = UIDataManager.Instance.role.AllEquipment.Find((EquipmentBag a) =>
				{
					return a.Id == data.NewEquipment.Id;
				});
			if (tEquip != null)
			{
				tEquip.UserID = data.HeadId;
			}
		}
	}
	List<string> GetMaterialsID()
	{
		return materials.ConvertAll((EquipmentBag a) =>
			{
				return a.Id;
			});
	}

	public override void Show(bool isShow)
	{
		base.Show(isShow);
		// Hiding drops both configs, so the next open starts again from SetVO.
		if (!isShow)
		{
			vo = null;
			compoundVO = null;
		}
	}

	public void SetVO(EquipmentConfig vo)
	{
		if (vo == null)
			return;
		this.vo = vo;
		// Opening a config resets the browse list to just that config.
		showVOList.Clear();
		showVOList.Add(vo);
		clipView.focusVO = vo;
		clipView.ResetAllItem(showVOList);
		SetCompoundInfo(vo);
	}

	private void SetCompoundInfo(EquipmentConfig vo)
	{
		if (vo == null)
			return;
		this.infoView.SetVO(vo);
		compoundVO = vo;
		mainItem.ResetItemVO(vo);
		// Fragment recipes hide the four material slots, show the single fragment slot and display
		// a coin cost of 0.
		if( vo.IsFragment == IsFragment.Yes )
		{
			materialGO.SetActive(false);
			partMaterial.Show(true);
			partMaterial.SetVO(vo);
			full = partMaterial.full;
			coinLabel.text = "0";
			return;
		}
		else
		{
			materials.Clear();
			coinLabel.text = vo.Coin.ToString();
			partMaterial.Show(false);
			materialGO.SetActive(true);
			// Starts true only when the recipe lists materials; any slot that is not full then
			// makes it false. Empty slots count as full.
			full = vo.SyntheticMaterialList.Count > 0 ? true : false;
			for (int i = 0; i < 4; i++)
			{
				EquipMaterialsGrid material = materialsGrids[i];
				material.SetVO((i < vo.SyntheticMaterialList.Count) ? vo.SyntheticMaterialList[i] : null);
				if (!material.full)
					full = false;
				// Collects the first vo.Count bag entries of each satisfied material.
				// GetMaterialsID sends these ids, and the success callback removes these same
				// bags.
				if (material.vo != null && material.full)
					materials.AddRange(material.configVO.bagList.GetRange(0, material.vo.Count));
			}
		}
	}

	/// <summary>
	/// One material slot, filled either from a fragment config or from a synthesis recipe entry.
	/// </summary>
	public class EquipMaterialsGrid : BaseView
	{
		public bool full;
		public int targetCount;
		public EquipmentConfig configVO;
		public SyntheticMaterial vo;
		UILabel countLabel;
		UISprite iconSprite;
		UISprite iconBg;
		UILabel tipsLabel;

		public EquipMaterialsGrid(GameObject go)
			: base(go)
		{ }

		protected override void InitStatic()
		{
			this.iconSprite = mTrans.Find("Icon").GetComponent<UISprite>();
			this.iconBg = mTrans.Find("IconBg").GetComponent<UISprite>();
			this.countLabel = mTrans.Find("Count").GetComponent<UILabel>();
			Transform tTrans = mTrans.Find("Tips");
			if (tTrans != null)
			{
				this.tipsLabel = tTrans.GetComponent<UILabel>();
			}
		}
		public void SetVO(EquipmentConfig configVO)
		{
			this.configVO = configVO;
			UITool.SetEquipIcon(this.iconSprite, iconBg, configVO);
			int count = configVO.fragment == null ? 0 : configVO.fragment.Count;
			// targetCount is how many whole items the fragments make, with a guard for a
			// CombineCount of 0.
			full = count >= configVO.CombineCount;
			countLabel.text = count + "/" + configVO.CombineCount;
			targetCount = configVO.CombineCount == 0 ? 0 : (count / configVO.CombineCount);
			countLabel.color = full ? Color.green : Color.red;
			if (tipsLabel != null)
			{
				// Shows the name from its last plus sign onward, so a name ending in +3 shows +3;
				// a name without one shows nothing.
				int index = configVO.Name.LastIndexOf('+');
				tipsLabel.text = index != -1 ? configVO.Name.Substring(index) : string.Empty;
			}
		}
		public void SetVO(SyntheticMaterial vo)
		{
			this.vo = vo;
			// A null entry, or an id with no config, counts as full and hides the slot, so unused
			// slots never block synthesis.
			if (vo != null)
			{
				this.Show(true);
				this.configVO = DataReader.GetEquipByID(vo.Material);
				if (configVO == null)
				{
					this.vo = null;
					full = true;
					Show(false);
					return;
				}
				UITool.SetEquipIcon(this.iconSprite, iconBg, configVO);
				countLabel.text = configVO.count + "/" + vo.Count;
				// Full when the owned count reaches the recipe's required count.
				full = configVO.count >= vo.Count;
				countLabel.color = full ? Color.green : Color.red;
				if (tipsLabel != null)
				{
					int index = configVO.Name.LastIndexOf('+');
					tipsLabel.text = index != -1 ? configVO.Name.Substring(index) : string.Empty;
				}
			}
			else
			{
				this.full=true;
				this.Show(false);
			}
		}
	}
}
