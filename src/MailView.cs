/*
 * Holds the mail panel's two parts: the scrolling list of MailItem rows under "Main" and the
 * MailDetailView popup. Show chooses which part is visible from currTab: the mail tab shows the
 * list with the popup hidden, and the notice tab hides the list and shows the popup alone. Hiding
 * the panel also hides the popup.
 */
using UnityEngine;
public class MailView : BasePanel
{

    public enum Tab
    {
        Mail,
        Notice
    }

    /// <summary>
    /// 当前显示页签
    /// </summary>
    public Tab currTab { get; set; }

    public VoidDelegate OnClickConfirmBtn;
    public StringDelegate onClickBtn;


    GameObject CloseBtn;

    public ClipView clipView;

    public MailDetailView mailDetailView;

    GameObject mainGO;

    public MailView(GameObject go)
        : base(go)
    { 
    
    }

    protected override void InitStatic()
    {
        mainGO = mTrans.Find("Main").gameObject;

        CloseBtn = mTrans.Find("Main/Btn_Close").gameObject;

        // One mail per line with a padding of 5 by 5, and the rows are built through CreateItem.
        clipView = new ClipView(mTrans.Find("Main/ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 1;

        mailDetailView = new MailDetailView(mTrans.Find("MailDetail").gameObject);
    }

    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        // Each row's button callback is wired at creation, so a delete click lands in
        // OnItemBtnClicked.
        return new MailItem(itemGO, itemVO)
        {
            onClickBtn = OnItemBtnClicked
        };
    }

    private void OnItemBtnClicked(string btnName)
    {
        switch (btnName)
        {
            case "Btn_Delete":
                // The delete button only writes a log message here.
                Debug.Log("删除邮件!");
                break;
        }
    }

    protected override void AddEvent()
    {
        // 界面绑定
        MouseClickEvent.Get(CloseBtn).onClick = OnBtnClicked;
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

        if (isShow)
        {
            switch (currTab)
            {
                case Tab.Mail:
                    mainGO.SetActive(true);
                    mailDetailView.Show(false);
                    break;

                case Tab.Notice:
                    mainGO.SetActive(false);
                    mailDetailView.Show(true);
                    break;

            }
            
        }
        else
        {
            mailDetailView.Show(false);
        }
    }
}
