/*
 * Fills a card display from a HeroConfig: portrait texture, country and job sprites, per-character
 * name sprites, star row, leadership label and a class badge. Setup runs Reset first so stars and
 * name sprites from a previous hero never linger, then applies each part in turn. SetupMarCard
 * fills only the stars with a fixed country and job. The star, name and texture lists are assigned
 * in the editor and indexed directly, so their sizes bound the values a config may carry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CardMsLoad : MonoBehaviour
{
    /// <summary>
    /// 结构信息
    //0  英雄表情 Hero 
    //1   消耗品质 _Message
    //2   性别  Sex
   // 3    r      StarGrid
   //4    4个星星  Stars
   //5    Names
   
 
   
   //6   职业 Profession
    /// </summary>
    /// 
    public UILabel _Message;
    
    public UITexture Hero;
    public UISprite Charecter;
    public UISprite County;
    public UIGrid StarGrid;
    public UILabel Leadship;

    public List<GameObject> Stars;

    public List<UISprite> Names;

    public UILabel SpecialDes;
    public UISprite SpecialImage;

    public UISprite zhulingSprite;
    public UISprite jobSprite;
    public GameObject Suipian;

    public Texture2D[] MyTexture;

    /// <summary>
    /// With needGridStart false the method returns after the data is filled, leaving the portrait's
    /// active state and the fragment marker untouched.
    /// </summary>
    public void Setup(HeroConfig config, bool bSuipian = false, bool needGridStart = true)
    {
        Reset();
        SetSimpleInfo(config);
        SetStart(config,false);
        SetLeaderShip(config);
        SetSpecialType(config);

        if (!needGridStart)
        {
            return;
        }

        Hero.gameObject.SetActive(true);

        SuipianEnable(bSuipian);

    }

    void SetSpecialType(HeroConfig config)
    {
        // Both the badge label and image are optional; without either the badge is skipped.
        if (SpecialDes == null || SpecialImage == null) return;

        // Each tier of a class shares one sprite and differs only in text; an undefined type hides
        // both, and any value outside the listed cases throws.
        switch ((HeroType)config.BaseData.HeroType)
        {
            case HeroType.weidin:
                Debug.Log("----------该卡片未定义------------");
                SpecialDes.enabled = false ;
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
            default:
                throw new ArgumentOutOfRangeException();
        }

    }

    /// <summary>
    /// Uses fixed country and job sprites instead of the config's values and leaves the name
    /// sprites and portrait texture as they were.
    /// </summary>
    public void SetupMarCard(HeroConfig config)
    {
        string CardId = config.CardId;


        if (SpecialDes != null && SpecialImage != null)
        {
            SpecialDes.enabled = false;
            SpecialImage.enabled = false;
        }

        string res = CardId;

        // The portrait is found by a child named "Hero" when the field was not assigned.
        if (Hero == null)
        {
            Hero = this.transform.FindChild("Hero").GetComponent<UITexture>();
        }  

        SetStart(config, true);

       
        County.spriteName = "country3";

        Charecter.spriteName = "job0";
       
    }

    public void Reset()
    {
        foreach (GameObject star in Stars)
        {
            star.SetActive(false);
        }

        foreach (UISprite t in Names)
        {
            t.spriteName = string.Empty;
        }

        // Stars and names are always cleared; the badge is re-enabled only when both parts exist.
        if (SpecialDes == null || SpecialImage == null) return;
        
        SpecialDes.enabled = true;
        SpecialImage.enabled = true;
        SpecialDes.text = string.Empty;
    }

    private void SetSimpleInfo(HeroConfig config)
    {
        var cardResName = UITool.GetCardResName(config.Name, config.LvData.Quality);
            
        // Country is 1-based in the data: Country 1 gives "country0".
        var getCountry = "country" + (config.Country - 1);

        var getCharacter = "job" + config.BaseData.Character;

        TextureManager.Instance.card.SetTexture(cardResName, Hero);
        County.spriteName = getCountry;
        Charecter.spriteName = getCharacter;

        // MyTexture is indexed by ZhuLingLevel, so the array must be longer than the highest level
        // used.
        if( MyTexture.Length > 0)
            gameObject.GetComponent<UITexture>().mainTexture = MyTexture[config.ZhuLingLevel];

        if (jobSprite != null)
        {
            jobSprite.spriteName = "jobShort" + config.Character;
        }

        if (zhulingSprite != null)
        {
            // A ZhuLingShow of 0 falls back to the level: level 2 gives "zhuling3"; otherwise
            // ZhuLingShow 1 gives "zhuling2".
            if (config.BaseData.ZhuLingShow == 0)
            {
                zhulingSprite.spriteName = "zhuling" + (config.ZhuLingLevel + 1);
            }else
                zhulingSprite.spriteName = "zhuling" + (config.BaseData.ZhuLingShow + 1);
        }



        // Each character of the name becomes one sprite name; slots past the name's length are
        // blanked and characters past the slot count are dropped.
        if (Names.Count > 0)
        {
            int length = config.Name.Length;
            int count = Names.Count;
         
            for (int i = 0; i < count; i++)
            {
                if (i < length)
                {
                    Names[i].spriteName = config.Name.Substring(i, 1);
                }
                else
                {
                    Names[i].spriteName = string.Empty;
                }
            }
        }
    }

    private void SetLeaderShip(HeroConfig config)
    {
        if (Leadship)
            Leadship.text = config.LvData.Leadership.ToString();
    }

    /// <summary>
    /// Stars must hold at least five entries, since the first loop hides five by index.
    /// </summary>
    private void SetStart(HeroConfig config, bool bSpe)
    {
        for (int i = 0; i < 5; i++)
        {
            Stars[i].SetActive(false);
        }


        // Two quality steps make one star slot: MaxQuality 7 gives (7 + 1) / 2 = 4 grey stars.
        int MaxPointTemp = (config.MaxQuality + 1) / 2;
        for (int i = 0; i < MaxPointTemp; i++)
        {
            Stars[i].GetComponent<UISprite>().spriteName = "stardesat";
            Stars[i].SetActive(true);
        }



        int shengyu = 0;
        int xingshu = 0;
         

        // Odd quality fills whole stars only: 5 gives (5 + 1) / 2 = 3 "star1". Even quality adds a
        // "star0" after the full ones: 4 gives 2 "star1" then Stars[2] as "star0".
        xingshu = config.LvData.Quality % 2;
        bool yu = false;

        if (xingshu == 0)
        {
            yu = true;
            shengyu = config.LvData.Quality / 2;
        }
        else
        {
            shengyu = (config.LvData.Quality + 1) / 2;
        }


        for (int i = 0; i < shengyu; i++)
        {
            Stars[i].GetComponent<UISprite>().spriteName = "star1";
        }


        // Stars[shengyu] is indexed directly, so an even quality needs a slot after the last full
        // star.
        if (yu)
        {
            Stars[shengyu].GetComponent<UISprite>().spriteName = "star0";
        }
        // Asks the grid to lay out the stars again now that their visibility has changed.
        StarGrid.GetComponent<UIGrid>().repositionNow = true;

    }

    public void SetSuipian(List<HeroConfig> mysuipianList, int i)
    {
        // Always passes false for the fragment flag, so the fragment marker is hidden.
        Setup(mysuipianList[i], false, true);
    }

    public void SuipianEnable(bool ena)
    {
        if (Suipian)
            Suipian.SetActive(ena);
    }
}
