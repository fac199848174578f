/*
 * One VIP privilege reward cell: InitStatic finds its icon, name, count and highlight sprite, and
 * SetInfo writes the count and name.
 */
using UnityEngine;

public class VipPrItem : BaseView
{
    public StringDelegate onClickBtn;      //按钮事件                                                   
    public VIPGiftConfig vo;
    public UISprite iconSprite;

    private UILabel name;
    private UILabel num;
    public UISprite content1;
    
    private bool isLoading = false;
    public VipPrItem(GameObject go) : base(go)
    {
       
    }

    protected override void InitStatic()
    {
        Transform tmp = mTrans.Find("Spritebg/icon");
        if (tmp != null)
            iconSprite = tmp.GetComponent<UISprite>();

        // Each child is optional, and a missing one leaves its field null.
        tmp = mTrans.Find("Spritebg/Label");
        if (tmp != null)
            name = tmp.GetComponent<UILabel>();

        tmp = mTrans.Find("Spritebg/num");
        if (tmp != null)
            num = tmp.GetComponent<UILabel>();
        
        tmp = mTrans.Find("Spritebg/Sprite");
        if (tmp != null)
        {
            content1 = tmp.GetComponent<UISprite>();
            content1.alpha = 0f;
        }
    }
    public void SetInfo(int count,string lab)
    {
        // Counts from 10000 up are shown in units of ten thousand using integer division, so 25000
        // shows x2万 and 19999 shows x1万.
        if (count < 10000)
        {
            num.text = string.Format("x{0}",count);
        }
        else
        {
            num.text = string.Format("x{0}万", count / 10000);
        }
        
        name.text = lab;
    }
}
