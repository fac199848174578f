/*
 * Displays one reward entry for a recharge total. UpdateItemVO keeps the ActivityConfig and parses
 * its reward string. Update turns GetForStr into the required amount, colors the label, and shows
 * either the claim button or the claimed sprite based on IsRewardCanGet. Clicks are checked
 * against TotalCharge and the claimed sprite before the reward request, and the callback marks the
 * config as claimed and calls Update to redraw.
 */
using System;
using UnityEngine;

public class NewSingViewItem : BaseItem
{
    private ActivityConfig vo;

    public UILabel Label_level;

    //领取按钮
    public GameObject getBtn;

    //已领取
    public UISprite yiSprite;
    private RewardSlotView rewardView;

    private int getLevel = 0;

    private RewardForShow reward;

    public NewSingViewItem(GameObject go, object itemVO)
        :base(go, itemVO)
    {

    }

    protected override void InitStatic()
    {
        Label_level = mTrans.Find("Label").GetComponent<UILabel>();
        getBtn = mTrans.Find("Button").gameObject;
        yiSprite = mTrans.Find("Sprite_yijing").GetComponent<UISprite>();
        rewardView = new RewardSlotView(mTrans.Find("Rewards").gameObject);
    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(getBtn).onClick = OnBtnClicked;
        
    }

    private void OnBtnClicked(GameObject source)
    {
        // TotalCharge is divided by 10 before the comparison, so a requirement of 50 needs a
        // TotalCharge of at least 500.
        if (getLevel > UIDataManager.Instance.role.RoleInfo.TotalCharge/10)
        {
            UITool.ShowFloatMsg("未达到要求", 2f);
            return;
        }
        

        // The claimed sprite's alpha serves as the claimed flag, and Update only ever sets it to 1
        // or 0.
        if (yiSprite.alpha == 1)
        {
            UITool.ShowFloatMsg("奖励已领取", 2f);
            return;
        }

        //统计钻石       
        StatisticsManager.Instance.remain_Gold = UIDataManager.Instance.role.RoleInfo.Diamond;
        if (vo.GetTime == null)
        {
            UITool.ShowFloatMsg("网络异常,请重新登录游戏", 2f);
        }

        UITool.ShowLoading(true, true);
        StatisticsManager.Instance.GoldType = 6;

        Cmds1.AcitivtyReward(vo._id, (RewardConfig list) =>
        {
            vo.IsRewardCanGet = 1;
            UITool.ShowLoading(false, true);
            UIDataManager.Instance.AddRewardData(list, false);
            UITool.ShowFloatMsg("奖励领取成功", 2f);
            Update();
            StatisticsManager.Instance.LogUserGold();
        });
        
    }
    protected override void UpdateItemVO(object itemVO)
    {
        vo = itemVO as ActivityConfig;
        if (vo != null)
        {
            // Parsed once per data change, so repeated Update calls reuse the result.
            reward = UIDataManager.Instance.GetRewardFromString(vo.Rewards);
        }
        base.UpdateItemVO(itemVO);
    }


    public override void Update()
    {

        if (vo != null)
        {

            // Leaves only the number, so 累计充值数（200） becomes 200. Any other leftover text makes
            // int.Parse throw.
            getLevel = int.Parse(vo.GetForStr.Replace("累计充值数(", string.Empty)
                .Replace(")", string.Empty).Replace("累计充值数（", string.Empty).Replace("）", string.Empty));
            // [fff3b5] and [76fd5d] are NGUI color tags, each closed by [-].
            Label_level.text = "[fff3b5]累计充值[-][76fd5d]" + getLevel.ToString() + "元[-]";

            if (vo.IsRewardCanGet == 1)
            {                
                NGUITools.SetActive(getBtn, false);
                yiSprite.alpha = 1f;
                LeanTween.color(getBtn, Color.gray, 0.1f);
            }
            else
            {
                NGUITools.SetActive(getBtn, true);
                yiSprite.alpha = 0f;
                LeanTween.color(getBtn, Color.white, 1f);
            }
           

            rewardView.SetVO(reward);
        }
     
    }
}
