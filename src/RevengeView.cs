/*
 * Lists the players who robbed this fief and lets the player strike back. Opening fetches the list
 * first and displays the view only when it has entries, each becoming a RevengeItem in a
 * one-column ClipView. An item shows who robbed and what was lost. Its button loads that player's
 * fief, marks the fight as revenge and opens the embattle screen.
 */
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;

public class RevengeView:BaseView
{
    public GameObject closeBtn;
    public ClipView clipView;

    public RevengeView(GameObject go)
        : base(go)
    {

    }
    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        clipView = new ClipView(mTrans.Find("ClipView").gameObject);
        clipView.createItem = CreateItem;
        clipView.Padding = new Vector2(5, 5);
        clipView.MaxPerLine = 1;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }

    void OnBtnClicked(GameObject source)
    {
        Show(false);
    }

    public override void Show(bool isShow)
    {
        if (isShow)
        {
            // Loading stays up until the reply; a null or empty list shows a message instead of
            // calling base.Show.
            UITool.ShowLoading(true);
            Cmds1.HandleFiefRevengeList((data) =>
            {
                UITool.ShowLoading(false);
                if (data != null && data.Count > 0)
                {
                    base.Show(isShow);
                    clipView.ResetAllItem(data);
                }
                else
                {
                    UITool.ShowFloatMsg("您的复仇列表为空", 2);
                }
            }, null);
        }
        else base.Show(isShow);
    }

    BaseItem CreateItem(GameObject itemGO, object itemVO)
    {
        RevengeItem item = new RevengeItem(itemGO, itemVO);
        return item;
    }
}

public class RevengeItem : BaseItem
{
    public GameObject RevengeBtn;
    public UILabel nameLabel, LoseLabel;
    FiefLogConfig vo;
    DefendCardItemView defendView;

    public RevengeItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {

    }

    protected override void InitStatic()
    {
        base.InitStatic();
        RevengeBtn = mTrans.Find("ChangelBtn").gameObject;
        nameLabel = mTrans.Find("Label_Name").GetComponent<UILabel>();
        LoseLabel = mTrans.Find("LoseLabel").GetComponent<UILabel>();
        defendView=new DefendCardItemView(mTrans.Find("Defend").gameObject,true);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(RevengeBtn).onClick = OnBtnClicked;
    }

    void OnBtnClicked(GameObject source)
    {
        // Clicks before any data is bound do nothing.
        if (vo!=null)
        {
            Cmds1.HandleGetOneRoleFief(vo.FromPlayerId, (data) =>
            {
                // Sets isRevenge to 1 where the plunder screen sets -1, and the fetched fief
                // becomes the enemy before embattle opens.
                FengFieldData.Instance.isRevenge = 1;
                FengFieldData.Instance.enemyFiefConfig = data;
                GameManager.GAMEMODE = GameManager.GameMODE.FIELD;
                SceneControl.Instance.battleType = SceneControl.BattleType.FIELD;
                FengFieldData.Instance.isChangeZhen = 0;
                FengFieldData.Instance.type = 0;
                Facade.Instance.SendNotification("OPEN_EMBATTLE");
            },null);
        }
    }

    protected override void UpdateItemVO(object itemVO)
    {
        // Assigned before the base call so that vo is already set if the base code refreshes the
        // display.
        vo = itemVO as FiefLogConfig;
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (vo!=null)
        {
            nameLabel.text = vo.Name;
            // Only the first non-zero loss is shown, in coin, diamond, material order; with none,
            // LoseLabel keeps its previous text.
            if (vo.RobbedCoin > 0)
            {
                LoseLabel.text = "失败!损失" + vo.RobbedCoin + "金币";
            }
            else if (vo.RobbedDiamond > 0)
            {
                LoseLabel.text = "失败!损失"+vo.RobbedDiamond+"元宝";
            }
            else if (vo.RobbedAnimal>0)
            {
                LoseLabel.text = "失败!损失" + vo.RobbedAnimal + "个神兽材料";
            }
            // Defenders come from the log entry itself, without a separate fetch.
            defendView.SetDefendCards(vo.DefaultZhen, vo.Bag, vo.TalentLevel, false);
        }
    }

}
