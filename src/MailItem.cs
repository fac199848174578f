/*
 * Renders one row of the mail list from a NoticeConfig: the title, the read state coloured green
 * for read and red for unread, and the display date. The delete button forwards its GameObject
 * name through onClickBtn, which MailView wires when it creates the row.
 */
using UnityEngine;
public class MailItem : BaseItem
{
    public StringDelegate onClickBtn;

    GameObject deleteBtn;
    UILabel detaillLabel;
    UILabel stateLabel;
    UILabel timeLabel;
    UILabel senderLabel;

    NoticeConfig vo;

    public MailItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {
        // The cast yields null for anything that is not a NoticeConfig, and Update then leaves the
        // labels untouched.
        vo = itemVO as NoticeConfig;
    }

    protected override void InitStatic()
    {
        base.InitStatic();

        deleteBtn = mTrans.Find("Btn_Delete").gameObject;
        detaillLabel = mTrans.Find("Detail/Label").GetComponent<UILabel>();
        timeLabel = mTrans.Find("Time/Label").GetComponent<UILabel>();
        stateLabel = mTrans.Find("State/Label").GetComponent<UILabel>();
        senderLabel = mTrans.Find("Sender/Label").GetComponent<UILabel>();
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        MouseClickEvent.Get(deleteBtn).onClick = OnBtnClicked;

    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    protected override void UpdateItemVO(object itemVO)
    {
        // vo is replaced before the base call so that the row's field already refers to the new
        // item.
        vo = itemVO as NoticeConfig;

        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        Color mailColor = new Color();
        if (vo != null)
        {
            detaillLabel.text = vo.Title; 
            stateLabel.text = vo.IsRead ? "已读" : "未读";
            stateLabel.color = vo.IsRead ? Color.green : Color.red;

            timeLabel.text = vo.ShowDay;
        }
    }
}
