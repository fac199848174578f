/*
 * One difficulty entry of the limited dungeon picker. It shows a config's fatigue cost, grays its
 * button when the role level is below the config's level limit, and passes clicks to its owner
 * through onClick.
 */
using UnityEngine;

public class LitmitDupChoiceItemView : BaseView
{
    private ZhenConfig vo;
    public UIButton button;
    public GameObject buttonObj;
    public delegate void OnClick(LitmitDupChoiceItemView param);
    public OnClick onClick;
    public UILabel LeftPoint;

	public LitmitDupChoiceItemView(GameObject go) : base(go)
	{
        
	}

    protected override void InitStatic()
    {
        button = mTrans.Find("Button").GetComponent<UIButton>();
        buttonObj = mTrans.Find("Button").gameObject;
        LeftPoint = mTrans.Find("LeftPoint/valueLab").GetComponent<UILabel>();
        // Returns at once here because vo is still null; the lock state is computed when VO is
        // set.
        changeState();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(buttonObj).onClick = bgClickHander;
    }

    private void bgClickHander(GameObject source)
    {
        if (onClick != null) {
            onClick(this);
        }
    }

    /// <summary>
    /// 按钮点击事件
    /// </summary>
    /// <param name="source"></param>
    void btnsHander(GameObject source)
    {
        switch (source.name)
        {
            case "Btn":
                break;
        }
    }

    /// <summary>
    /// Setting a config writes its fatigue cost to the label and recomputes the lock state.
    /// </summary>
    public ZhenConfig VO
    {
        get { return vo; }
        set
        {
            vo = value;
            LeftPoint.text = vo.Fatigue.ToString();
            changeState();
        }
    }

    bool isReachLv;

    public ChannelTab state
    {
        get { return changeType; }
        // The assigned value is ignored; setting only recomputes the state from vo and the role
        // level.
        set { changeState(); }
    }

    private ChannelTab changeType = ChannelTab.OK;

    public void changeState()
    {
        if (vo == null) {
            return;
        }
        // E.g. LevelLimit 30 with role level 25 gives NOT and a gray button and sprite; role level
        // 30 gives OK and white.
        isReachLv = vo.LevelLimit <= UIDataManager.Instance.role.RoleInfo.Level ? true : false;
        changeType = isReachLv ? ChannelTab.OK : ChannelTab.NOT;
        button.defaultColor = changeType == ChannelTab.NOT ? Color.gray : Color.white;
        button.transform.Find ("Sprite").GetComponent<UISprite> ().color = changeType == ChannelTab.NOT ? Color.gray : Color.white;
    }


    public enum ChannelTab
    {
        FINISH,
        OK,
        NOT
    }

    public bool select
    {
        set
        {
        }
    }
}
