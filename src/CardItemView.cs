/*
 * Draws one hero card in a list item from a HeroConfig. InitStatic looks up the child widgets
 * under mTrans once. It treats Name/Name1, LeaderShip, CardBg, Texing, Sprite_JobSign and
 * Sprite_Zhuling as optional and leaves their fields null when a node is absent. UpdateItemVO
 * casts the bound object into vo, and both it and Show call Update. Update redraws the stars, name
 * sprites, textures, labels and type badge from vo, or resets part of the card when vo is null.
 * SetSpecialType fills the badge only when both Texing children were found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 卡片列表中的卡片.
/// </summary>
public class CardItemView : BaseItem
{
    /// <summary>
    /// 卡片背景品质图片.
    /// </summary>
    private UITexture bgTex;

    /// <summary>
    /// 英雄头像图片.
    /// </summary>
    private UITexture iconTex;

    /// <summary>
    /// 英雄名背景.
    /// </summary>
    private UILabel nameLabel;

    /// <summary>
    /// 领导力.
    /// </summary>
    private UILabel leaderShipLabel;

    /// <summary>
    /// 卡片背景.
    /// </summary>
    private UIWidget cardBg;

    /// <summary>
    /// 职业图标.
    /// </summary>
    private UISprite job;

    /// <summary>
    /// 铸灵星级.
    /// </summary>
    private UISprite zhulingSprite;

    /// <summary>
    /// 阵营图标.
    /// </summary>
    private UISprite jobSprite;

    /// <summary>
    /// 星级.
    /// </summary>
    private List<UISprite> starList;

    /// <summary>
    /// 名字.
    /// </summary>
    private List<UISprite> names;

    /// <summary>
    /// The special image.
    /// </summary>
    public UISprite SpecialImage;

    /// <summary>
    /// The special desc
    /// </summary>
    private UILabel SpecialDes;

    /// <summary>
    /// 卡片数据.
    /// </summary>
    private HeroConfig vo;

    public CardItemView(GameObject go, object itemVO = null)
        : base(go, itemVO)
    {
    }

    /// <summary>
    /// 初始化静态.
    /// </summary>
    protected override void InitStatic()
    {
        base.InitStatic();

        this.bgTex = this.mTrans.Find("Background").GetComponent<UITexture>();
        this.iconTex = this.mTrans.Find("Icon").GetComponent<UITexture>();
        this.nameLabel = this.mTrans.Find("Name").GetComponent<UILabel>();
        this.names = new List<UISprite>();
        // The four name sprites are gathered only when Name1 exists, and then Name2 to Name4 must
        // exist too, because each Find result is dereferenced. Otherwise names stays empty and
        // Update skips the per-character sprites.
        if (this.mTrans.Find("Name/Name1") != null)
        {
            for (int i = 0; i < 4; i++)
            {
                this.names.Add(this.mTrans.Find("Name/Name" + (i + 1)).GetComponent<UISprite>());
            }
        }

        this.job = this.mTrans.Find("Sprite_Job").GetComponent<UISprite>();

        this.starList = new List<UISprite>();
        // Exactly five sprites, star0 to star4, are required, since Update indexes slots 0 to 4
        // without checks.
        for (int i = 0; i < 5; i++)
        {
            this.starList.Add(this.mTrans.Find("Star/star" + i).GetComponent<UISprite>());
        }

        this.starList[0].spriteName = "star1";

        Transform found = this.mTrans.Find("LeaderShip");
        if (found != null)
        {
            this.leaderShipLabel = found.GetComponent<UILabel>();
        }

        found = this.mTrans.Find("CardBg");
        if (found != null)
        {
            this.cardBg = found.GetComponent<UIWidget>();
        }

        // Texing supplies both the badge sprite and its text. If it is missing, both fields stay
        // null and SetSpecialType returns at once.
        found = this.mTrans.Find("Texing");
        if (found != null)
        {
            this.SpecialImage = found.Find("sprite").GetComponent<UISprite>();
            this.SpecialDes = found.Find("Label").GetComponent<UILabel>();
        }

        found = this.mTrans.Find("Sprite_JobSign");
        if (found != null)
        {
            this.jobSprite = found.GetComponent<UISprite>();
        }

        found = this.mTrans.Find("Sprite_Zhuling");
        if (found != null)
        {
            this.zhulingSprite = found.GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// 显示.
    /// </summary>
    /// <param name="isShow">是否显示.</param>
    public override void Show(bool isShow)
    {
        // Update runs on every Show call, whether isShow is true or false, so the widgets match
        // the current vo.
        base.Show(isShow);

        this.Update();
    }

    /// <summary>
    /// 设置数据.
    /// </summary>
    /// <param name="itemVO">数据对象.</param>
    protected override void UpdateItemVO(object itemVO)
    {
        base.UpdateItemVO(itemVO);

        // The as-cast leaves vo null for a null or non-HeroConfig object, which sends Update into
        // its empty-card branch.
        this.vo = itemVO as HeroConfig;
        this.Update();
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public override void Update()
    {
        if (this.vo != null)
        {
            CardsQualityDataConfig levelData = vo.LvData;
            int quality = levelData.Quality;
            // Two quality steps make one star. Quality 5 gives (5+1)/2 = 3 full stars. Quality 4
            // gives 2, and the even-quality check below then puts the star0 sprite in slot 2.
            // maxStarCount applies the same formula to MaxQuality.
            int starCount = (quality + 1) / 2;
            int maxStarCount = (this.vo.MaxQuality + 1) / 2;
            if (this.starList != null)
            {
                this.starList[0].spriteName = "star1";
                this.starList[0].alpha = 1f;

                // Slot 0 is always lit, so the loop starts at 1. Each slot's alpha is reset first
                // because an earlier card may have hidden it.
                for (int i = 1; i < 5; i++)
                {
                    this.starList[i].alpha = 1f;

                    if (i < starCount)
                    {
                        this.starList[i].spriteName = "star1";
                    }
                    else if (i == starCount && quality % 2 == 0)
                    {
                        this.starList[i].spriteName = "star0";
                    }
                    else if (i < maxStarCount)
                    {
                        this.starList[i].spriteName = "stardesat";
                    }
                    else
                    {
                        // Slots at or beyond maxStarCount are hidden. For example, MaxQuality 5
                        // gives maxStarCount 3, so quality 3 (starCount 2) shows slot 2 as
                        // stardesat and hides slots 3 and 4.
                        this.starList[i].alpha = 0f;
                    }
                }
            }

            if (this.jobSprite != null)
            {
                this.jobSprite.spriteName = "jobShort" + this.vo.Character;
            }

            // Each name sprite takes one character of vo.Name as its sprite name. A
            // three-character name leaves the fourth slot empty, and characters past the fourth
            // are not drawn.
            if (this.names.Count > 0)
            {
                int nameCount = vo.Name.Length;
                for (int i = 0, max = this.names.Count; i < max; i++)
                {
                    if (i < nameCount)
                    {
                        this.names[i].spriteName = vo.Name.Substring(i, 1);
                    }
                    else
                    {
                        this.names[i].spriteName = string.Empty;
                    }
                }
            }

            // For names accepted by Config.GetIsFirstCardName, a two-star card uses the three-star
            // portrait. starCount changes only after the stars are drawn, so only the texture key
            // is affected.
            if (Config.GetIsFirstCardName(vo.Name) && starCount == 2)
                starCount = 3;

            // The texture key is "C" + CardId + starCount. For example, CardId 1001 with 3 stars
            // gives C10013.
            TextureManager.Instance.card.SetTexture("C" + this.vo.CardId + starCount, this.iconTex);
            int zhulingLevel = vo.ZhuLingLevel;
            // ZhuLingLevel 0 uses the plain frame name, while level 2 appends the digit and gives
            // kapai_paikuang2.
            var bgname = zhulingLevel == 0 ? "kapai_paikuang" : "kapai_paikuang" + this.vo.ZhuLingLevel;
            TextureManager.Instance.cardBg.SetTexture(bgname, this.bgTex);
            this.nameLabel.text = vo.Name;

            this.job.spriteName = "job" + this.vo.Character;
            SetSpecialType(vo);

            if (this.leaderShipLabel != null)
            {
                NGUITools.SetActive(this.leaderShipLabel.cachedGameObject, true);
                this.leaderShipLabel.text = levelData.Leadership.ToString();
            }

            // cardBg is transparent while a hero is bound and made opaque in the empty branch, so
            // it is visible only for an empty card.
            if (this.cardBg != null)
            {
                this.cardBg.alpha = 0;
            }

            if (this.zhulingSprite != null)
            {
                this.zhulingSprite.spriteName = "zhuling" + (vo.ZhuLingLevel + 1); // 默认0，因为图片名做了从1开始处理，所以+1
            }
        }
        else
        {
            // With no data, only the leadership label, cardBg, nameLabel and zhuling sprite are
            // reset. Stars, portrait, frame, job sprites, name sprites and badge keep what the
            // previous card drew.
            if (this.leaderShipLabel != null)
            {
                NGUITools.SetActive(this.leaderShipLabel.cachedGameObject, false);
            }

            if (this.cardBg != null)
            {
                this.cardBg.alpha = 1;
            }

            this.nameLabel.text = string.Empty;

            if (this.zhulingSprite != null)
            {
                // zhuling1 corresponds to level 0 under the +1 mapping used above.
                this.zhulingSprite.spriteName = "zhuling1";
            }
        }
    }

    /// <summary>
    /// Maps config.BaseData.HeroType to a badge. The three tiers of a family share one sprite and
    /// differ only in text: Roudun uses HeroClass1, Fuzhu HeroClass2, Zhiliao HeroClass3, Qungong
    /// HeroClass4 and Mengjiang HeroClass5.
    /// </summary>
    private void SetSpecialType(HeroConfig config)
    {
        // Both widgets are re-enabled before the switch because the weidin case disables them, and
        // an earlier call may have left them off.
        if (SpecialDes == null || SpecialImage == null)
            return;
        SpecialDes.enabled = true;
        SpecialImage.enabled = true;
        switch ((HeroType)config.BaseData.HeroType)
        {
            // weidin logs a message and hides the badge instead of throwing.
            case HeroType.weidin:

                //这是未定义的
                Debug.Log("----------该卡片未定义------------");
                SpecialDes.enabled = false;
                SpecialImage.enabled = false;
                break;
            case HeroType.RoudunLow:
                SpecialDes.text = "肉盾(初级)";
                SpecialImage.spriteName = "HeroClass1";

                break;
            case HeroType.RoudunNormal:
                SpecialDes.text = "肉盾(中级)";
                SpecialImage.spriteName = "HeroClass1";

                break;

            case HeroType.RoudunHeight:
                SpecialDes.text = "肉盾(高级)";
                SpecialImage.spriteName = "HeroClass1";
                break;
            case HeroType.FuzhuLow:
                SpecialDes.text = "辅助(初级)";
                SpecialImage.spriteName = "HeroClass2";
                break;

            case HeroType.FuzhuNormal:
                SpecialDes.text = "辅助(中级)";
                SpecialImage.spriteName = "HeroClass2";

                break;

            case HeroType.Fuzhuheight:
                SpecialDes.text = "辅助(高级)";
                SpecialImage.spriteName = "HeroClass2";
                break;
            case HeroType.QungongLow:
                SpecialDes.text = "群攻(初级)";
                SpecialImage.spriteName = "HeroClass4";

                break;
            case HeroType.QungongNormal:
                SpecialDes.text = "群攻(中级)";
                SpecialImage.spriteName = "HeroClass4";

                break;

            case HeroType.QungongHeight:
                SpecialDes.text = "群攻(高级)";
                SpecialImage.spriteName = "HeroClass4";

                break;
            case HeroType.ZhiliaoLow:
                SpecialDes.text = "治疗(初级)";
                SpecialImage.spriteName = "HeroClass3";
                break;

            case HeroType.ZhiliaoNormal:
                SpecialDes.text = "治疗(中级)";
                SpecialImage.spriteName = "HeroClass3";
                break;

            case HeroType.ZhiliaoHeight:
                SpecialDes.text = "治疗(高级)";
                SpecialImage.spriteName = "HeroClass3";
                break;
            case HeroType.MengjiangLow:
                SpecialDes.text = "虎将(初级)";
                SpecialImage.spriteName = "HeroClass5";
                break;

            case HeroType.MengjiangNormal:
                SpecialDes.text = "虎将(中级)";
                SpecialImage.spriteName = "HeroClass5";
                break;

            case HeroType.MengjiangHeight:
                SpecialDes.text = "虎将(高级)";
                SpecialImage.spriteName = "HeroClass5";
                break;

            // Any HeroType value not listed throws ArgumentOutOfRangeException, which propagates
            // out of Update.
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
}
