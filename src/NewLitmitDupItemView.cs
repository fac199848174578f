using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One channel of the time-limited dungeons: the choice item applied to the channel's stages. The
/// first stage stands for the channel (fatigue shown, level lock); the item's own button enters the
/// channel and its question button shows the channel's info.
/// </summary>
public class NewLitmitDupItemView : LitmitDupChoiceItemView
{
    public delegate void OnItemClick(NewLitmitDupItemView item);
    public OnItemClick onChannelClick;
    public OnItemClick onQustionClick;

    private List<ZhenConfig> stages;
    private GameObject questionBtn;

    public NewLitmitDupItemView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        base.InitStatic();
        questionBtn = mTrans.Find("Btn_Question").gameObject;
    }

    protected override void AddEvent()
    {
        base.AddEvent();
        onClick = ChannelClick;
        MouseClickEvent.Get(questionBtn).onClick = QuestionClick;
    }

    /// <summary>
    /// The channel's stages; the list must not be empty.
    /// </summary>
    public new List<ZhenConfig> VO
    {
        get { return stages; }
        set
        {
            stages = value;
            base.VO = stages[0];
        }
    }

    private void ChannelClick(LitmitDupChoiceItemView source)
    {
        if (onChannelClick != null)
            onChannelClick(this);
    }

    private void QuestionClick(GameObject source)
    {
        if (onQustionClick != null)
            onQustionClick(this);
    }
}
