/*
 * Shows one reward row that is gated by the role's level. UpdateItemVO stores the ActivityConfig
 * and parses its reward string. Update derives the required level from GetForStr and, based on
 * IsRewardCanGet, shows either the claim button or the claimed sprite. The click handler checks
 * the level and the claimed sprite before it requests the reward. The request callback marks the
 * config as claimed and calls Update, so the row changes its look in place.
 */
using System;
using UnityEngine;

public class NewActivityPakageItem : BaseItem
{
    private ActivityConfig vo;

    //等级
    public UILabel Label_level;

    //领取按钮
    public GameObject getBtn;

    //已领取
    public UISprite yiSprite;
    private RewardSlotView rewardView;

    //要达到的等级
    private int getLevel = 0;

    private RewardForShow reward;

    public NewActivityPakageItem(GameObject go, object itemVO)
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
        // getLevel stays 0 until Update parses it, so until then every role passes this check.
        if (getLevel > UIDataManager.Instance.role.RoleInfo.Level)
        {
            UITool.ShowFloatMsg("等级不够", 2f);
            return;
        }
        

        // The claimed sprite's alpha doubles as the claimed flag. Update only ever sets it to
        // exactly 1 or 0, so this float equality test holds.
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

        // IsRewardCanGet is set to 1 before Update runs, so the redraw hides the button and shows
        // the claimed sprite.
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
            reward = UIDataManager.Instance.GetRewardFromString(vo.Rewards);
        }
        base.UpdateItemVO(itemVO);
    }


    public override void Update()
    {

        if (vo != null)
        {

            // Strips the prefix and both ASCII and full-width brackets, so 等级（30） becomes "30" and
            // getLevel becomes 30. Any other leftover text makes int.Parse throw.
            getLevel = int.Parse(vo.GetForStr.Replace("等级(", string.Empty)
                .Replace(")", string.Empty).Replace("等级（", string.Empty).Replace("）", string.Empty));
            Label_level.text = "等级" + getLevel.ToString();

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
