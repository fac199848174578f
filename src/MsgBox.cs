using UnityEngine;

/// <summary>
/// Shared message box: a title, a text and one or two buttons. The confirm button answers true and
/// the cancel button false; the box is hidden before the callback runs, so a callback may show the
/// box again. With cancelIsAnswer false both buttons are choices, so the close button is shown to
/// leave without answering.
/// </summary>
public class MsgBox : BasePanel
{
    private static MsgBox instance;

    public static MsgBox Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MsgBox(UITool.FindUIGameObject("MsgBox", UITool.PanelType.Center));
                instance.Show(false);
            }
            return instance;
        }
    }

    private UILabel titleLabel;
    private UILabel textLabel;
    private GameObject confirmBtn;
    private GameObject cancelBtn;
    private GameObject closeBtn;
    private UILabel confirmLabel;
    private UILabel cancelLabel;
    private BoolDelegate callback;

    public MsgBox(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        titleLabel = mTrans.Find("Title").GetComponent<UILabel>();
        textLabel = mTrans.Find("Text").GetComponent<UILabel>();
        confirmBtn = mTrans.Find("Btn_Confirm").gameObject;
        cancelBtn = mTrans.Find("Btn_Cancel").gameObject;
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        confirmLabel = confirmBtn.transform.Find("Label").GetComponent<UILabel>();
        cancelLabel = cancelBtn.transform.Find("Label").GetComponent<UILabel>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(confirmBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(cancelBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }

    public void Show(BoolDelegate callback, string title, string text, string okLabel = "确定", string cancelLabel = null, bool cancelIsAnswer = true)
    {
        this.callback = callback;
        titleLabel.text = title;
        textLabel.text = text;
        confirmLabel.text = okLabel;
        bool hasCancel = !string.IsNullOrEmpty(cancelLabel);
        this.cancelLabel.text = hasCancel ? cancelLabel : string.Empty;
        NGUITools.SetActive(cancelBtn, hasCancel);
        NGUITools.SetActive(closeBtn, hasCancel && !cancelIsAnswer);
        Show(true);
    }

    /// <summary>
    /// Hiding from outside (the back key) drops the pending callback unanswered.
    /// </summary>
    public override void Show(bool isShow = true)
    {
        if (!isShow)
        {
            callback = null;
        }
        base.Show(isShow);
    }

    private void OnBtnClicked(GameObject source)
    {
        BoolDelegate answer = callback;
        Show(false);
        if (answer == null || source == closeBtn)
        {
            return;
        }
        answer(source == confirmBtn);
    }
}
