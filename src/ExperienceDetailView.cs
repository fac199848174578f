/*
 * Popup with details of one experience stage: the enemy leader's name, level, stage number out of
 * 15, an extra info label and a portrait. It also fills up to five enemy hero slots with level,
 * star rating, HP bar and a defeated marker. setInfo reads everything from
 * DataSource.CurrentEnemyZhen and the LiLian card HP table. The go button closes the popup and
 * sends OPEN_EMBATTLE only when at least two bag slots are free.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ExperienceDetailView : BaseView
{
    /// <summary>
    /// Used only as the denominator in the stage label.
    /// </summary>
    private const int maxStage = 15;
    private GameObject closeBtn;
    private GameObject goBtn;
    public UILabel nameLab;
    public UILabel LvLab;
    public UILabel numLab;
    public UILabel gonghuiLab;
    public UITexture Icon;

    private List<UILabel> itemLvLabs;
    private List<CardGridItem> gridIcons;
    private List<List<UISprite>> ItemStarts;
    private List<UISprite> ItemHps;
    private List<GameObject> itemGamObject;
    private List<GameObject> DieGamObject;

    public static ZhenConfig curCofing;
    public GameObject dieObj;
    private Texture2D tex;

    public ExperienceDetailView(GameObject go)
        : base(go)
    {

    }

	protected override void InitStatic ()
	{
		closeBtn=mTrans.Find("Button_Close").gameObject;
        goBtn = mTrans.Find("GoBtn").gameObject;
        nameLab = mTrans.Find("Info/rightInfo/NameLab").GetComponent<UILabel>();
        LvLab = mTrans.Find("Info/rightInfo/LvLab").GetComponent<UILabel>();
        numLab = mTrans.Find("Info/rightInfo/NumLab").GetComponent<UILabel>();
        gonghuiLab = mTrans.Find("Info/rightInfo/ContryLab").GetComponent<UILabel>();
        Icon = mTrans.Find("Info/Icon/FrameIcon/Icon").GetComponent<UITexture>();
        itemLvLabs = new List<UILabel>();
        gridIcons = new List<CardGridItem>();
        ItemStarts = new List<List<UISprite>>();
        itemGamObject = new List<GameObject>();
        ItemHps = new List<UISprite>();
        DieGamObject = new List<GameObject>();

        // Children Item1 to Item5 are stored at list indices 0 to 4, and each has five stars,
        // Star0 to Star4.
        for (int i = 1; i < 6; i++)
        {
            itemGamObject.Add(mTrans.Find("Panel/Item" + i).gameObject);
            itemLvLabs.Add(mTrans.Find("Panel/Item" + i + "/LvLab").GetComponent<UILabel>());
            gridIcons.Add(new CardGridItem(mTrans.Find("Panel/Item" + i + "/Icon").gameObject, null));
            ItemHps.Add(mTrans.Find("Panel/Item" + i + "/Hp/Hp").GetComponent<UISprite>());
            DieGamObject.Add(mTrans.Find("Panel/Item" + i + "/Die").gameObject);
            List<UISprite> sprites = new List<UISprite>();
            for (int j = 0; j < 5; j++)
            {
                sprites.Add(mTrans.Find("Panel/Item" + i + "/Item2/Star" + j).GetComponent<UISprite>());
            }
            ItemStarts.Add(sprites);
        }

	}
	
	protected override void AddEvent ()
	{
        MouseClickEvent.Get(closeBtn).onClick = btnsHander;
        MouseClickEvent.Get(goBtn).onClick = btnsHander;
	}

    private void btnsHander(GameObject source)
    {
        switch (source.name)
        {
            case "Button_Close":
                Show(false);
                break;
            case "GoBtn":
                if (UIDataManager.Instance.GetBagRemainNum() < 2)//因为需要解救一个魔物 所以背包需要空2个位置
                {
                    UITool.ShowFloatMsg("你的武将存放位置不足请强化背武将", 2.0f);
                    return;
                }
                Show(false);
                Facade.Instance.SendNotification(NotiConst.OPEN_EMBATTLE);
                break;
        }
    }

	public override void Show (bool isShow)
	{
		base.Show (isShow);
		if (isShow)
        {

        }
	}

    public void setInfo(int stage)
    {
        Show(true);
        // The go button is visible only for the next uncleared stage. For example, with MaxLiLian
        // at 3 it appears only for stage 4.
        NGUITools.SetActive(goBtn, stage-1==UIDataManager.Instance.role.RoleInfo.MaxLiLian);
        ZhenConfig config = DataSource.CurrentEnemyZhen;
        // MoreInfos must hold at least four entries: 0 is the name, 1 the level, 2 a
        // Base64-serialized HeroSimpleConfig used for the portrait, and 3 the text of gonghuiLab.
        nameLab.text = config.MoreInfos[0];
        LvLab.text = "LV." + config.MoreInfos[1];
        numLab.text = stage + "/" + maxStage;
        gonghuiLab.text = config.MoreInfos[3];
        HeroConfig hero = ConvertHelper1.DeserializeFromBase64String<HeroSimpleConfig>(config.MoreInfos[2]).GetHeroConfigFromSimple(true);
        string iconName = "C" + (hero.CardId);
        Log.Cly("iconName:" + iconName , string.Empty);
        if (tex != null)
        {
            tex = null;
        }
        // The portrait path is "FightHeroIcon/C" followed by the card id. If no such resource
        // exists, the as cast gives null.
        tex = Resources.Load("FightHeroIcon/" + iconName) as Texture2D;
        Icon.mainTexture = tex;

        List<HeroConfig> herolist = DataSource.CurrentEnemyZhen.GetListHero();
        // Always walks five slots, so slots beyond the enemy hero count are hidden.
        for (int i = 0; i < 5; i++)
        {
            if (i < herolist.Count)
            {
                NGUITools.SetActive(itemGamObject[i],true);
                itemLvLabs[i].text = herolist[i].Level.ToString();
                gridIcons[i].ResetItemVO(herolist[i]);
                int star = herolist[i].LvData.Quality;
                // Integer division: quality 4 gives fullStar 2, and quality 5 gives fullStar 3.
                int fullStar = (star + 1) / 2;
                List<UISprite> starSps = ItemStarts[i];
                if (starSps != null)
                {
                    starSps[0].spriteName = "star1";
                    starSps[0].alpha = 1f;
                    // Star 0 is always "star1". Stars below fullStar are "star1", and star
                    // fullStar is "star0" only when the quality is even; the rest are blank. For
                    // quality 4 that gives star1, star1, star0, blank, blank. For quality 5 it
                    // gives three "star1" and two blanks.
                    for (int j = 1; j < 5; j++)
                    {
                        starSps[j].alpha = 1f;
                        if (j < fullStar)
                        {
                            starSps[j].spriteName = "star1";
                        }
                        else if (j == fullStar && (star % 2) == 0)
                        {
                            starSps[j].spriteName = "star0";
                        }
                        else
                        {
                            starSps[j].spriteName = string.Empty;
                        }
                    }
                }

              
                // The HP table is used only when it holds more than one entry. It is indexed by
                // the current stage, and each hero is matched by _id.
                if (DataSource.LilianCardInfoConfig.Count > 1)
                {
                    var cards = DataSource.LilianCardInfoConfig[DataSource.CurrentEnemyZhen.Stage];
                    LiLianCardInfoConfig card = cards.Find(a => a._id == herolist[i]._id);
                    if (card != null)
                    {                        
                        // Negative HP clamps the bar to 0. Otherwise the bar is current HP over
                        // the hero's full HP; for example, 300 of 1200 fills a quarter. The
                        // defeated marker shows at 0 HP or below.
                        ItemHps[i].fillAmount = card.HP < 0 ? 0f : (float)card.HP / (float)herolist[i].GetHpData();
                        DieGamObject[i].SetActive(card.HP <= 0);
                    }
                    else
                    {
                        // A hero with no HP record is drawn at full health and alive.
                        ItemHps[i].fillAmount = 1f;
                        DieGamObject[i].SetActive(false);
                    }
                } else
                {
                    ItemHps[i].fillAmount = 1f;
                    DieGamObject[i].SetActive(false);
                }
              }
            else
            {  
                NGUITools.SetActive(itemGamObject[i],false);
            }
        }
    }
}
