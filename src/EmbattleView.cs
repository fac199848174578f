using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 布阵界面: the lineup (the UiEmbattle component on the screen's root) and the bag of cards to put
/// on it.
/// </summary>
public class EmbattleView : BasePanel
{
    public StringDelegate onClickBtn;
    public UiEmbattle embattleComp;
    public BagSelect bagSelectView;

    private GameObject closeBtn;

    public EmbattleView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        // Hidden until shown, so that UiEmbattle sets up (OnEnable) with its rows and seats known.
        cachedGO.SetActive(false);
        embattleComp = cachedGO.GetComponent<UiEmbattle>();
        // No card is picked on the buttons yet, and the hints belong to this screen.
        foreach (MyUiButton button in new MyUiButton[] { embattleComp.BChangeMode, embattleComp.BDetails })
        {
            button.CurrentCard.gameObject.SetActive(false);
            button.CurrentCard = null;
        }
        // The prefab leaves AidHero empty (the helper's card comes from the pool; a blank one would
        // be Rest on close), and tags the bag that a dragged card (MyDragDrop) goes back to.
        embattleComp.AidHero = null;
        embattleComp.Bag.gameObject.tag = "Bag";
        embattleComp.HintManager.UiEmbattle.gameObject.SetActive(false);
        embattleComp.HintManager.UiEmbattle = embattleComp;
        // The rows' numbers (seats 1-3 and 4-6) and the seat bases, indexed by seat 1 to 6 (0 unused).
        embattleComp.Row1.Row = 1;
        embattleComp.Row2.Row = 2;
        if (embattleComp.AttackModeSeatList.Count == 0)
        {
            for (int i = 0; i <= 6; i++)
            {
                embattleComp.AttackModeSeatList.Add(mTrans.Find("Seats/Seat" + i).GetComponent<UISprite>());
            }
        }
        bagSelectView = new BagSelect(mTrans.Find("Bag").gameObject, this);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }

    private void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
            onClickBtn(source.name);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            bagSelectView.Update();
        }
    }

    /// <summary>
    /// The cards of the bag; a click puts the card on the lineup.
    /// </summary>
    public class BagSelect : BaseView
    {
        private EmbattleView owner;
        private ClipView clipView;
        private List<HeroConfig> data = new List<HeroConfig>();

        public BagSelect(GameObject go, EmbattleView owner)
            : base(go)
        {
            this.owner = owner;
        }

        protected override void InitStatic()
        {
            clipView = new ClipView(mTrans.Find("ClipView").gameObject);
            clipView.createItem = CreateItem;
            clipView.Padding = new Vector2(15, 20);
            clipView.MaxPerLine = 3;
        }

        protected override void AddEvent()
        {
            clipView.onClickItem = OnClickItem;
        }

        BaseItem CreateItem(GameObject itemGO, object itemVO)
        {
            return new CardGridItem(itemGO, itemVO) { toggleValue = false };
        }

        void OnClickItem(BaseItem source)
        {
            if (source.itemVO == null)
            {
                return;
            }
            owner.embattleComp.addHero(source);
        }

        /// <summary>
        /// Shows the bag again, as the lineup changed.
        /// </summary>
        public void Update()
        {
            data.Clear();
            data.AddRange(UIDataManager.Instance.Bag);
            DataSort.SortHeroCard(data, HeroCardSortType.Leader);
            clipView.ResetAllItem(data);
        }
    }
}
