/*
 * Tab page of the guild panel with two activity buttons, both handled by one click callback that
 * branches on the clicked object's name. One button requests the guild fatigue call under a
 * loading overlay and stores the reply as the shared role data. The other asks the panel, by
 * notification, to open the activity content page.
 */
using UnityEngine;
using PureMVC.Patterns;

public class GuildActivityView : BaseView
{
    public StringDelegate onClickBtn;

    public GameObject canbaiBtn;
    public GameObject kaiqiBtn;
   

    public GuildActivityView(GameObject go)
        : base(go)
    {
         

    }

    protected override void InitStatic()
    {
        canbaiBtn = mTrans.Find("ClipView/Panel/ItemRoot/Item0/Btn_Join").gameObject;
        kaiqiBtn = mTrans.Find("ClipView/Panel/ItemRoot/Item1/Btn_Join1").gameObject;
    }

    

    protected override void AddEvent()
    {
        MouseClickEvent.Get(canbaiBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(kaiqiBtn, 1f).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {

        
        // Branches on the scene object's name, so renaming either button in the hierarchy drops
        // its action without any error.
        switch (source.name)
        {
            case "Btn_Join":

                UITool.ShowLoading(true, true);
                Cmds1.GetSociatyFatigue((data) =>
                {
                    UITool.ShowLoading(false);
                    UIDataManager.Instance.role=data;
                }, null);
                break;
            case "Btn_Join1":
                Facade.Instance.SendNotification("OPEN_GUID", GuildView.Tab.GuildActivityContent);
                break;

        }

    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
    }


   
}
