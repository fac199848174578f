using System;
using UnityEngine;

/// <summary>
/// One application to join the guild: the applicant's level, name and the day of the application.
/// </summary>
public class EnrollCheckItem : BaseItem
{
    UILabel levelLabel;
    UILabel nameLabel;
    UILabel timeLabel;
    SociatyApplyConfig vo;

    public EnrollCheckItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {
    }

    protected override void InitStatic()
    {
        base.InitStatic();
        levelLabel = mGO.transform.Find("Level/Label").GetComponent<UILabel>();
        nameLabel = mGO.transform.Find("Name/Label").GetComponent<UILabel>();
        timeLabel = mGO.transform.Find("ApplyTime/Label").GetComponent<UILabel>();
    }

    protected override void UpdateItemVO(object itemVO)
    {
        vo = itemVO as SociatyApplyConfig;
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (vo != null)
        {
            levelLabel.text = "LV." + vo.Level;
            nameLabel.text = vo.Name;
            // ApplyTime is read as DateTime ticks, shown as year/month/day.
            DateTime time = new DateTime(vo.ApplyTime);
            timeLabel.text = time.Year + "/" + time.Month + "/" + time.Day;
        }
    }
}
