/*
 * Renders one chat row from a TorredexMessage. SerVo fills it in: a text message shows the
 * sender's name and content and hides the voice widgets. An audio message instead lays out a voice
 * bar sized by duration, followed by a seconds label. Clicking the voice bar replays the stored
 * message. Clicking the name button asks for confirmation and then sends a friend invite to the
 * role id parsed from the text. SerVo must run before any click, because both handlers read VO and
 * RoleId.
 */
using UnityEngine;
using torredex;
public class ChatRenderItem : BaseView
{
    public UILabel ContentLab;
    public UISprite VoiceBg;
    public UISprite Bg;
    public UILabel TimeLab;
    public UISprite Point;
    public GameObject VoiceBgObj;
    public GameObject NameBtn;
    public UISprite NameBtnUISprite;
    /// <summary>
    /// Message last passed to SerVo; PlaySound replays it and AddFriend reads its sender name.
    /// </summary>
    private TorredexMessage VO;
    private string RoleId;//说话人ID;
    public ChatRenderItem(GameObject go)
        : base(go)
    { }

    protected override void InitStatic()
    {
        // Each lookup depends on the prefab's child paths; a missing child makes Find return null
        // and the GetComponent call throw.
        ContentLab = mTrans.Find("ContentLab").GetComponent<UILabel>();
        TimeLab = mTrans.Find("TimeLab").GetComponent<UILabel>();
        VoiceBgObj = mTrans.Find("VoiceBg").gameObject;
        VoiceBg = mTrans.Find("VoiceBg").GetComponent<UISprite>();
        Bg = mTrans.Find("Bg").GetComponent<UISprite>();
        Point = mTrans.Find("TimeLab/Point").GetComponent<UISprite>();
        NameBtn = mTrans.Find("ContentLab/NameBtn").gameObject;
        NameBtnUISprite = mTrans.Find("ContentLab/NameBtn").GetComponent<UISprite>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(VoiceBgObj, 1).onClick = PlaySound;
        MouseClickEvent.Get(NameBtn, 1).onClick = AddFriend;
    }

    private void PlaySound(GameObject parame)
    {
        // Stops whatever is playing first, so only one message plays at a time.
        TorredexAPI.GetInstance().StopPlay();
        TorredexAPI.GetInstance().PlayMessage(VO);
    }

    private void AddFriend(GameObject parame)
    {
        // Does nothing when no role id was parsed (audio rows, or text without '&') or when the id
        // is the local player's own.
        if (!string.IsNullOrEmpty(RoleId) && RoleId != UIDataManager.Instance.role._id)
        {
            MsgBox.Instance.Show(SureHandler, string.Empty, "确定添加" + VO.sender.Name + "为好友", "确定", "取消");
        }
    }
    private void SureHandler(bool parame)
    {
        if (parame)
        {
            // The reply data is ignored; the player only sees a floating notice for 2 seconds.
            Cmds1.SendInvite(RoleId, delegate(FriendBag data) { UITool.ShowFloatMsg("请求已经发送", 2); });
        }
    }
    public void SerVo(TorredexMessage message)
    {
        VO = message;
        if (message.type == TorredexMessageType.Text)
        {
            string text = message.text ?? string.Empty;
            // Text messages carry 'roleId&content'. Everything after the first '&' is shown.
            string[] contents = text.Split(new char[] { '&' }, 2);
            if (contents.Length > 1)
            {
                RoleId = contents[0];
                ContentLab.text = message.sender.Name + ":" + contents[1];
            }
            else
            {
                RoleId = string.Empty;
                ContentLab.text = message.sender.Name + ":" + text;
            }
            // Text rows never use the voice bar, its dot or the time label, so all three are made
            // transparent.
            VoiceBg.alpha = Point.alpha = TimeLab.alpha = 0;
            // Sizes the name button at 35 units per character, e.g. a 4-character name gives width
            // 140.
            NameBtnUISprite.width = message.sender.Name.Length * 35;
        }
        else if (message.type == TorredexMessageType.Audio)
        {
            ContentLab.text = message.sender.Name + ":";
            // Places the voice bar 5 units to the right of the end of the name label.
            VoiceBg.transform.localPosition = new Vector3(ContentLab.transform.localPosition.x + ContentLab.width + 5, 0, 0);
            // Duration is in milliseconds with 20000 as full length: 5000 ms gives rate 0.25,
            // width 150 and label "5s", while 5999 ms still shows "5s" after integer division.
            float rate = message.media.Duration / 20000f;
            VoiceBg.width = (int)(600 * rate);
            TimeLab.text = message.media.Duration / 1000 + "s";
            TimeLab.transform.localPosition = new Vector3(VoiceBg.transform.localPosition.x + VoiceBg.width + 5, TimeLab.transform.localPosition.y, 0);
        }
    }
    public bool NeedShowBg
    {
        set
        {
            // Uses alpha rather than deactivation, so the row keeps its layout.
            Bg.alpha = value ? 1 : 0;
        }
    }
    public void Remove()
    {
        // Destroys the row's GameObject; the item must not be used afterwards.
        Object.Destroy(cachedGO);
    }
}
