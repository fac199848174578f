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
        embattleComp = cachedGO.GetComponent<UiEmbattle>();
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
