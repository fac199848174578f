using System.Collections.Generic;
using UnityEngine;
using PureMVC.Patterns;

/// <summary>
/// 爬塔: the tower. A run starts at the floor after the highest one cleared and climbs floor after
/// floor (the endless mode) as long as the team wins.
/// </summary>
public class NewPataDupView : BaseView
{
    /// <summary>
    /// Every floor in order, with its attempts left (LastNum); null until loaded, and again after
    /// the daily reset.
    /// </summary>
    public static List<ZhenConfig> pataAllData;
    /// <summary>
    /// Set when the floors were reset: the next show goes back to the current floor.
    /// </summary>
    public static bool MoveToIndex;

    private UILabel floorLab;
    private UILabel leftLab;
    private GameObject challengeBtn;
    private int floorIndex;

    public NewPataDupView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        floorLab = mTrans.Find("FloorLab").GetComponent<UILabel>();
        leftLab = mTrans.Find("LeftLab").GetComponent<UILabel>();
        challengeBtn = mTrans.Find("Btn_Challenge").gameObject;
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(challengeBtn, 1f).onClick = OnChallenge;
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (!isShow)
        {
            return;
        }
        if (pataAllData != null)
        {
            Refresh();
            return;
        }
        UITool.ShowLoading(true);
        DataReader.ReadPataStageInfoList((List<ZhenConfig> list) =>
        {
            UITool.ShowLoading(false);
            if (list == null)
            {
                return;
            }
            StageClearRecordConfig src = UIDataManager.Instance.stageClearRecord;
            if (src != null)
            {
                foreach (ZhenConfig vo in list)
                {
                    vo.LastNum = src.GetTimesByCS(vo.Chapter, vo.Stage);
                }
            }
            pataAllData = list;
            MoveToIndex = true;
            Refresh();
        });
    }

    void Refresh()
    {
        if (pataAllData.Count == 0)
        {
            return;
        }
        MoveToIndex = false;
        // The floor after the highest one cleared; past the top the last floor is fought again.
        floorIndex = Mathf.Clamp(UIDataManager.Instance.role.RoleInfo.MaxFloorNum, 0, pataAllData.Count - 1);
        floorLab.text = "第" + (floorIndex + 1) + "层";
        UpdateLeftLab();
    }

    /// <summary>
    /// 剩余挑战次数
    /// </summary>
    public void UpdateLeftLab()
    {
        if (pataAllData == null || pataAllData.Count == 0 || floorIndex >= pataAllData.Count)
        {
            return;
        }
        leftLab.text = pataAllData[floorIndex].LastNum.ToString();
    }

    void OnChallenge(GameObject source)
    {
        if (pataAllData == null || pataAllData.Count == 0)
        {
            return;
        }
        DataSource.PaTaZhenConfigs = pataAllData.GetRange(floorIndex, pataAllData.Count - floorIndex);
        DataSource.CurrentEnemyZhen = DataSource.PaTaZhenConfigs[0];
        SceneControl.Instance.battleType = SceneControl.BattleType.PaTaDup;
        Facade.Instance.SendNotification("OPEN_MAP_MESSAGE");
    }
}
