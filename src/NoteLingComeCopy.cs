/*
 * Builds the material-source popup. InitStatic looks up its fixed buttons, sprites and labels
 * under one panel path, hides the template item and clones it three times. AddEvent routes five
 * buttons to one handler, which reports only the clicked object's name through onClickBtn, so the
 * owner decides what each button does. ShowCardChange fills in the stone icon and level text and
 * then hides the cloned rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
 
public class NoteLingComeCopy : BaseView {

	/// <summary>
	/// Receives the clicked GameObject's name; when no handler is assigned, a click does nothing.
	/// </summary>
	public StringDelegate onClickBtn;

	public GameObject closeBtn;//关闭按钮
	public GameObject confirmBtn;//确认按钮

	public UISprite boxBg;
	public UISprite boxIcon;
    public UISprite boxCenter;

	public UILabel nameLab;//名字
	public UILabel progressLab;//经验条
	
	//原始item
	public GameObject soucreItem;
	public UILabel soucreLocation;
    public UILabel soucreName;

	public GameObject itemBtn1;
	public GameObject itemBtn2;
	public GameObject itemBtn3;

	public List<GameObject> items;//item

	private List<WhereDropType> drops;

	private string[] chapetStr = { "一", "二", "三", "四", "五", "六", "七", "八", "九", "十", "十一", "十二", "十三", "十四" };

	public NoteLingComeCopy(GameObject go) : base(go) { }
	 
	protected override void InitStatic()
	{
		closeBtn = mTrans.Find("Sprite/SpriteBg/Spritebg/Button_Close1").gameObject;
		confirmBtn = mTrans.Find("Sprite/SpriteBg/Spritebg/Button_Confirm").gameObject;
		boxBg = mTrans.Find("Sprite/SpriteBg/Spritebg/BoxBg").GetComponent<UISprite>();//盒子上边的背景
		boxIcon = mTrans.Find("Sprite/SpriteBg/Spritebg/BoxBg/Icon").GetComponent<UISprite>();//盒子的图标
		boxCenter = mTrans.Find("Sprite/SpriteBg/Spritebg/BoxBg/Center").GetComponent<UISprite>();//盒子的品级
		
		nameLab = mTrans.Find("Sprite/SpriteBg/Spritebg/Label_Name").GetComponent<UILabel>();//注灵石名字
		progressLab = mTrans.Find("Sprite/SpriteBg/Spritebg/Label_Progress").GetComponent<UILabel>();//进度条
		itemBtn1 = mTrans.Find("Sprite/SpriteBg/Spritebg/Item1/itemButton1").gameObject;
		itemBtn2 = mTrans.Find("Sprite/SpriteBg/Spritebg/Item2/itemButton2").gameObject;
		itemBtn3 = mTrans.Find("Sprite/SpriteBg/Spritebg/Item3/itemButton3").gameObject;
		soucreItem = mTrans.Find("Sprite/SpriteBg/Spritebg/Item").gameObject;
		// The template stays hidden; only its clones are parented and positioned.
		NGUITools.SetActive(soucreItem, false);
		items = new List<GameObject>();
		GameObject parent = mTrans.Find("Sprite/SpriteBg/Spritebg/").gameObject;
        for (int i = 0; i < 3; i++)
        {
			GameObject obj = UnityEngine.Object.Instantiate(soucreItem) as GameObject;
			UITool.AddChild(obj, parent);
			// Stacks the clones 100 units apart from the top: i = 0, 1, 2 give y = 80, -20, -120.
			obj.transform.localPosition = new Vector3(0, (2 - i) * 100 - 120, 0);
            items.Add(obj);
        }
	}
	 
	protected override void AddEvent()
	{
		MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
		MouseClickEvent.Get(confirmBtn).onClick = OnBtnClicked;
		MouseClickEvent.Get(itemBtn1).onClick = OnBtnClicked;
		MouseClickEvent.Get(itemBtn2).onClick = OnBtnClicked;
		MouseClickEvent.Get(itemBtn3).onClick = OnBtnClicked;
	}
	
	private void OnBtnClicked(GameObject source)
	{
		// Handlers match on these names, such as "Button_Close1" or "itemButton2", so renaming a
		// button in the scene changes which case runs.
		if (onClickBtn != null) onClickBtn(source.name);
	}

    public void ShowCardChange(string tab, int name)//通过注灵石界面点击的物品
    {
        UITool.SetZhuLingStoneIcon(boxIcon, null, tab);
		// For name = 5 the label reads "5级灵石".
		progressLab.text = name + "级灵石";

		//隐藏item
		for (int i = 0; i < items.Count;i++ )
		{
			NGUITools.SetActive(items[i], false);
		}
    }

	private void clickItem(GameObject source)
	{
		int index = items.IndexOf(source);
		WhereDropType item = drops[index];
		UITool.ToLevelMap(item.Chapter, item.Stage, false);
	}
}
