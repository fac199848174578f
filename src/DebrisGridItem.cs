/*
 * Draws one card-fragment cell in a grid. InitStatic looks up the child widgets once, UpdateItemVO
 * stores the FragmentConfig, and Update fills the cell from the hero config that the fragment's
 * CardsName and Quality resolve to: icon, name, sort label, job sprite, count, progress bar and a
 * five-star row. Icon is looked up without a check, while the other children are optional at
 * lookup. The check button opens the shared acquisition popup held in PartCardView.partGetFrom, so
 * that view must already have been built. A null config turns the cell into an empty slot.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 碎片宝物
/// </summary>
public class DebrisGridItem : BaseItem
{
    // 角色图标
    private UISprite iconSprite;
    // 角色头像框
    public UISprite iconBg;
    // LabelBg
    private UISprite labelBg;
    // Level
    private UILabel level;
    // 数量
    private UILabel count;
    // 名称
    private UILabel name;
    // Sprite_Job
    private UISprite jobSprite;
    // 驻灵背景
    private UISprite zhulingBg;
    // 可合成提示
    private UISprite CombieTips;
    // 数量进度条
    private UISlider countProgressbar;
    //list starList
    private List<UISprite> starList;


    //查看按钮
    private GameObject CheckBtn;


    /// <summary>
    /// Null when the cell holds nothing or the value passed in is not a FragmentConfig, and Update
    /// branches on it.
    /// </summary>
    FragmentConfig vo;//不为空就显示相应数据

    public DebrisGridItem(GameObject go, object itemVO)
        : base(go, itemVO)
    {

    }

    protected override void InitStatic()
    {
        base.InitStatic();
        // Icon is looked up without a null check, so a prefab without an Icon child fails here.
        iconSprite = mTrans.Find("Icon").GetComponent<UISprite>();
        Transform tempT = mTrans.Find("Count");
        if (tempT != null)
        {
            count = tempT.GetComponent<UILabel>();
        }
        tempT = mTrans.Find("LabelBg");
        if (tempT != null)
        {
            labelBg = tempT.GetComponent<UISprite>();
        }
        tempT = mTrans.Find("Level");
        if (tempT != null)
        {
            level = tempT.GetComponent<UILabel>();
        }
        tempT = mTrans.Find("Sprite_Job");
        if (tempT != null)
        {
            jobSprite = tempT.GetComponent<UISprite>();
        }
        tempT = mTrans.Find("ZhulingBg");
        if (tempT != null)
        {
            zhulingBg = tempT.GetComponent<UISprite>();
        }
        tempT = mTrans.Find("IconBg");
        if (tempT != null)
        {
            iconBg = tempT.GetComponent<UISprite>();
        }
        tempT = mTrans.Find("Name");
        if (tempT != null)
        {
            name = tempT.GetComponent<UILabel>();
        }

        tempT = mTrans.Find("Stars");
        if (tempT != null)
        {
            // When a Stars child exists it must hold Star0 through Star4, because all five are
            // fetched by name and the star loop in Update indexes exactly these five.
            starList = new List<UISprite>();
            for (int i = 0; i < 5; i++)
            {
                starList.Add(tempT.Find("Star" + i).GetComponent<UISprite>());
            }
        }
        tempT = mTrans.Find("ProgressBar");
        if (tempT != null)
        {
            countProgressbar = tempT.GetComponent<UISlider>();
        }
        tempT = mTrans.Find("CheckBtn");
        if (tempT != null)
        {
            this.CheckBtn = tempT.gameObject;
            // The click handler is bound once, at lookup, and not on every update.
            MouseClickEvent.Get(CheckBtn).onClick = ChekHander;
        }
        tempT = mTrans.Find("CombieTips");
        if (tempT != null)
        {
            this.CombieTips = tempT.GetComponent<UISprite>();
        }
    }

    void ChekHander(GameObject source)
    {
        // The catch-all fragment gets no acquisition popup, and an empty cell does nothing.
        if (vo != null && vo.Name != "万能碎片")
        {
            PartCardView.partGetFrom.ShowGet(vo);
        }
    }

    protected override void UpdateItemVO(object itemVO)
    {
        // The as-cast leaves vo null for a value that is not a FragmentConfig, which sends Update
        // into the empty-slot branch.
        vo = itemVO as FragmentConfig;
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (vo != null)
        {
            if (zhulingBg != null)
            {
                zhulingBg.alpha = 1;
            }
            CardsConfig cardConfig = UIDataManager.Instance.GetHeroBaseConfigByName(vo.CardsName);
            HeroConfig cardData = cardConfig.CardsToSimple().GetHeroConfigFromSimple(true);
            // The hero's level data is replaced by the entry for the fragment's own Quality, so
            // the icon frame and the stars reflect the fragment rather than an owned card.
            cardData.LvData = cardConfig.GetLvDataByQuality(vo.Quality);
            name.text = cardData.BaseData.Name;
            UITool.SetCardIcon(iconSprite, iconBg, cardConfig, cardData.LvData.Quality);
            if (level != null)
            {
                switch (vo.sortType)
                {
                    case DebrisCardSortType.Career:
                        // The job sign is indexed by Character and clamped into the table, so an
                        // out-of-range value shows the first or last sign instead of throwing.
                        level.text = Language.JobSign[Mathf.Clamp(cardData.BaseData.Character, 0, Language.JobSign.Length - 1)];
                        break;
                    case DebrisCardSortType.Country:
                        // Country is 1-based here: Country 1 reads CountrySign[0], and values
                        // below 1 clamp to index 0.
                        level.text = Language.CountrySign[Mathf.Clamp(cardData.BaseData.Country - 1, 0, Language.CountrySign.Length - 1)];
                        break;
                    default:
                        level.text = string.Empty;
                        break;
                }
                if (labelBg != null)
                {
                    // The label background hides whenever the sort type produced no text.
                    labelBg.alpha = string.IsNullOrEmpty(level.text) ? 0 : 1;
                }
            }
            if (jobSprite != null)
            {
                jobSprite.alpha = 1;
                // The sprite name is a fixed prefix followed by the Character number.
                jobSprite.spriteName = "jobShort" + cardData.BaseData.Character;
            }
            if (count != null)
            {
                count.text = vo.count + "/" + vo.CombineCount;
            }
            if (countProgressbar != null)
            {
                // Fill ratio: 6 held of 10 needed gives 0.6, and holding the combine count or more
                // gives 1 or above.
                float val = (float)vo.count / (float)vo.CombineCount;
                countProgressbar.value = val;
            }

            if (CombieTips != null)
            {
                // The tip shows once enough fragments are held to combine.
                CombieTips.alpha = vo.count >= vo.CombineCount ? 1 : 0;
            }

            //星级

            int quality = cardData.LvData.Quality;

            // The catch-all fragment is forced to quality 9, which the formula below turns into
            // five stars.
            if (vo.Name == "万能碎片") { quality = 9; }

            // Two quality steps per star, rounded up: quality 5 gives 3 and quality 4 gives 2.
            int actualStar = (quality + 1) / 2;

            // Stars at or past this index are hidden.
            int maxStar = (cardData.MaxQuality + 1) / 2;

            //星级

            if (starList != null)
            {
                // The first star is always lit, whatever the quality.
                starList[0].spriteName = "star1";//第一个星设置为亮起的奶油星
                starList[0].alpha = 1;
                for (int i = 1; i < 5; i++)
                {
                    starList[i].alpha = 1;
                    // Trace for quality 4 and MaxQuality 7: actualStar is 2 and maxStar is 4.
                    // Index 1 is lit, index 2 equals actualStar with an even quality and gets
                    // star0, index 3 gets stardesat, and index 4 is hidden.
                    if (i < actualStar)
                    {
                        starList[i].spriteName = "star1";
                    }
                    else if (i == actualStar && quality % 2 == 0)
                    {
                        starList[i].spriteName = "star0";
                    }
                    else if (i < maxStar)
                    {
                        starList[i].spriteName = "stardesat";
                    }
                    else
                    {
                        starList[i].alpha = 0;
                    }
                }
            }




            // Runs after the generic fill above, so for the catch-all fragment the plain count and
            // the hidden tip override what was set there.
            if (vo.Name == "万能碎片")
            {
                count.text = vo.count.ToString();
                if (CombieTips != null) { CombieTips.alpha = 0; }
            }
        }
        else
        {
            // Empty slot: the icon, sort label, label background, job sprite and background are
            // hidden, and the frame is reset to the kuang1 sprite.
            iconSprite.alpha = 0;
            if (iconBg != null)
            {
                iconBg.spriteName = "kuang1";
            }
            if (level != null)
            {
                level.text = string.Empty;
                if (labelBg != null)
                {
                    labelBg.alpha = 0;
                }
            }
            if (jobSprite != null)
            {
                jobSprite.alpha = 0;
            }
            if (zhulingBg != null)
            {
                zhulingBg.alpha = 0;
            }
        }
    }
}
