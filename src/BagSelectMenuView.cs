/*
 * Detail popup for the card in vo. InitStatic finds the buttons and labels by child path.
 * Show(true) fills them from vo and its LvData, and any button or mask click reports the clicked
 * object's name through onClickBtn and then hides the popup. vo must be set before Show(true).
 */
using UnityEngine;

public class BagSelectMenuView : BaseView
{
    public HeroConfig vo;

    /// <summary>
    /// Write-only; Show never touches the skill label, so it keeps whatever was last assigned here.
    /// </summary>
    public string skillDetail
    {
        set
        {
            skillLabel.text = value;
        }
    }

    public StringDelegate onClickBtn;
    private GameObject cancelBtn;
    private GameObject selectBtn;
    private GameObject detailBtn;

    private UILabel nameLabel;
    private UILabel leaderShipLabel;
    private UILabel levelLabel;
    private UILabel jobLabel;
    private UILabel attackLabel;
    private UILabel hpLabel;
    private UILabel skillLabel;
    private UISprite iconSprite;

    public BagSelectMenuView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        cancelBtn = mTrans.Find("Btn/Cancel").gameObject;
        selectBtn = mTrans.Find("Btn/Select").gameObject;
        detailBtn = mTrans.Find("Btn/Detail").gameObject;

        nameLabel = mTrans.Find("Label/Name").GetComponent<UILabel>();
        leaderShipLabel = mTrans.Find("Label/LeaderShip").GetComponent<UILabel>();
        levelLabel = mTrans.Find("Label/Level").GetComponent<UILabel>();
        jobLabel = mTrans.Find("Label/Job").GetComponent<UILabel>();
        attackLabel = mTrans.Find("Label/Attack").GetComponent<UILabel>();
        hpLabel = mTrans.Find("Label/Hp").GetComponent<UILabel>();
        skillLabel = mTrans.Find("Label/Skill").GetComponent<UILabel>();
        iconSprite = mTrans.Find("Icon").GetComponent<UISprite>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(cancelBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(selectBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(detailBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(mTrans.Find("Mask").gameObject).onClick = OnBtnClicked;
    }

    /// <summary>
    /// The callback runs before the popup hides, and every button closes the popup.
    /// </summary>
    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn(source.name);
        Show(false);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);

        if (isShow)
        {
            CardsQualityDataConfig data = vo.LvData;
            UITool.SetCardIcon(iconSprite, null, vo.Name, data.Quality);
            leaderShipLabel.text = "领导力：" + data.Leadership;
            nameLabel.text = vo.Name;
            levelLabel.text = "LV." + vo.Level;
            // Character is clamped into the JobSign range. Example: with 4 entries, a Character of
            // 9 uses index 3 and -1 uses index 0.
            jobLabel.text = "职业：" + Language.JobSign[Mathf.Clamp(vo.Character, 0, Language.JobSign.Length-1)];
            // Attack is the base value plus one increment per level. Example: 100 + 10 * 5 = 150;
            // the HP line below works the same way.
            attackLabel.text = "攻击：" + (vo.CardsBattle.Attack + vo.Level * data.AttackInit);
            hpLabel.text = "生命：" + (vo.CardsBattle.Life + vo.Level * data.LifeInit);
        }
    }
}
