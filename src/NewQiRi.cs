/*
 * Seven-day activity page. A click on one of the seven day buttons goes to setinfo, which
 * highlights that day's sprite. setinfo then calls SHowInfo, which fills the name, time and rule
 * labels and reloads the ClipView with that day's activities as NewSevenItem rows. setinfoData
 * must supply the day list before any day is shown. The chosen day is stored in
 * UIDataManager.Instance.qiRiDay, which the rows read when they draw and when they claim.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewQiRi : BaseView
{
    public StringDelegate onClickBtn;
    List<GameObject> btnList;
    List<UISprite> spriteList;
    public UILabel labName;
    public UILabel labTime;
    public UILabel labNeirong;
    public ClipView clipView;
    List<SevenActivityListConfig> dataSeven;
    public NewQiRi(GameObject go)
        : base(go)
    {

    }

    protected override void InitStatic()
    {
        btnList = new List<GameObject>();
        for (int i = 1; i < 8; i++)
        {
            btnList.Add(mTrans.Find("Sprite/SpriteBtn" + i.ToString()).gameObject);
        }
        spriteList = new List<UISprite>();
        for (int i = 1; i < 8; i++)
        {
            spriteList.Add(mTrans.Find("Sprite/SpriteBtn" + i.ToString() + "/Sprite").GetComponent<UISprite>());
        }
        labName = mTrans.Find("Detail/Label_name").GetComponent<UILabel>();
        labTime = mTrans.Find("Detail/Label_time").GetComponent<UILabel>();
        labNeirong = mTrans.Find("Detail/Label_neirong").GetComponent<UILabel>();
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;

        clipView.Padding = new Vector2(5f, 5f);
        clipView.MaxPerLine = 1;
    }
    private BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        var item = new NewSevenItem(itemGO, itemVO);
        return item;
    }

    protected override void AddEvent()
    {

        MouseClickEvent.Get(btnList[0]).onClick = OnBtnClicked;
        MouseClickEvent.Get(btnList[1]).onClick = OnBtnClicked;
        MouseClickEvent.Get(btnList[2]).onClick = OnBtnClicked;
        MouseClickEvent.Get(btnList[3]).onClick = OnBtnClicked;
        MouseClickEvent.Get(btnList[4]).onClick = OnBtnClicked;
        MouseClickEvent.Get(btnList[5]).onClick = OnBtnClicked;
        MouseClickEvent.Get(btnList[6]).onClick = OnBtnClicked;

    }

    private void OnBtnClicked(GameObject source)
    {
        // Substring(9) drops the nine characters of SpriteBtn, so SpriteBtn3 yields day 3.
        int t = int.Parse(source.name.Substring(9));
        setinfo(t);
    }
    public void setinfo(int id)
    {
        // Only the sprite at index id - 1 is shown; an id outside 1 to 7 hides them all.
        for (int i = 0; i < spriteList.Count; i++)
        {
            if (i == id - 1)
            {
                spriteList[i].alpha = 1f;
            }
            else
            {
                spriteList[i].alpha = 0f;
            }
        }
        SHowInfo(id);
    }
    public void setinfoData(List<SevenActivityListConfig> data)
    {
        dataSeven = data;
    }
    void SHowInfo(int Index)
    {
        // Find returns null when no entry has this CreateDay, and the next line then throws.
        SevenActivityListConfig config = dataSeven.Find((SevenActivityListConfig c) =>
        {
            return c.CreateDay == Index;
        });

        labName.text = "活动名称：" + config.Name;
        labTime.text = "活动时间：角色建立后第" + config.CreateDay + "天";
        Log.Fatlin(string.Format("qiri：  index：{0}，taskday：{1}", Index , UIDataManager.Instance.role.SevenTask.TaskDay));
        // Days before TaskDay are marked expired. With TaskDay 3, days 1 and 2 get the red suffix
        // and days 3 to 7 do not.
        if (UIDataManager.Instance.role.SevenTask.TaskDay <= Index)
        {
            labTime.text = "活动时间：角色建立后第" + Index + "天";
        }
        else
        {
            labTime.text = "活动时间：角色建立后第" + Index + "天   [ff0033](该活动已过期)[-]";
        }
        labNeirong.text = "活动规则：" + config.Desc;

        // Set before ResetAllItem so that the rows it builds read the newly chosen day.
        UIDataManager.Instance.qiRiDay = Index;

        // Each newly chosen day starts scrolled back to the top.
        clipView.ScrollValue = 0;
        clipView.ResetAllItem(config.ActivityList);

    }
}
