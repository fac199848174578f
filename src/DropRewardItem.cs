/*
 * Turns a reward string into one row of a reward list. UpdateItemVO parses the string into a
 * RewardForShow. Update then writes the exp or SP amount, the coins and a title sprite taken from
 * the item index, and calls SetReward to fill up to five award grids. InitStatic builds those
 * grids by reusing the Award child as the first one and cloning it for the rest, so SetReward
 * needs InitStatic to have run. SaoDangOneTimeView is a popup holding one such row, built without
 * a VO, plus a finish sprite made transparent on each open and a close button that hides it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DropRewardItem : BaseItem
{
    /// <summary>
    /// 奖励数量
    /// </summary>
    private const int awardGridNum = 5;
    /// <summary>
    /// 奖励编号
    /// </summary>
    private UISprite titleNum;
    /// <summary>
    /// 经验图片
    /// </summary>
    private UISprite ExpSp;
    /// <summary>
    /// 铜币
    /// </summary>
    private UILabel coinLabel;
    /// <summary>
    /// 经验
    /// </summary>
    private UILabel expLabel;

    /// <summary>
    /// 列表
    /// </summary>
    private DropAwardGrid[] awardGridList;
    /// <summary>
    /// 关卡奖励VO
    /// </summary>
    private RewardForShow vo;
    private int Myindex;
    public DropRewardItem(GameObject go, object itemVO = null) : base(go, itemVO)
    {

    }

    protected override void InitStatic()
    {
        base.InitStatic();
        Transform trans = mTrans.Find("Title/Sprite_Num");
        if (trans != null)
        {
            titleNum = trans.GetComponent<UISprite>();
        }
        trans = mTrans.Find("Coin");
        if (trans != null)
        {
            coinLabel = trans.GetComponent<UILabel>();
        }
        trans = mTrans.Find("Exp");
        if (trans != null)
        {
            expLabel = trans.GetComponent<UILabel>();
            ExpSp = trans.Find("Sprite").GetComponent<UISprite>();
        }


        DropAwardGrid grid = null;
        GameObject awardTemp = null;
        Vector3 pos = Vector3.zero;
        awardGridList = new DropAwardGrid[awardGridNum];
        for (int i = 0; i < awardGridNum; i++)
        {
            // The first pass takes the existing Award object as grid 0 and records its position.
            // Later passes clone it under the same parent and shift it right by 105 per index, so
            // grid 1 sits at +105 and grid 4 at +420 on x.
            if (awardTemp == null)
            {
                awardTemp = mTrans.Find("Award").gameObject;
                grid = new DropAwardGrid(awardTemp);
                pos = awardTemp.transform.localPosition;
            }
            else
            {
                GameObject go = MonoBehaviour.Instantiate(awardTemp) as GameObject;
                UITool.AddChild(go, awardTemp.transform.parent.gameObject);
                go.transform.localPosition = pos + new Vector3(i * 105, 0, 0);//添加水平间距
                grid = new DropAwardGrid(go);
            }
            awardGridList[i] = grid;
        }
    }

    protected override void UpdateItemVO(object itemVO)
    {
        // itemVO must be a string, since any other type throws on the cast; the reward is parsed
        // before the base implementation receives the same object.
        vo = UIDataManager.Instance.GetRewardFromString((string)itemVO);
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (vo != null)
        {
            if (expLabel != null)
            {
                // Exp takes priority over SP. With Exp 0 and SP 3 the label reads 3 with the
                // tianfudian sprite. With both at 0 the label reads 0 and the sprite keeps
                // whatever name it had before.
                if (vo.Exp > 0)
                {
                    expLabel.text = vo.Exp.ToString();
                    ExpSp.spriteName = "EXP2";
                }
                else if (vo.SP > 0)
                {
                    expLabel.text = vo.SP.ToString();
                    ExpSp.spriteName = "tianfudian";
                }
                else
                {
                    expLabel.text = "0";
                }
            }

            if (coinLabel != null)
            {
                coinLabel.text = vo.Coin.ToString();
            }
            if (titleNum != null)
            {
                // The title sprite name is the item index as text, so index 2 selects sprite 2.
                titleNum.spriteName = voIndex.ToString();
            }
            SetReward(vo);
        }
    }


    public void SetReward(RewardForShow reward)
    {
        // Keys and Values come from the same dictionary, so the name and count at one list index
        // belong to the same reward.
        List<string> _cardNameList = reward.CardDic.Keys.ToList();
        List<int> _cardNumList = reward.CardDic.Values.ToList();

        List<string> _fragNameList = reward.FragDic.Keys.ToList();
        List<int> _fragNumList = reward.FragDic.Values.ToList();

        List<string> _ZhuLingNameList = reward.ZhuLingStoneList.Keys.ToList();
        List<int> _ZhuLingNumList = reward.ZhuLingStoneList.Values.ToList();

        List<string> _EquipNameList = reward.EquipDic.Keys.ToList();
        List<int> _EquipNumList = reward.EquipDic.Values.ToList();

        List<string> _EquipFragNameList = reward.EquipFragDic.Keys.ToList();
        List<int> _EquipFragNumList = reward.EquipFragDic.Values.ToList();

        // These counts set consecutive slot ranges in the order cards, fragments, stones,
        // equipment, equipment fragments.
        int hasCardCount = _cardNameList.Count;
        int hasFragCount = _fragNameList.Count;
        int hasZhuLingCount = _ZhuLingNameList.Count;
        int hasEquipCount = _EquipNameList.Count;
        int hasEquipFragCount = _EquipFragNameList.Count;

        int index = 0;
        // Each slot index is matched to a category by cumulative counts and then offset back into
        // that category's lists. Example: 2 cards, 1 fragment, no stones and 3 equipment give
        // slots 0-1 to cards, slot 2 to fragment 0, and slots 3-4 to equipment 0 and 1; the third
        // equipment gets no slot. An empty reward hides every grid.
        for (int i = 0; i < awardGridNum; i++)
        {
            DropAwardGrid grid = awardGridList[i];
            if (i < hasCardCount)
            {
                index = i;
                // A card key may hold several parts split by ASCII or full-width commas; only the
                // first non-empty part is used as the hero name. The base config found for it is
                // passed through CardsToSimple and GetHeroConfigFromSimple before display.
                HeroConfig cardConfig = UIDataManager.Instance.GetHeroBaseConfigByName(_cardNameList[index].Split(new string[] { ",", "，" }, System.StringSplitOptions.RemoveEmptyEntries)[0]).CardsToSimple().GetHeroConfigFromSimple();

                grid.Show(true);
                grid.SetVO(cardConfig);
                grid.SetNum(_cardNumList[index]);
            }
            else if (i < (hasCardCount + hasFragCount))
            {
                index = i - hasCardCount;
				FragmentConfig config = UIDataManager.Instance.GetFragmentConfigByName(_fragNameList[index]);

                grid.Show(true);
                grid.SetVO(config);
                grid.SetNum(_fragNumList[index]);
            }
            else if (i < (hasCardCount + hasFragCount + hasZhuLingCount))
            {
                index = i - hasCardCount - hasFragCount;
				ZhuLingStoneConfig config = UIDataManager.Instance.GetZhuLingConfig(_ZhuLingNameList[index]);

                grid.Show(true);
                grid.SetVO(config);
                grid.SetNum(_ZhuLingNumList[index]);
            }
           else if (i < (hasCardCount + hasFragCount + hasZhuLingCount +  hasEquipCount))//装备
            {
                index = i - hasCardCount - hasFragCount - hasZhuLingCount ;

                // Direct indexing throws KeyNotFoundException when the name is not in
                // equipmentNameDic.
                EquipmentConfig config = DataReader.equipmentNameDic[_EquipNameList[index]];
                grid.Show(true);
                grid.SetVO(config);
                grid.SetNum(_EquipNumList[index]);
            }
            else if (i < (hasCardCount + hasFragCount + hasZhuLingCount + hasEquipCount + hasEquipFragCount))//装备碎片
            {
                index = i - hasCardCount - hasFragCount - hasZhuLingCount - hasEquipCount;
                EquipmentConfig config = DataReader.equipmentNameDic[_EquipFragNameList[index]];
                grid.Show(true);
                // Fragments look up the same equipment config as whole equipment; the extra true
                // passed to SetVO is the only difference from the equipment branch.
                grid.SetVO(config,true);
                grid.SetNum(_EquipFragNumList[index]);
            }
            else
            {
                grid.Show(false);
            }
        }
    }
}

public class SaoDangOneTimeView : BaseView
{
    #region 按钮
    public DropRewardItem rewardItem;
    public UISprite finishSprite;

    private GameObject closeBtn;
    #endregion

    private List<DropAwardGrid> awardGridList;

    public SaoDangOneTimeView(GameObject go)
        : base(go)
    {
    }

    protected override void InitStatic()
    {
        closeBtn = mTrans.Find("Btn_Close").gameObject;
        finishSprite = mTrans.Find("FinishSprite").GetComponent<UISprite>();
        rewardItem = new DropRewardItem(mTrans.Find("Item").gameObject, null);

    }

    protected override void AddEvent()
    {
        MouseClickEvent.Get(closeBtn).onClick = OnBtnClicked;
    }
    void OnBtnClicked(GameObject source)
    {
        Show(false);
    }

    public override void Show(bool isShow)
    {
        base.Show(isShow);
        if (isShow)
        {
            // Each open makes the finish sprite fully transparent; it stays active but invisible.
            finishSprite.alpha = 0;

        }
    }
}
