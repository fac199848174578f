/*
 * Help popup for one limited dungeon type. SetInfo picks the title and description by tab index
 * and joins the drop previews of all given configs into one reward item.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewLitmitDupInfoView : BaseView
{
    public GameObject closeBtn;
    /// <summary>
    /// Indexed by selectTap, whose order 0 to 2 follows the coin, kuangbao and jianghun groups; an
    /// index outside 0 to 2 throws.
    /// </summary>
    string[] titleData = { "金币来了", "狂暴试炼", "将魂秘境" };
    string[] desData = { "1.通关副本可获得大量金币卡，难度越高奖励越丰厚噢~\n2.挑战失败不扣除体力且不进入冷却时间", "1.通关副本可获得大量经验卡，难度越高奖励越丰厚噢~\n2.挑战失败不扣除体力且不进入冷却时间", "1.通关副本可获得稀有武将装备，难度越高奖励越丰厚噢~\n2.挑战失败不扣除体力且不进入冷却时间" };

	public NewLitmitDupInfoView(GameObject go)
        : base(go)
    {

    }

    private DropRewardItem rewardItem;

    private UILabel desLab;
    private UILabel timeLab;
    private UILabel titleLab;

    protected override void InitStatic()
    {
        rewardItem = new DropRewardItem(mTrans.Find("Reward/Item").gameObject);
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        timeLab = mTrans.Find("Label_tips").GetComponent<UILabel>();
        desLab = mTrans.Find("desLab2").GetComponent<UILabel>();
        titleLab = mTrans.Find("Label_Title").GetComponent<UILabel>();
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = btnsHander;
    }
    /// <summary>
    /// 按钮点击事件
    /// </summary>
    /// <param name="source"></param>
    void btnsHander(GameObject source)
    {
        Show(false);
    }

    public void SetInfo(List<ZhenConfig> value, int selectTap) {
        titleLab.text = titleData[selectTap];
        desLab.text = desData[selectTap];
        

        if (value == null)
        {
            return;
        }
        int len = 0;
        // Starts as null; C# concatenation treats null as empty, so drops "A" and "B" become
        // "A;B;". When no config has a drop, null is passed on.
        string dropString = null;
        for (int i = 0, imax = value.Count; i < imax; i++) {
            ZhenConfig vo = value[i];
            if (vo.Drop == null)
            {
                continue;
            }
            dropString += vo.Drop.DropStForShow + ";";
        }

        rewardItem.ResetItemVO(dropString);
    }
}
