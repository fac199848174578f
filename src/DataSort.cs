/*
 * Comparison methods and in-place list sorts for shop items, equipment, hero cards, hero fragments
 * and equipment fragments. Every one except the shop comparison ends with an ordinal comparison of
 * an id or name, so items equal on every other key still get a fixed order from List.Sort, which
 * is not stable. The hero-card and fragment-card sorts first write the chosen sort type into each
 * item, then sort. The fragment-card sort also looks up each fragment's base hero once beforehand,
 * so its comparisons read a dictionary instead.
 */
using System.Collections.Generic;

/// <summary>
/// 排序: the sort orders of the bags and shops. A sorted card or fragment also records the sort,
/// which its grid item shows beside it.
/// </summary>
public static class DataSort
{
    public static int SortShopItemByPos(ShopItemConfig a, ShopItemConfig b)
    {
        // Ascending position: a shop item at position 1 comes before one at position 4, and equal
        // positions compare as 0, leaving their order to the caller's sort.
        return a.Position.CompareTo(b.Position);
    }

    /// <summary>
    /// Equipment of higher quality first.
    /// </summary>
    public static int SortEquipByQuality(EquipmentBag a, EquipmentBag b)
    {
        int ret = b.GetEquipmentConfig().EquipmentQuality.CompareTo(a.GetEquipmentConfig().EquipmentQuality);
        // A tie on quality falls back to ordinal Id, so copies of equal quality always come out in
        // the same order.
        return ret != 0 ? ret : string.CompareOrdinal(a.Id, b.Id);
    }

    /// <summary>
    /// Copies worn by a hero first.
    /// </summary>
    public static int SortEquipByUsed(EquipmentBag a, EquipmentBag b)
    {
        // A non-empty UserID counts as worn; a worn copy gets -1 and sorts before an unworn one,
        // and copies in the same state go by ordinal Id.
        bool aUsed = !string.IsNullOrEmpty(a.UserID);
        bool bUsed = !string.IsNullOrEmpty(b.UserID);
        if (aUsed != bUsed)
        {
            return aUsed ? -1 : 1;
        }
        return string.CompareOrdinal(a.Id, b.Id);
    }

    /// <summary>
    /// Sorts in place by the chosen key, then quality, then level, then ordinal _id; the quality
    /// and level fallbacks are skipped when they are already the chosen key.
    /// </summary>
    public static void SortHeroCard(List<HeroConfig> list, HeroCardSortType type)
    {
        foreach (HeroConfig hero in list)
        {
            hero.sortType = type;
        }
        list.Sort((a, b) =>
        {
            int ret = CompareHero(a, b, type);
            // Example: sorting by Fight, two heroes of equal fight with qualities 3 and 5 give 0
            // on the first key, so this step puts the quality-5 hero first.
            if (ret == 0 && type != HeroCardSortType.Quality)
            {
                ret = CompareHero(a, b, HeroCardSortType.Quality);
            }
            if (ret == 0 && type != HeroCardSortType.Level)
            {
                ret = CompareHero(a, b, HeroCardSortType.Level);
            }
            return ret != 0 ? ret : string.CompareOrdinal(a._id, b._id);
        });
    }

    // Bigger first, but country and career go up from the first.
    static int CompareHero(HeroConfig a, HeroConfig b, HeroCardSortType type)
    {
        switch (type)
        {
            case HeroCardSortType.Country:
                return a.Country.CompareTo(b.Country);
            case HeroCardSortType.Career:
                return a.Character.CompareTo(b.Character);
            case HeroCardSortType.Fight:
                return b.HeroFightNum().CompareTo(a.HeroFightNum());
            case HeroCardSortType.Attack:
            case HeroCardSortType.Attack2:
                // Attack and Attack2 share one comparison by GetAtkData, highest first.
                return b.GetAtkData().CompareTo(a.GetAtkData());
            case HeroCardSortType.Hp:
                return b.GetHpData().CompareTo(a.GetHpData());
            case HeroCardSortType.Leader:
                return b.GetLeadership().CompareTo(a.GetLeadership());
            case HeroCardSortType.Level:
                return b.Level.CompareTo(a.Level);
            case HeroCardSortType.Upload:
                return b.Uploaded.CompareTo(a.Uploaded);
            case HeroCardSortType.CollectTime:
                // server ids grow with time: the newest card first
                return string.CompareOrdinal(b._id, a._id);
            default:
                // Quality, Star, 镶嵌
                return b.LvData.Quality.CompareTo(a.LvData.Quality);
        }
    }

    public static void SortDebrisCard(List<FragmentConfig> list, DebrisCardSortType type)
    {
        // Base hero per fragment, filled only for the three sort types whose comparisons read hero
        // fields; for other types it stays empty and is never indexed.
        Dictionary<FragmentConfig, HeroConfig> cards = new Dictionary<FragmentConfig, HeroConfig>();
        foreach (FragmentConfig fragment in list)
        {
            fragment.sortType = type;
            if (type == DebrisCardSortType.Country || type == DebrisCardSortType.Career || type == DebrisCardSortType.Fight)
            {
                // Looked up once per fragment by CardsName and Quality, rather than twice in every
                // comparison.
                cards[fragment] = UIDataManager.Instance.GetHeroBaseConfigByName(fragment.CardsName, fragment.Quality);
            }
        }
        list.Sort((a, b) =>
        {
            int ret;
            switch (type)
            {
                case DebrisCardSortType.Country:
                    ret = cards[a].Country.CompareTo(cards[b].Country);
                    break;
                case DebrisCardSortType.Career:
                    ret = cards[a].Character.CompareTo(cards[b].Character);
                    break;
                case DebrisCardSortType.Fight:
                    ret = cards[b].HeroFightNum().CompareTo(cards[a].HeroFightNum());
                    break;
                case DebrisCardSortType.Count:
                    ret = b.count.CompareTo(a.count);
                    break;
                // Quality and any other type compare equal here, so the quality step below decides
                // the order.
                default:
                    ret = 0;
                    break;
            }
            if (ret == 0)
            {
                ret = b.Quality.CompareTo(a.Quality);
            }
            // Example: two fragments with the same quality that tie on the chosen key fall back to
            // ordinal Name order.
            return ret != 0 ? ret : string.CompareOrdinal(a.Name, b.Name);
        });
    }

    /// <summary>
    /// 装备碎片: country and career have no meaning for equipment, so they go by its character.
    /// </summary>
    public static void SortPartEquip(List<EquipmentConfig> list, DebrisCardSortType type)
    {
        // Unlike the card sorts, this leaves each item's sortType untouched; Fight and Quality
        // take the default case and so sort by equipment quality, highest first.
        list.Sort((a, b) =>
        {
            int ret;
            switch (type)
            {
                case DebrisCardSortType.Count:
                    ret = b.count.CompareTo(a.count);
                    break;
                case DebrisCardSortType.Country:
                case DebrisCardSortType.Career:
                    // Both types put the lower Character value first.
                    ret = a.Character.CompareTo(b.Character);
                    break;
                default:
                    ret = 0;
                    break;
            }
            if (ret == 0)
            {
                ret = b.EquipmentQuality.CompareTo(a.EquipmentQuality);
            }
            return ret != 0 ? ret : string.CompareOrdinal(a.Name, b.Name);
        });
    }
}
