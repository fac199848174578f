/*
 * Shows a paged strip of notice buttons and the title and body of the selected notice. On the
 * first Show(true) it requests the list through Cmds1, sorts it by numeric _id, works out the last
 * page index and clones one button per notice from a hidden template. The first button is then
 * selected. Clicking a button lights it, dims the previous one and fills the text. MoveLeft and
 * MoveRight slide the strip one 1000-unit page at a time.
 */
using System.Collections.Generic;
using UnityEngine;
public class NoticeView : BasePanel {

    public StringDelegate onClickBtn;
    GameObject closeBtn;
    GameObject LeftBtn;
    GameObject RightBtn;
    public UILabel TitleLab;
    public UILabel ContentLab;
    public GameObject BtnPangel;
    public GameObject Item;
    List<GameObject> Items;
    List<PublicNoticeConfig> data;
    List<UISprite> Lights;
    int TotalPage; //总页数
    GameObject LastItem;
    int LastIndex;
    GameObject ContentObj;
    public NoticeView(GameObject go) : base(go) 
    {
        Items = new List<GameObject>();
	    Lights = new List<UISprite>();
    }

	protected override void InitStatic() 
	{         
        closeBtn = mTrans.Find("Btns/Btn_Close").gameObject;
        LeftBtn = mTrans.Find("Btns/LeftBtn").gameObject;
        RightBtn = mTrans.Find("Btns/RightBtn").gameObject;
        TitleLab = mTrans.Find("Content/Title/Value").GetComponent<UILabel>();
        ContentLab = mTrans.Find("Content/ContentLab").GetComponent<UILabel>();
        ContentObj = mTrans.Find("Content").gameObject;
        

        Item = mTrans.Find("Btns/ItemsBtn/Item").gameObject;
        Item.SetActive(false);
        BtnPangel = mTrans.Find("Btns/ItemsBtn").gameObject;
        
    }

    protected override void AddEvent() 
	{
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(LeftBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(RightBtn).onClick = OnBtnClicked;
    }

	private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        // 正在加载数据
        if (isShow && data == null)
        {
            // The list is fetched only while data is null, so later opens reuse the buttons
            // already built.
            Cmds1.GetPublicNoticeList((_data) =>
            {
                data = _data;
                data.Sort(SortHeroByAttack);
                // Integer division runs before Ceil, so both branches give the zero-based index of
                // the last page of four. For example, 8 notices give 8/4-1 = 1, 6 give 6/4 = 1,
                // and 3 give 0. MoveRight uses this value as its leftmost limit.
                if (data.Count % 4 == 0)
                {
                    TotalPage = (data.Count / 4) - 1;
                }
                else
                {
                    TotalPage = (int)Mathf.Ceil(data.Count / 4);
                }
                CreatItem();
            });
        }
	}

    /// <summary>
    /// Orders notices by _id read as an integer, ascending, so 2 comes before 10. Each _id must
    /// parse as an integer, and a null entry compares equal to anything.
    /// </summary>
    public int SortHeroByAttack(PublicNoticeConfig a, PublicNoticeConfig b)
    {
        if (a != null && b != null)
        {
            if (int.Parse(a._id) < int.Parse(b._id))
                return -1;
            if (int.Parse(a._id) > int.Parse(b._id))
                return 1;
        }
        return 0;
    }
    void CreatItem()
    {
        int Length = data.Count;
        for (var i = 0; i < Length; i++)
        {
	        // Each clone goes under ItemsBtn, 248.4 units right of the one before, starting at x
	        // -368.8, so the fifth sits at 624.8. It shows the notice's CoinName sprite and Title,
	        // and its highlight starts hidden. Items and Lights share indexes with data.
	        var obj = Object.Instantiate(Item) as GameObject;
            UITool.AddChild(obj, mTrans.Find("Btns/ItemsBtn").gameObject);
            obj.SetActive(true);
            obj.transform.localPosition=new Vector3(-368.8f+i*248.4f,-260f,0.0f);
            obj.transform.GetComponent<UISprite>().spriteName = data[i].CoinName;
            obj.transform.GetComponent<UIButton>().normalSprite = data[i].CoinName;
            obj.transform.Find("Label").GetComponent<UILabel>().text = data[i].Title;
            UISprite light = obj.transform.Find("Light").GetComponent<UISprite>();
            Lights.Add(light);
            light.alpha = 0;
            Items.Add(obj);
	        MouseClickEvent.Get(obj).onClick = ItemClickHandler;
          
        }
        // Selecting the first button fills the text area before any click.
        if (Items.Count > 0)
        {
            ItemClickHandler(Items[0]);
        }
    }

    void ItemClickHandler(GameObject soure)
    {
        // LastItem is null only before the first selection. From then on the previous highlight is
        // hidden first.
        if (LastItem != null)
        {
		    Lights[LastIndex].alpha = 0;
        }
	    // The clicked button's index in Items also indexes Lights and data.
	    var key = Items.IndexOf(soure);
        LastIndex = key;
        LastItem = soure;
	    Lights[key].alpha = 1;
        PublicNoticeConfig item = data[key];
        TitleLab.text = item.Title;
        ContentLab.text = item.Content;
        ScrollToTop();
    }

    /// <summary>
    /// Resets the content panel's position and clip offset together, returning a scrolled notice
    /// body to its start.
    /// </summary>
    private void ScrollToTop()
    {
        ContentObj.transform.localPosition = new Vector3(-34, -19, 0);
        ContentObj.GetComponent<UIPanel>().clipOffset = new Vector2(87, -8.5f);
    }


    public void MoveLeft()
    {
        // Shifts the strip right by one page, capped at x 0. The clip offset tweens to the negated
        // target so the visible window stays put; for example, going from -2000 to -1000 sets the
        // offset to 1000.
        float target = (BtnPangel.transform.localPosition.x + 1000) > 0
            ? 0
            : BtnPangel.transform.localPosition.x + 1000;
        LeanTween.moveLocalX(BtnPangel, target, 0.6f).onComplete = MoveCOmplete;
        LeanTween.value(BtnPangel, value, BtnPangel.GetComponent<UIPanel>().clipOffset.x, -target, 0.6f);
    }

    public void MoveRight()
    {
        // The leftmost allowed x is -TotalPage*1000. With TotalPage 1, a move right from 0 stops
        // at -1000.
        float most = -( TotalPage * 1000);
        float target = (BtnPangel.transform.localPosition.x - 1000) < most
            ? most
            : BtnPangel.transform.localPosition.x - 1000;
        LeanTween.moveLocalX(BtnPangel, target, 0.6f).onComplete = MoveCOmplete;
        LeanTween.value(BtnPangel, value, BtnPangel.GetComponent<UIPanel>().clipOffset.x, -target, 0.6f);
    }

    /// <summary>
    /// LeanTween.value callback that writes the tweened number into the clip offset x.
    /// </summary>
    void value(float val)
    {
        BtnPangel.GetComponent<UIPanel>().clipOffset = new Vector2(val, 0);
    }

    bool movEnd=true;
    void MoveCOmplete()
    {
        movEnd = true;
    }

}
