using UnityEngine;

/// <summary>
/// One cell bound to a data entry (itemVO). The constructor binds the entry it is given, so the
/// cell shows it as soon as it exists; clicks on the cell object reach onClick.
/// </summary>
public class BaseItem : BaseView
{
    public delegate BaseItem Create(GameObject itemGO, object itemVO);
    public delegate void OnClick(BaseItem source);

    public object itemVO;
    public int voIndex;
    public Vector3 posIndex;
    public UIToggle toggle;
    public OnClick onClick;
    /// <summary>
    /// Called with this cell whenever ResetItemVO binds a new entry.
    /// </summary>
    public OnClick onVOChange;

    public BaseItem(GameObject itemGO, object itemVO)
        : base(itemGO)
    {
        UpdateItemVO(itemVO);
    }

    public Vector3 LocalPos
    {
        get { return mTrans.localPosition; }
        set { mTrans.localPosition = value; }
    }

    public bool toggleValue
    {
        set
        {
            if (toggle != null) toggle.value = value;
        }
    }

    public bool toggleEnabled
    {
        set
        {
            if (toggle != null) toggle.enabled = value;
        }
    }

    protected override void InitStatic()
    {
        toggle = mGO.GetComponent<UIToggle>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(mGO).onClick = OnClickItem;
    }

    public void SetClickFunc(OnClick func)
    {
        onClick = func;
    }

    protected virtual void OnClickItem(GameObject source)
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }

    /// <summary>
    /// Binds an entry from outside (list reuse, a slot being filled or cleared) and reports it.
    /// </summary>
    public void ResetItemVO(object vo)
    {
        UpdateItemVO(vo);
        if (onVOChange != null)
        {
            onVOChange(this);
        }
    }

    protected virtual void UpdateItemVO(object itemVO)
    {
        this.itemVO = itemVO;
        Update();
    }

    public virtual void Update()
    {
    }
}
