/*
 * Description editing dialog. Confirm sends the label's text as the new guild description. On
 * success it stores the returned guild config, closes and reopens the MyGuild tab.
 */
using UnityEngine;
using PureMVC.Patterns;

public class GuildDesSettingView : BaseView
{
    public GameObject closeBtn;
    public GameObject confirmBtn;
    public UILabel inputeLbel;
   

    public GuildDesSettingView(GameObject go)
        : base(go)
    {



    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        confirmBtn = mTrans.Find("Btn_Confirm").gameObject;
        inputeLbel = mTrans.Find("Input_Description/Label").gameObject.GetComponent<UILabel>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn, 1f).onClick = OnBtnClicked;
        MouseClickEvent.Get(confirmBtn, 1f).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {

        switch (source.name)
        {
            // Close only hides the dialog; nothing is sent.
            case "Btn_Close":
                Show(false);
                break;
            case "Btn_Confirm":

                // The label still shows its prompt text when nothing was typed, so matching the
                // prompt refuses an empty description.
                if (inputeLbel.text == "公会描述不超过15个字")
                {
                    UITool.ShowFloatMsg("请输入公会描述", 2);
                    return;
                }
                UITool.ShowLoading(true, true);
                // The empty name is sent along with the current icon, so only the description
                // changes. A failed request hides the loading overlay through ExchangeBase's
                // errorCallBack.
                Cmds1.ModifySociatyInfo(string.Empty, inputeLbel.text, UIDataManager.Instance.sociatyConfig.IcoInfo, (data) =>
                    {
                        // The returned config replaces the shared one before the notification, so
                        // any view drawn in response reads the updated description.
                        UIDataManager.Instance.sociatyConfig = data;
                        UITool.ShowLoading(false);
                        Show(false);
                        Facade.Instance.SendNotification("OPEN_GUID", GuildView.Tab.MyGuild);
                    }, null);
                break;
        }
    }


}
