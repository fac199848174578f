/*
 * Draws one shop goods cell from a ShopItemConfig. UpdateItemVO casts the item and parses its
 * ItemDesc into a reward before passing the item to the base class. Update then sets the hot tag,
 * price, bought state, cost icon and name. It also looks up the config for the first reward entry
 * to fill the icon grid and showTips. WinShopView creates these cells and passes the clicked one
 * to its buy view, which can read the public vo, configs and showTips.
 */
using System;
using System.Security.Cryptography;
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine;
public class ShopGoodItem : BaseItem
{
    public ShopItemType shopType;
    public ShopItemConfig vo;
    public RewardGrid goodGrid;
    public FragmentConfig fragmentConfig;
    public HeroConfig heroConfig;
    /// <summary>
    /// Tip text for the current reward. It is not cleared between updates, so a failed lookup
    /// leaves the previous item's tip.
    /// </summary>
    public string showTips;
    private UILabel name;
    private UILabel costNum;
    private UISprite costIcon;
    private UISprite selledTag;
    private UISprite hotTag;
    private RewardForShow reward;

    public ShopGoodItem(GameObject go, object itemVO) : base(go, itemVO) { }

    protected override void InitStatic()
    {
        base.InitStatic();
        goodGrid = new RewardGrid(mTrans.Find("Grid").gameObject);
        name = mTrans.Find("Name").GetComponent<UILabel>();
        costNum = mTrans.Find("Cost_icon/Num").GetComponent<UILabel>();
        costIcon = mTrans.Find("Cost_icon").GetComponent<UISprite>();
        selledTag = mTrans.Find("SelledTag").GetComponent<UISprite>();
        hotTag = mTrans.Find("HotTag").GetComponent<UISprite>();
    }

    protected override void UpdateItemVO(object itemVO)
    {
        // If the cast fails, vo becomes null and reward keeps its previous value. Update then does
        // nothing because it checks vo.
        vo = itemVO as ShopItemConfig;
        if (vo != null)
        {
            reward = UIDataManager.Instance.GetRewardFromString(vo.ItemDesc);            
        }
        base.UpdateItemVO(itemVO);
    }

    public override void Update()
    {
        if (vo != null)
        {
            // Only TNumber 0 to 3 are mapped. Any other value leaves hotTag showing whatever
            // sprite it had before.
            switch (vo.TNumber)
            {
                case 0:
                    hotTag.spriteName = string.Empty;
                    break;
                case 1:
                    hotTag.spriteName = "1折";
                    break;
                case 2:
                    hotTag.spriteName = "5折";
                    break;
                case 3:
                    hotTag.spriteName = "8折";
                    break;
            }
            costNum.text = vo.Price.ToString();
            selledTag.alpha = vo.IsBuy ? 1 : 0;
            // Color.gray (0.5, 0.5, 0.5, 1) times 0.7 gives (0.35, 0.35, 0.35, 0.7), so a bought
            // item's icon is both darker and partly transparent.
            goodGrid.iconSprite.color = vo.IsBuy ? Color.gray * 0.7f : Color.white;
            // The ShopType enum's integer value is used as an index into the icon name array, so
            // the array order must follow the enum.
            costIcon.spriteName = Language.ShopTypeIcon[(int)vo.ShopType];
            name.text = vo.ItemName;
            // Each branch shows only the first key of the matching reward dictionary. An empty
            // dictionary makes ToList()[0] throw.
            switch (reward.RewardType)
            {
                case RewardType.FragDic:
                     string id = reward.FragDic.Keys.ToList()[0];
                     fragmentConfig = UIDataManager.Instance.GetFragmentConfigByName(id);
                     if (fragmentConfig != null)
                     {
                         showTips = fragmentConfig.ShowTips;
                         goodGrid.SetInfo(fragmentConfig);
                     }
                     break;
                case RewardType.CardDic:
                     string cName = reward.CardDic.Keys.ToList()[0];
                     // The key is split on either an ASCII or a full-width comma. For example,
                     // "Name,3" gives hero "Name" at level 3. A key with no second part throws on
                     // strs[1], and a non-numeric level throws in Convert.ToInt32.
                     string[] strs = cName.Split(new string[] { ",", "，" }, StringSplitOptions.RemoveEmptyEntries);
                     string heroName = strs[0];
                     int level = Convert.ToInt32(strs[1]);
                     heroConfig = UIDataManager.Instance.GetHeroBaseConfigByName(heroName, level);
                    if(heroConfig != null)
                    {
                        showTips = heroConfig.BaseData.ShowTips;
                        goodGrid.SetInfo(heroConfig);
                    }
                     break;
                case RewardType.ZhuLingStone:
                     string zhulin = reward.ZhuLingStoneList.Keys.ToList()[0];
                      ZhuLingStoneConfig zhuLingConfig = UIDataManager.Instance.GetZhuLingConfig(zhulin);
                      if (zhuLingConfig != null)
                      {
                          showTips = zhuLingConfig.ShowTips;
                          goodGrid.SetInfo(zhuLingConfig);
                      }
                      break;
                case RewardType.Equip:
                    string id1 = reward.EquipDic.Keys.ToList()[0];                    
                    EquipmentConfig config = DataReader.GetEquipByName(id1);
                    if (config != null)
                    {
                        // Semicolons in an equipment description become line breaks. The fragment
                        // branch below keeps the raw text and passes true to SetInfo instead.
                        showTips = config.Desc.Replace(";","\n");
                        goodGrid.SetInfo(config);
                    }
                    break;
                case RewardType.EquipFrag:
                    string id2 = reward.EquipFragDic.Keys.ToList()[0];
                    EquipmentConfig config1 = DataReader.GetEquipByName(id2);
                    if (config1 != null)
                    {
                        showTips = config1.Desc;
                        goodGrid.SetInfo(config1,true);
                    }
                    break;
                // Other reward types leave showTips and the grid as they were.
                default: break;
            }
        }
    }
}
