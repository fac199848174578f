using UnityEngine;

/// <summary>
/// The skip-tutorial button, shown once a guide step has waited 15 seconds; confirming ends the
/// whole tutorial.
/// </summary>
public class GuildBtn : BaseView
{
    private static GuildBtn instance;

    public static GuildBtn Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GuildBtn(UITool.FindUIGameObject("GuildBtn", UITool.PanelType.TopRight));
            }
            return instance;
        }
    }

    public GuildBtn(GameObject go)
        : base(go)
    {
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(mGO).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        MsgBox.Instance.Show(OnPassConfirm, "提示", "确定跳过新手引导？", "确定", "取消");
    }

    private void OnPassConfirm(bool result)
    {
        if (result)
        {
            NewGuildManager.Instance.OverGuild();
        }
    }
}
