/*
 * Shows one mail or notice in a detail popup. SetVO fills the title, content and sender labels,
 * hands the attachment string to a RewardSlotView and labels the action button as close or claim
 * depending on read state. Both buttons report their GameObject name ("Close" or "GetReward")
 * through onClickBtn, and MailMediator switches on that name. Hiding the popup recomputes the main
 * scene's news flag 2 from the read state of the whole mail list.
 */
using UnityEngine;

public class MailDetailView : BaseView
{
    public StringDelegate onClickBtn;

    /// <summary>
    /// 默认未领取显示文案，加入已读使用
    /// </summary>
    public UILabel getRewardBtnLabel;

    GameObject closeBtn;
    GameObject getRewardBtn;
    UILabel titleLabel;
    UILabel contentLabel;
    UILabel senderLabel;


    RewardSlotView rewardView;

    GameObject goRewards;

    //0:打开关闭层级 1:默认
    int type;

    public NoticeConfig vo;

    public MailDetailView(GameObject go)
        : base(go)
    {

    }

    protected override void InitStatic()
    {
        titleLabel = mTrans.Find("Title").gameObject.GetComponent<UILabel>();
        contentLabel = mTrans.Find("ClipPanel/Label_Content").gameObject.GetComponent<UILabel>();
        senderLabel = mTrans.Find("ClipPanel/Label_Sender").gameObject.GetComponent<UILabel>();

        closeBtn = mTrans.Find("Btns/Close").gameObject;
        goRewards = mTrans.Find("Rewards").gameObject;
        getRewardBtn = mTrans.Find("Btns/GetReward").gameObject;
        getRewardBtnLabel = getRewardBtn.transform.Find("Label").GetComponent<UILabel>();

        rewardView = new RewardSlotView(mTrans.Find("Rewards").gameObject);
    }

    protected override void AddEvent()
    {
        // 界面绑定
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(getRewardBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        // Clicks are dropped when no listener is assigned.
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (!isShow)
        {
            // Only the hide path updates the flag, which stays set while any mail in
            // UIDataManager.MailList is unread.
            MainSceneManager.SetHasNews(2, !IsAllNoticeReaded());
        }
    }

    bool IsAllNoticeReaded()
    {
        var list = UIDataManager.Instance.MailList;
        // A missing list counts as all read, so closing the popup clears the flag.
        if (list == null)
        {
            
            return true;
        }

        for (int i = 0, max = list.Count; i < max; i++)
        {
            if (!list[i].IsRead)
            {
                return false;
            }
        }
        return true;
    }


    //默认无附件不显示
    public void SetVO(NoticeConfig vo, int type = 1)
    {
        // A null config leaves the popup unchanged and does not show it.
        if (vo == null) return;

        // Stored as given: 1 by default, and 0 when MailMediator shows a queued notice.
        this.type = type;

        this.vo = vo;

        titleLabel.text = vo.Title;
        contentLabel.text = vo.Content;
        senderLabel.text = vo.Name;

        rewardView.SetVO(vo.GitSt);
        //已读不显示领取按钮
        if (vo.IsRead||string.IsNullOrEmpty(vo.GitSt))
        {
            // Only the label changes; the button keeps its name, so its clicks still reach the
            // mediator as "GetReward".
            getRewardBtnLabel.text = "关闭";
            if (string.IsNullOrEmpty(vo.GitSt))
            {
                // rewardView.SetVO above has shown the reward row; with no attachment it is hidden.
                goRewards.SetActive(false);
            }
            else
            {
                goRewards.SetActive(true);
            }
        }
        else
        {
            // Unread mail that has an attachment shows the claim label.
            getRewardBtnLabel.text = "领取";
        }

        // SetVO always ends by showing the popup, read mails included.
        Show(true);
    }
}
