/*
 * Fills a one-column list of item sources. Optional default entries come first. Then each distinct
 * chapter-stage drop string adds one Level entry when its stage info callback arrives.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using UnityEngine;

public class PropGetFromView : BaseView
{
	List<PropGetFromVO> getFromList;
	ClipView gainPath;
	List<string> myDrops = new List<string>();
	public PropGetFromView(GameObject go) : base(go)
	{ }

	protected override void InitStatic()
	{
		this.gainPath = new ClipView(mGO);
		this.gainPath.createItem = this.CreateItem;
		this.gainPath.Padding = new Vector2(5,5);
		this.gainPath.MaxPerLine = 1;
		this.getFromList = new List<PropGetFromVO>();
	}

	BaseItem CreateItem(GameObject itemGO, object itemVO)
	{
		PropGetFromItem gridItem = new PropGetFromItem(itemGO, itemVO);
		return gridItem;
	}

	public void SetFrom(List<string> drops, List<PropGetFromVO> defaultFrom = null)
	{
		// The view stays hidden until the list has something to show, or until it is clear there
		// are no drops to look up.
		this.Show(false);
		this.getFromList.Clear();
		if (defaultFrom != null)
		{
			this.getFromList.AddRange(defaultFrom);
		}
		if (drops == null || drops.Count <= 0)
		{
			this.Show(true);
			this.gainPath.ResetAllItem(this.getFromList);
			return;
		}
		
		myDrops.Clear();
		for (int i = 0, count = drops.Count; i < count; i++)
		{
			string item = drops[i];
			// Duplicate drop strings are skipped.
			if (!myDrops.Contains(item))
			{
				myDrops.Add(item);
			}
			else
				continue;
			// Each drop string is a chapter-stage pair such as 52-3.
			string[] ids = item.Split('-');
			PropGetFromVO tGet = new PropGetFromVO();
			tGet.type = PropGetFromVO.Type.Level;
			tGet.chapter = int.Parse(ids[0]);
			tGet.stage = int.Parse(ids[1]);
			UIDataManager.Instance.GetStageInfo(tGet.chapter, tGet.stage, (ZhenConfig param) =>
				{
					// Chapters above 50 are elite, so 52-3 maps to chapter index 1 and stage index
					// 2. Each index is clamped to the ChapterNum table.
					int chapterIndex = tGet.chapter > 50 ? tGet.chapter - 51 : tGet.chapter - 1;
					string diff = tGet.chapter > 50 ? "精英" : "普通";
					tGet.location = "第" + Language.ChapterNum[Mathf.Clamp(chapterIndex, 0, Language.ChapterNum.Length - 1)] + "章，第" + Language.ChapterNum[Mathf.Clamp(tGet.stage - 1, 0, Language.ChapterNum.Length - 1)] + "关( " + diff + " )";
					tGet.name = param.Name;
					// Every callback appends its entry, redraws the whole list and shows the view.
					getFromList.Add(tGet);
					gainPath.ResetAllItem(getFromList);
					this.Show(true);
				});
		}
	}
}
