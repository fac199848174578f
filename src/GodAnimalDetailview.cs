/*
 * Holds the god-beast detail tab: a name label, three property rows, skill and other info labels,
 * owned and cost amounts, and coin, beast and transform buttons. InitStatic gathers the labels by
 * fixed child paths, and AddEvent routes every button to one handler that switches on the clicked
 * object's name.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;

public class GodAnimalDetailview : BaseView
{

    public GameObject Btn_Coin;
    public GameObject Btn_Animal;
    public GameObject Btn_Huanhua;
    public UILabel AnimalNameLab;

    /// <summary>
    /// The four lists line up by index: entry 0 belongs to Property1, entry 2 to Property3.
    /// </summary>
    List<UILabel> proNameLabels;
    List<UILabel> proValueLabels;
    List<UILabel> proNextValueLabels;
    List<UILabel> proUpValueLabels;
    public UILabel SkillLab;
    public UILabel LianxueLab;

    public UILabel MycoinLab;
    public UILabel MyAnmialLab;
    public UILabel CostcoinLab;
    public UILabel CostAnmialLab;
    public GameObject Qustion;
    public GodAnimalDetailview(GameObject go)
        : base(go)
    {

    }


    protected override void InitStatic()
    {
        Btn_Coin = mTrans.Find("Btns/Btn_Coin").gameObject;
        Btn_Animal = mTrans.Find("Btns/Btn_Animal").gameObject;
        Btn_Huanhua = mTrans.Find("Btns/Btn_Huanhua").gameObject;
        AnimalNameLab=mTrans.Find("AnimalModel/name").GetComponent<UILabel>();

        proNameLabels = new List<UILabel>();
        proValueLabels = new List<UILabel>();
        proNextValueLabels = new List<UILabel>();
        proUpValueLabels = new List<UILabel>();
        // i runs 1 to 3, matching the child names Property1 to Property3.
        for (int i = 1; i < 4;i++)
        {
            proNameLabels.Add( mTrans.Find("Info/Property" + i + "/name").GetComponent<UILabel>());
            proValueLabels.Add(mTrans.Find("Info/Property" + i + "/Value").GetComponent<UILabel>());
            proNextValueLabels.Add(mTrans.Find("Info/Property" + i + "/NextValue").GetComponent<UILabel>());
            proUpValueLabels.Add(mTrans.Find("Info/Property" + i + "/UpValue").GetComponent<UILabel>());
        }
        SkillLab=mTrans.Find("Info/Skill/Label").GetComponent<UILabel>();
        LianxueLab = mTrans.Find("Info/Lianxue/Label").GetComponent<UILabel>();
        MycoinLab = mTrans.Find("MyCoin/Value").GetComponent<UILabel>();
        MyAnmialLab = mTrans.Find("MyAnimal/Value").GetComponent<UILabel>();
        Qustion = mTrans.Find("MyAnimal/Qustion").gameObject;
        CostcoinLab = mTrans.Find("Btns/Coin/Label").GetComponent<UILabel>();
        CostAnmialLab = mTrans.Find("Btns/Animal/Label").GetComponent<UILabel>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(Btn_Coin).onClick = OnBtnClicked;
        MouseClickEvent.Get(Btn_Animal).onClick = OnBtnClicked;
        MouseClickEvent.Get(Btn_Huanhua).onClick = OnBtnClicked;
        // The question mark shares the handler, but no case matches its name.
        MouseClickEvent.Get(Qustion).onClick = OnBtnClicked;
    }
    void OnBtnClicked(GameObject source)
    {
        switch (source.name)
        {
            case "Btn_Coin":
                break;
            case "Btn_Animal":
				break;
            case "Btn_Huanhua":
                // Asks GodAnimalMediator to reopen the panel on the Change tab; the enum travels
                // as the notification body.
                Facade.Instance.SendNotification("OPEN_GODANIMAL_VIEW",GodAnimalView.Tab.Change);
                break;

        }
    }
    public override void Show(bool isShow)
    {
        base.Show(isShow);
    }

}
