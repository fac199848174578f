/*
 * Shows one reward slot: an icon with its background, an optional count label, an optional tips
 * label, an optional five-star row, a fragment tag and a stone overlay. Every typed SetInfo
 * overload first calls the resource overload SetInfo(int, string). That call writes the count,
 * clears the tips, hides the stars, tag and stone, shows the grid and sets rewardType to Money.
 * The typed overload then sets the real type, the icon and any extras. Hero and fragment overloads
 * draw stars from quality at two quality steps per star, and the typed overloads can register a
 * tooltip on the grid.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 道具显示网格
/// </summary>
public class RewardGrid : BaseView
{

    public UISprite iconSprite;
    public UISprite iconBg;
    public enum Type
    {
        Hero,
        Fragment,
        ZhuLingStone,
        Equipment,
        EquipmentFragment,
        Money
       
    }

    /// <summary>
    /// The kind shown last; each SetInfo call overwrites it.
    /// </summary>
    public Type rewardType;

    UISprite partTag;
    UISprite stoneSprite;


    UILabel countLabel;
    UILabel tipsLabel;


    GameObject starGO;
    List<UISprite> starList;
    string countTip;

    public RewardGrid(GameObject go):base(go)
    {

    }

    protected override void InitStatic()
    {
        iconSprite = mTrans.Find("Icon").GetComponent<UISprite>();
        iconBg = mTrans.Find("IconBg").GetComponent<UISprite>();

        partTag = mTrans.Find("PartTag").GetComponent<UISprite>();
        stoneSprite = mTrans.Find("Stone").GetComponent<UISprite>();

        // The Count and Tips children are optional, and every use of them checks for null.
        if (mTrans.Find("Count") != null)
            countLabel = mTrans.Find("Count").GetComponent<UILabel>();

        if (mTrans.Find("Tips") != null)
            tipsLabel = mTrans.Find("Tips").GetComponent<UILabel>();

        var star = mTrans.Find("Stars");
        starList = new List<UISprite>();
        if (star != null)
        {
            starGO = star.gameObject;
            // Stars named Star0 to Star4 are looked up and start fully transparent; a missing
            // child makes the GetComponent call throw.
            for (int i = 0; i < 5; i++)
            {
                starList.Add(star.Find("Star" + i).GetComponent<UISprite>());
                starList[i].alpha = 0;
            }
        }
    }


    /// <summary>
    /// 显示card英雄
    /// </summary>
    /// <param name="vo"></param>
    /// <param name="count"></param>
    public void SetInfo(HeroConfig vo, int count = 0, bool addTips = true)
    {
        SetInfo(count, string.Empty);

        if (addTips)
        {
            // The tooltip is registered on the grid's own GameObject with a fixed offset; callers
            // such as LoginAwardItem pass false to skip it.
            TipsManger.Instance.RegisterTips(cachedGO, vo, new Vector3(1, 370, 0), TipsManger.Layer.NORMAL);
        }

        rewardType = Type.Hero; ;
        //查表10个不同qiulity的唯一id
        UITool.SetCardIcon(iconSprite, iconBg, vo.Name, vo.LvData.Quality);


        //星级处理：
        if (starGO != null)
        {
            starGO.SetActive(true);

            int mCardPieceQu = vo.LvData.Quality;//当前质量下显示多少个星星

            // Quality maps to stars by (q + 1) / 2, rounding up, so qualities 5 and 6 both give
            // three; count2 applies the same rule to MaxQuality and caps how many slots are shown.
            int count1 = (mCardPieceQu + 1) / 2;//显示多少个星星
            int count2 = (vo.MaxQuality + 1) / 2; //最多显示多少个星星

            if (starList != null)
            {
                // The first star is always lit and visible, whatever the quality.
                starList[0].spriteName = "star1";
                starList[0].alpha = 1f;
                //亮的星星(奇左偶右边缘))  (illu)     num / 2 = illuNum(从左往右亮starIllu个)
                //          1  2  3  4  5   6   7   8   9        num - illuNum = fadeStarNum
                //star :    1  1  1  1  0   1   1   1   1              2 = 2
                //star :    1  1  1  1  0   1   1   1   1
                //star :    1  1  1  0  0   1   1   1   x              4 = 4
                //star :    1  1  1  0  0   1   1   x   x
                //star :    1  1  0  0  0   1   1   x   x              6 = 5
                //star :    1  1  0  0  0   1   x   x   x
                //star :    1  0  0  0  0   1   x   x   x              8 = 6
                //star :    1  0  0  0  0   1   x   x   x
                //star :    0  0  0  0  0   1   x   x   x              10= 7
                //star :    1  0  0  0  0   x   x   x   x
                for (int i = 1; i < 5; i++)
                {
                    starList[i].alpha = 1f;
                    // With quality 6 and MaxQuality 9, count1 is 3 and count2 is 5. Stars 1 and 2
                    // use "star1", star 3 sits at count1 with an even quality so it uses "star0",
                    // and star 4 is below count2 so it uses "stardesat". With quality 7 and
                    // MaxQuality 7 both counts are 4, so stars 0 to 3 are lit and star 4 is
                    // hidden.
                    if (i < count1)
                    {
                        starList[i].spriteName = "star1";
                    }
                    else if (i == count1 && mCardPieceQu %2==0) //奇数个星星，亮的其实最后一个计数(从1开始)和显示亮星数量count1匹配
                    {
                        starList[i].spriteName = "star0";
                    }
                    else if (i < count2)
                    {
                        //最低显示本品质所在序列下的Star，当前序列后面暗淡星星统一显示,当前序列序列0暗展示不出来的~
                        starList[i].spriteName = "stardesat";
                    }
                    else
                    {
                        starList[i].alpha = 0;
                    }
                }
            }
        }
    }


    /// <summary>
    /// 碎片不显示图片右下角的红边战斗力飘字了(冗余合并)，Tips上的英雄其实不存在显示"侦查英雄"的情况，
    /// 这样显示是为了兼容以前代码，否则奖励等还得搀和奖励英雄分支~然后单独TIPS展示"侦查英雄'~
    /// </summary>
    /// <param name="vo"></param>
    /// <param name="count"></param>
    /// <param name="addTips"></param>
    public void SetInfo(FragmentConfig vo, int count = 0, bool addTips = true)
    {
        SetInfo(count, string.Empty);
        if (addTips)
        {
            TipsManger.Instance.RegisterTips(cachedGO, vo, new Vector3(1, 370, 0), TipsManger.Layer.NORMAL);
        }

        rewardType = Type.Fragment;

        // The fragment's hero is looked up by name. When it is missing, only a log line is
        // written, the stars stay hidden from the reset, and the fragment tag is still shown.
        var card = UIDataManager.Instance.GetHeroBaseConfigByName(vo.CardsName);
        if (card != null)
        {
            //单独计数碎片+快速合成，需要计数英雄卡牌~
            HeroConfig heroVO = card.CardsToSimple().GetHeroConfigFromSimple();
            heroVO.LvData = card.GetLvDataByQuality(vo.Quality);

            //单纯显示图标即可~
            UITool.SetCardIcon(iconSprite, iconBg, card, heroVO.LvData.Quality);


            //星级处理：
            if (starGO != null)
            {
                starGO.SetActive(true);

                int mCardPieceQu = heroVO.LvData.Quality;//当前质量下碎片显示多少个星星
                // One fragment name forces quality 9, so count1 becomes (9 + 1) / 2 = 5 and all
                // five stars use "star1".
                if (vo.Name == "万能碎片") mCardPieceQu = 9;

                int count1 = (mCardPieceQu + 1) / 2;//显示多少个星星
                int count2 = (heroVO.MaxQuality + 1) / 2; //最多显示多少个星星

                starList[0].spriteName = "star1";
                starList[0].alpha = 1f;
                //亮的星星(奇左偶右边缘))  (illu)     num / 2 = illuNum(从左往右亮starIllu个)
                //          1  2  3  4  5   6   7   8   9        num - illuNum = fadeStarNum
                //star :    1  1  1  1  0   1   1   1   1              2 = 2
                //star :    1  1  1  1  0   1   1   1   1
                //star :    1  1  1  0  0   1   1   1   x              4 = 4
                //star :    1  1  1  0  0   1   1   x   x
                //star :    1  1  0  0  0   1   1   x   x              6 = 5
                //star :    1  1  0  0  0   1   x   x   x
                //star :    1  0  0  0  0   1   x   x   x              8 = 6
                //star :    1  0  0  0  0   1   x   x   x
                //star :    0  0  0  0  0   1   x   x   x              10= 7
                //star :    1  0  0  0  0   x   x   x   x
                for (int i = 1; i < 5; i++)
                {
                    starList[i].alpha = 1f;
                    if (i < count1)
                    {
                        starList[i].spriteName = "star1";
                    }
                    else if (i == count1 && mCardPieceQu % 2 == 0) //奇数个星星，亮的其实最后一个计数(从1开始)和显示亮星数量count1匹配
                    {
                        starList[i].spriteName = "star0";
                    }
                    else if (i < count2)
                    {
                        //最低显示本品质所在序列下的Star，当前序列后面暗淡星星统一显示,当前序列序列0暗展示不出来的~
                        starList[i].spriteName = "stardesat";
                    }
                    else
                    {
                        starList[i].alpha = 0;
                    }
                }
            }
        }
        else
        {
            Log.Wsy("没有找到碎片数据，" + vo.CardsName);
        }

        // Fragments always end with the tag visible, which the reset had hidden.
        partTag.alpha = 1f;
    }

    /// <summary>
    /// 显示珠灵石
    /// </summary>
    public void SetInfo(ZhuLingStoneConfig vo, int count = 0, bool addTips = true)
    {
        SetInfo(count, string.Empty);
        if (addTips)
        {
            TipsManger.Instance.RegisterTips(cachedGO, vo, new Vector3(1, 370, 0), TipsManger.Layer.NORMAL);
        }

        rewardType = Type.ZhuLingStone;

        UITool.SetZhuLingStoneIcon(iconSprite, iconBg,vo);

    }

    /// <summary>
    /// 显示装备
    /// </summary>
    public void SetInfo(EquipmentConfig vo, bool isPart = false, int count = 0, bool addTips = true)
    {
        SetInfo(count, string.Empty);
        if (addTips)
        {
            TipsManger.Instance.RegisterTips(cachedGO, vo, new Vector3(1, 370, 0), TipsManger.Layer.NORMAL);
        }

        rewardType = isPart ? Type.EquipmentFragment : Type.Equipment;

        // The equipment's "+" suffix appears only when the grid has a tips label but no count
        // label. A name ending in "+3" shows "+3", and a name without "+" shows nothing.
        if (countLabel == null && tipsLabel != null)
        {
            var index = vo.Name.LastIndexOf('+');
            tipsLabel.text = index != -1 ? vo.Name.Substring(index) : string.Empty;
        }

        UITool.SetEquipIcon(iconSprite, iconBg, vo);

        if (isPart)
        {
            // Only pieces show the fragment tag.
            partTag.alpha = 1f;
        }
    }



    /// <summary>
    /// 显示资源
    /// </summary>
    /// <param name="count"></param>
    /// <param name="countTip"></param>
    public void SetInfo(int count, string countTip = "")
    {
        if (countLabel != null)
        {
            // Counts of 10000 and up are shown in units of 万 using integer division, so 25000
            // gives "x2万" while 9999 gives "x9999"; zero or negative counts show only countTip.
            if (count > 0)
                countLabel.text = countTip + (count < 10000 ? string.Format("x{0}", count) : string.Format("x{0}万", count / 10000));
            else
                countLabel.text = countTip;
        }

        if (tipsLabel != null)
        {
            tipsLabel.text = string.Empty;
        }

        if (starGO != null)
        {
            starGO.SetActive(false);
        }
        // The background is made visible and the tag and stone hidden on every call, so a reused
        // grid loses the marks from its previous reward.
        iconBg.alpha = 1f;
        partTag.alpha = 0;
        stoneSprite.alpha = 0;
        Show(true);
        // Set last, so a typed overload must assign its own rewardType after calling this method,
        // as each one here does.
        rewardType = Type.Money;

    }
}
