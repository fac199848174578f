/*
 * Shows the result of a draw: reward entries become MyItem values, a two-stage Spine animation
 * plays, and pooled item tiles fly out from the centre into one or two rows before the Again and
 * Back buttons appear. Both SetTheItem overloads feed StartAni. When its "go1" animation completes
 * it calls GoAnimation, which places a single item directly or starts the SortItem coroutine for
 * several. Tiles come from the pool named "ChouZhuangBei", which Awake creates, and MyReset
 * returns all of them, so each new draw starts empty. The click handlers on the two buttons are
 * replaced on every SetTheItem call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ChouZhuangBei : MonoBehaviour {

    public CardShow _CardShow;
    public GameObject ItemObj;
    public GameObject Effect;
    public SkeletonAnimation SkeletonAnimation;
    public GameObject AgainBtn;
    public GameObject BackBtn;
    public UILabel Coin;
    public GameObject CoinObj;
    public Transform Parent;

	public void Awake () 
    {
        // Creates the pool before anything spawns from it; CreateItem and MyReset look it up by
        // the same name, so the string must match in all three places. Ten instances are created
        // ahead of time under Parent.
        Breed.Instance().Create("ChouZhuangBei", ItemObj);
        Breed.Instance().Get("ChouZhuangBei").Preload(10, Parent.gameObject);
	}

    /// <summary>
    /// Entry for a reward string such as "装备(Name,1);卡牌(Name,1,3)". Entries are split on semicolons
    /// with empty ones dropped, so a trailing ';' adds nothing, and StringTranToItem parses each
    /// one. type is cast to GetNewCardType only to pick the cost icon, and price goes to the Coin
    /// label unchanged.
    /// </summary>
    public void SetTheItem(string rewardst, System.Action<GameObject> againBtnAction, int price, int type)
    {
        List<MyItem> myItemList = new List<MyItem>();
        string[] rewardList = rewardst.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < rewardList.Length; i++)
        {
            MyItem myItem = StringTranToItem(rewardList[i]);
            myItemList.Add(myItem);
        }
        UISprite uisprite = CoinObj.GetComponent<UISprite>();
        // Diamond and ProbDiamond variants use the "gold" sprite and Coin variants use "coin".
        // Point, Point10 and any other value keep whatever sprite was set before.
        switch ((GetNewCardType)type)
        {
            case GetNewCardType.Point:
                break;
            case GetNewCardType.Point10:
                break;
            case GetNewCardType.Diamond:
                uisprite.spriteName = "gold";
                break;
            case GetNewCardType.Diamond10:
                uisprite.spriteName = "gold";
                break;
            case GetNewCardType.ProbDiamond:
                uisprite.spriteName = "gold";
                break;
            case GetNewCardType.ProbDiamond10:
                uisprite.spriteName = "gold";
                break;
            case GetNewCardType.Coin:
                uisprite.spriteName = "coin";
                break;
            case GetNewCardType.Coin10:
                uisprite.spriteName = "coin";
                break;
        }
        // Resizes the widget to the chosen sprite; ShowBtns resets the transform scale separately.
        uisprite.MakePixelPerfect();

        // StartAni runs MyReset first, so the old tiles are cleared before the new draw animates.
        StartAni(myItemList);
        Coin.text = price.ToString();
        // Assigning onClick replaces the earlier delegate, so repeated draws do not stack
        // handlers. Again clears the tiles and passes this panel's GameObject to the caller's
        // action; a null action only clears.
        UIEventListener.Get(AgainBtn).onClick = (go) =>
            {
                MyReset();
                if (againBtnAction != null)
                    againBtnAction(gameObject);
            };
        // Back also hides the panel and removes the guide from the child "UI Root (3D)". Find
        // returns null if that child is absent, and reading .gameObject then throws.
        UIEventListener.Get(BackBtn).onClick = (go) =>
            {
                MyReset();
                gameObject.SetActive(false);
                NewGuildManager.Instance.removeGuild(gameObject.transform.Find("UI Root (3D)").gameObject, true);
            };
    }

    /// <summary>
    /// Overload for hero lists. TranToItme leaves HeroConfig unset on each item, so SortItem never
    /// pauses for a card show here, and neither the cost icon nor the price is changed.
    /// </summary>
    public void SetTheItem(List<HeroConfig> myItemList, System.Action<GameObject> againBtnAction)
    {
        List<MyItem> agianList = TranToItme(myItemList);
        StartAni(agianList);
        UIEventListener.Get(AgainBtn).onClick = (go) =>
        {
            MyReset();
            if (againBtnAction != null)
                againBtnAction(gameObject);
        };
        UIEventListener.Get(BackBtn).onClick = (go) =>
        {
            MyReset();
            gameObject.SetActive(false);
            NewGuildManager.Instance.removeGuild(gameObject.transform.Find("UI Root (3D)").gameObject, true);
        };
    }

    /// <summary>
    /// Turns the loading display off, clears old tiles and buttons, and plays "go1" once. Its
    /// Complete event is hooked on the track entry returned for this play and starts GoAnimation
    /// with the list captured here.
    /// </summary>
    private void StartAni(List<MyItem> mylist)
    {
        UITool.ShowLoading(false);
        MyReset();
        Effect.SetActive(true);
        gameObject.SetActive(true);
        SkeletonAnimation.state.SetAnimation(0, "go1", false).Complete += (state, index, count) =>
        {
            GoAnimation(mylist);
        };        
    }

    public void Clear()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Switches the track to the looping "go2" animation, then lays out the tiles. One item goes
    /// straight to the centre (0,-55) and the buttons show at once. Two or more go through
    /// SortItem, which shows the buttons at its end. With an empty list nothing spawns and the
    /// buttons stay hidden from MyReset.
    /// </summary>
    private void GoAnimation(List<MyItem> myItemList)
    {
        SkeletonAnimation.state.SetAnimation(0, "go2", true);
        if (myItemList.Count > 1)
        {
            StartCoroutine(SortItem(myItemList));
        }
        else if (myItemList.Count > 0 && myItemList.Count < 2)
        {
            GameObject item = CreateItem(myItemList[0].Itemid, myItemList[0].Itmename, myItemList[0].Itmequlity, myItemList[0].Type, myItemList[0].Bsuipian, myItemList[0].Count);
            LeanTween.moveLocal(item, new Vector3(0, -55, 0), 0.3f);
            LeanTween.rotateLocal(item, Vector3.zero, 0.3f);
            ShowBtns(true);
        }
    }

    /// <summary>
    /// Spawns tiles one by one, 0.2 s apart, and each tweens in 0.3 s from the centre to its slot
    /// while turning upright from 180 degrees. A tile that is not a fragment, has quality 3 or more
    /// and carries a HeroConfig first opens the card show. The loop then waits 3 s (more than ten
    /// items) or 4 s (ten or fewer) before the next tile.
    /// </summary>
    private IEnumerator SortItem(List<MyItem> itemList)
    {
        // More than ten items: six columns 28 apart, at x = -67, -39, -11, 17, 45, 73. Index 6 and
        // above all use the y -68 row with x = -67 + (i - 6) * 28, so i = 11 gives 73.
        if (itemList.Count > 10)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                GameObject item = CreateItem(itemList[i].Itemid, itemList[i].Itmename, itemList[i].Itmequlity, itemList[i].Type, itemList[i].Bsuipian, itemList[i].Count);

                if (i < 6)
                {
                    LeanTween.moveLocal(item, new Vector3(-67 + i * 28, itemList.Count > 6 ? -35 : -55, 0), 0.3f);
                    LeanTween.rotateLocal(item, Vector3.zero, 0.3f);

                }
                if (i >= 6)
                {
                    LeanTween.moveLocal(item, new Vector3(-67 + (i - 6) * 28, -68, 0), 0.3f);
                    LeanTween.rotateLocal(item, Vector3.zero, 0.3f);
                }
                if (!itemList[i].Bsuipian)
                {
                    if (itemList[i].Itmequlity >= 3)
                    {
                        if (itemList[i].HeroConfig != null)
                        {
                            _CardShow.SetCardShow(itemList[i].HeroConfig);
                            yield return new WaitForSeconds(3f);
                        }
                    }
                }
                yield return new WaitForSeconds(0.2f);
            }
        }
        else
        {
            // Ten or fewer: five columns 33 apart, at x = -67, -34, -1, 32, 65. The top row sits
            // at y -35 when a second row exists and at -55 when everything fits in one; items 5 to
            // 9 go to y -68.
            for (int i = 0; i < itemList.Count; i++)
            {
                if (i >= 10)
                {
                    break;
                }
                GameObject item = CreateItem(itemList[i].Itemid, itemList[i].Itmename, itemList[i].Itmequlity, itemList[i].Type, itemList[i].Bsuipian, itemList[i].Count);

                if (i < 5)
                {
                    LeanTween.moveLocal(item, new Vector3(-67 + i * 33, itemList.Count > 5 ? -35 : -55, 0), 0.3f);
                    LeanTween.rotateLocal(item, Vector3.zero, 0.3f);
                }
                if (i >= 5 && i < 10)
                {
                    LeanTween.moveLocal(item, new Vector3(-67 + (i - 5) * 33, -68, 0), 0.3f);
                    LeanTween.rotateLocal(item, Vector3.zero, 0.3f);
                }
                if (!itemList[i].Bsuipian)
                {
                    if (itemList[i].Itmequlity >= 3)
                    {
                        if (itemList[i].HeroConfig != null)
                        {
                            _CardShow.SetCardShow(itemList[i].HeroConfig);
                            yield return new WaitForSeconds(4f);
                        }

                    }
                }
                yield return new WaitForSeconds(0.2f);
            } 
        }
        // The buttons appear only after every tile and card show has finished.
        ShowBtns(true);
    }

    /// <summary>
    /// Takes a pooled tile and parents it under Parent at local zero, flipped 180 degrees on Z and
    /// scaled to 0.4. That is the start pose the layout tweens animate from.
    /// ZhuangBeiItem.SetMyItem then fills the tile.
    /// </summary>
    GameObject CreateItem(string itemid, string itemname, int itemqulity, int type, bool bsuipian, int count)
    {
            GameObject obj = Breed.Instance().Get("ChouZhuangBei").Spawn(Vector3.zero, Quaternion.identity, null, false);
            obj.transform.parent = Parent;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localEulerAngles = new Vector3(0, 0, 180);
            obj.transform.localScale = new Vector3(0.4f, 0.4f, 1);
            ZhuangBeiItem item = obj.GetComponent<ZhuangBeiItem>();
            item.SetMyItem(itemid, itemname, itemqulity, type, bsuipian, count);
            return obj;
    }

    /// <summary>
    /// Returns every tile to the pool and hides the effect and the buttons. It runs before each
    /// draw and in both button handlers.
    /// </summary>
    void MyReset()
    {
        Effect.SetActive(false);
       Breed.Instance().Get("ChouZhuangBei").UnspawnAll();
        ShowBtns(false);
    }

    /// <summary>
    /// Sets the visibility of Back, Again and the cost icon together and restores the icon's fixed
    /// scale. When showing during guide step ZHAOMU_Step3 or ZHAOMU_Step6, it adds the guide under
    /// "UI Root (3D)" at (71,-40,0); Back's handler removes it.
    /// </summary>
    void ShowBtns(bool bshow)
    {
        BackBtn.SetActive(bshow);
        AgainBtn.SetActive(bshow);
        CoinObj.gameObject.SetActive(bshow);
        CoinObj.transform.localScale = new Vector3(0.2111375f, 0.2111375f, 0.2111375f);
        if (bshow)
        {
            if (NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.ZHAOMU_Step3 || NewGuildManager.Instance.GuideAction == NewGuildConfig.GuideAction.ZHAOMU_Step6)
            {
                NewGuildManager.Instance.addGuild(gameObject.transform.Find("UI Root (3D)").gameObject, new Vector3(71f, -40, 0), 2, 0.4f);
            }
        }
    }

    /// <summary>
    /// The image id is "C" + CardId + GetImageInfo(q), where q is the card's quality. The exception
    /// is a quality-4 card for which Config.GetIsFirstCardName returns true, which uses 5. For
    /// example, quality 3 gives GetImageInfo(3). Type 1 selects the hero atlas in the tile.
    /// </summary>
    List<MyItem> TranToItme(List<HeroConfig> myItemList)
    {
        List<MyItem> itemList = new List<MyItem>();
        for (int i = 0; i < myItemList.Count; i++)
        {
            MyItem myItem = new MyItem();
            myItem.Itemid = "C" + myItemList[i].CardId + DataSource.GetImageInfo(Config.GetIsFirstCardName(myItemList[i].Name) && myItemList[i].LvData.Quality==4 ? 5 : myItemList[i].LvData.Quality);
            myItem.Itmename = myItemList[i].Name;
            myItem.Itmequlity = myItemList[i].BaseData.ShowValue;
            myItem.Type = 1;
            itemList.Add(myItem);
        }
        return itemList;
    }

    /// <summary>
    /// Equipment tiles (Type 2) use the name as both sprite and label. Quality is EquipmentQuality
    /// - 1, so a config quality of 1 becomes colour index 0. A non-empty fragment list marks the
    /// tile as a fragment, and Count is that list's length (0 when the list is null).
    /// </summary>
    List<MyItem> TranToItme(List<EquipmentBag> myItemList)
    {
        List<MyItem> itemList = new List<MyItem>();
        for (int i = 0; i < myItemList.Count; i++)
        {
            MyItem myItem = new MyItem();
            myItem.Itemid = myItemList[i].Name;
            myItem.Itmename = myItemList[i].Name;
            myItem.Itmequlity = myItemList[i].GetEquipmentConfig().EquipmentQuality - 1;
            myItem.Type = 2;
            myItem.Bsuipian = myItemList[i].GetEquipmentConfig().fragment != null && myItemList[i].GetEquipmentConfig().fragment.Count > 0;
            myItem.Count = myItemList[i].GetEquipmentConfig().fragment != null ? myItemList[i].GetEquipmentConfig().fragment.Count : 0;
            itemList.Add(myItem);
        }
        return itemList;
    }

    /// <summary>
    /// Hero fragments look up the hero by the fragment's CardsName and build the image id as
    /// TranToItme does; the label keeps the fragment's own Name.
    /// </summary>
    List<MyItem> TranToItem(List<FragmentSimpleConfig> myHeroFragList)
    {
        List<MyItem> itemList = new List<MyItem>();
        for (int i = 0; i < myHeroFragList.Count; i++)
        {
            HeroConfig heroConfig = UIDataManager.Instance.GetHeroBaseConfigByName(myHeroFragList[i].SimpleToTotailFragment().CardsName).CardsToSimple().GetHeroConfigFromSimple(true, 0);
            MyItem myItem = new MyItem();
            myItem.Itemid = "C" + heroConfig.CardId + DataSource.GetImageInfo(Config.GetIsFirstCardName(heroConfig.Name) && heroConfig.LvData.Quality == 4 ? 5 : heroConfig.LvData.Quality);
            myItem.Itmename = myHeroFragList[i].Name;
            myItem.Itmequlity = heroConfig.BaseData.ShowValue;
            myItem.Type = 1;
            myItem.Bsuipian = true;
            myItem.Count = myHeroFragList[i].Count;
            itemList.Add(myItem);
        }

        return itemList;
    }

    /// <summary>
    /// Splits on ASCII and full-width parentheses and commas, so "装备(Name,2)" and "装备（Name，2）" both
    /// give ["装备", "Name", "2"]. item[0] picks the kind and item[2] the count. Convert.ToInt16
    /// throws on text or on values over 32767, and a missing field throws IndexOutOfRangeException.
    /// An unknown tag returns a default MyItem with null strings and zero quality.
    /// </summary>
    MyItem StringTranToItem(string reward)
    {
        string[] item = reward.Split(new string[] { "(", ")", "（", "）", "，", "," }, StringSplitOptions.RemoveEmptyEntries);
        switch (item[0])
        {
            case "碎片":
                // The hero lookup drops the last two characters of item[1], so a 5-character entry
                // looks up its first 3, while the tile label keeps the full text.
                string heroName = item[1].Substring(0, item[1].Length - 2);
                HeroConfig heroConfig = UIDataManager.Instance.GetHeroBaseConfigByName(heroName).CardsToSimple().GetHeroConfigFromSimple(true, 0);
                string id = "C" + heroConfig.CardId + DataSource.GetImageInfo(Config.GetIsFirstCardName(heroConfig.Name) && heroConfig.LvData.Quality == 4 ? 5 : heroConfig.LvData.Quality);
                MyItem myItem3 = SetMyitme(heroConfig, id, item[1], heroConfig.BaseData.ShowValue, 1, true, Convert.ToInt16(item[2]));
                return myItem3;
            case "装备":
                int equipQulity;
                // Names absent from equipmentNameDic fall back to colour index 0 instead of
                // throwing.
                if (DataReader.equipmentNameDic.ContainsKey(item[1]))
                    equipQulity = DataReader.equipmentNameDic[item[1]].EquipmentQuality - 1;
                else
                    equipQulity = 0;
                MyItem myItem1 = SetMyitme(null, item[1], item[1], equipQulity, 2, false, Convert.ToInt16(item[2]));
                return myItem1;
            case "装备碎片":
                int equipFragQulity;
                if (DataReader.equipmentNameDic.ContainsKey(item[1]))
                    equipFragQulity = DataReader.equipmentNameDic[item[1]].EquipmentQuality - 1;
                else
                    equipFragQulity = 0;
                MyItem myItem2 = SetMyitme(null, item[1], item[1], equipFragQulity, 2, true, Convert.ToInt16(item[2]));
                return myItem2;
            case "卡牌":
                HeroConfig heroConfig1 = UIDataManager.Instance.GetHeroBaseConfigByName(item[1]).CardsToSimple().GetHeroConfigFromSimple(true, 0);
                // Card entries need a fourth field holding the quality; the card's row of that
                // quality is taken before the id is built (the shared table row is left as it is).
                heroConfig1.LvData = UIDataManager.Instance.GetHeroBaseConfigByName(item[1]).GetLvDataByQuality(int.Parse(item[3]));
                string id1 = "C" + heroConfig1.CardId + DataSource.GetImageInfo(Config.GetIsFirstCardName(heroConfig1.Name) && heroConfig1.LvData.Quality == 4 ? 5 : heroConfig1.LvData.Quality);
                // This is the only case that yields a non-fragment item with a HeroConfig, so only
                // these entries can start the card show in SortItem.
                MyItem myItem4 = SetMyitme(heroConfig1, id1, item[1], heroConfig1.BaseData.ShowValue, 1, false, Convert.ToInt16(item[2]));
                return myItem4;
        }
        return new MyItem();
    }

    MyItem SetMyitme(HeroConfig heroConfig, string id, string itemname, int itemqulity, int type, bool bsuipian, int count)
    {
        MyItem myItem = new MyItem();
        myItem.HeroConfig = heroConfig;
        myItem.Itemid = id;
        myItem.Itmename = itemname;
        myItem.Itmequlity = itemqulity;
        myItem.Type = type;
        myItem.Bsuipian = bsuipian;
        myItem.Count = count;
        return myItem;
    }
    
    private static Dictionary<string, int> bnj;

    /// <summary>
    /// A value type, so copies read from the list are independent. A default instance has null
    /// strings and zero quality, type and count.
    /// </summary>
    public struct MyItem
    {
        public HeroConfig HeroConfig;
        public string Itemid;
        public string Itmename;
        public int Itmequlity;
        public int Type;
        public bool Bsuipian;
        public int Count;
    }
}
