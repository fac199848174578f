/*
 * Represents the sell confirmation panel. Assigning sellList rebuilds two lists that run in
 * parallel with it: bag indices and card ids. The price setter writes the total to a label. Both
 * buttons report their GameObject name through onClickBtn, so the listener tells sell from cancel
 * by name.
 */
using UnityEngine;
using System.Collections.Generic;
using PureMVC.Patterns;

public class SellCardView : BaseView
{
    public StringDelegate onClickBtn;
    public List<int> sellIndexs;
    public List<string> sellIDs;
    private List<HeroConfig> _selectList;

    public List<HeroConfig> sellList
    {
        get { return _selectList; }
        // Needs a non-null list. Each assignment clears and refills sellIndexs and sellIDs, so
        // entry i in each matches card i.
        set
        {
            _selectList = value;
            sellIndexs.Clear();
            sellIDs.Clear();
            for (int i = 0, len = _selectList.Count; i < len; i++)
            {
                sellIndexs.Add( UIDataManager.Instance.GetBagIndex(_selectList[i]));
                sellIDs.Add(_selectList[i]._id);
            }
        }
    }

    private GameObject SellBtn;
    private GameObject CancleBtn;

    private UILabel priceLabel;
    /// <summary>
    /// Write-only; it only updates the displayed label.
    /// </summary>
    public int price
    {
        set { priceLabel.text = value.ToString(); }
    }

    public SellCardView(GameObject go)
        : base(go)
    {
        this.sellIndexs = new List<int>();
        this.sellIDs = new List<string>();
    }

    protected override void InitStatic()
    {
        priceLabel = mTrans.Find("Money").GetComponent<UILabel>();
        SellBtn = mTrans.Find("SellBtn").gameObject;
        // The cancel button is found under the name "Cannel", which is also the name passed to
        // onClickBtn.
        CancleBtn = mTrans.Find("Cannel").gameObject;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(SellBtn).onClick = OnBtnClicked;
        MouseClickEvent.Get(CancleBtn).onClick = OnBtnClicked;
    }

    void OnBtnClicked(GameObject source)
    {
        if (onClickBtn != null)
        {
            onClickBtn(source.name);
        }
    }
    public override void Show(bool isShow)
    {
        base.Show(isShow);
    }
}
