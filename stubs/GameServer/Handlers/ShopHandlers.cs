// Stand-in for the game's server: the store's card draws, the four shops, buying coins, stamina
// and other counted purchases, VIP gift packs and recharge (which answers unpaid unless a payment
// was confirmed: a PaidOrders entry, written only by a test).
using System;
using System.Collections.Generic;
using System.Text.Json;
using ProtoBuf;

namespace GameServer
{
    public static class ShopHandlers
    {
        public const string Unpaid = "支付未完成";

        // Free draws (RoleGetCardRecordConfig): the intervals and the daily free coin draws.
        public const int DiamondFreeHours = 24, ProbDiamondFreeHours = 48, CoinFreeMinutes = 10, CoinFreeDaily = 5;
        public const int MaxVip = 12;

        // Purchases whose effect Shop.json's GitSt leaves out or only names (挑战次数), given the number bought; other areas
        // add theirs (e.g. arena tries).
        public static readonly Dictionary<BuyShopItemType, Action<Call, RoleData, int>> Effects = new Dictionary<BuyShopItemType, Action<Call, RoleData, int>>();

        private static readonly Random random = new Random();
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public static void Register(Dictionary<string, Handler> handlers)
        {
            handlers["api/role/GetRoleGetCardRec"] = call => Today(call).Shop.Draws;
            handlers["api/card/GetShowCard"] = GetShowCard;
            handlers["api/card/GetNewCard"] = GetNewCard;
            handlers["api/shop/GetShopItemList"] = GetShopItemList;
            handlers["api/shop/UpdateShopItemList"] = UpdateShopItemList;
            handlers["api/shop/BuyAShopItem"] = BuyAShopItem;
            handlers["api/shop/BuyShopItem"] = BuyShopItem;
            handlers["api/shop/GetBuyGiftList"] = GetBuyGiftList;
            handlers["api/shop/Charge"] = Charge;
            handlers["api/role/GetNewRole"] = call => new RewardData { roleInfo = GrantPaid(call, Today(call), null) };
            handlers["api/role/GetRoleChargeRec"] = call => Today(call).Shop.Charges;
        }

        /// <summary>Starts a new day's counts when the day has changed and fits the limits and VIP gifts to the VIP level.</summary>
        public static void Refresh(RoleData role)
        {
            ShopState shop = role.Shop;
            RoleInfoData info = role.RoleInfo;
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            bool newDay = shop.Day != today;
            shop.Day = today;
            foreach (BuyShopItemType type in Enum.GetValues(typeof(BuyShopItemType)))
            {
                BuyTimesData record;
                if (!info.BuyTimesRecordsDic.TryGetValue(type, out record))
                    info.BuyTimesRecordsDic[type] = record = new BuyTimesData();
                if (newDay) record.CurrentTime = 0;
                record.MaxTime = DailyMax(type, info.VIP);
            }
            if (newDay) shop.Draws.CurFreeDailyCoinCount = 0;
            // VipGitList[level]: the gift of a level reached and not bought yet.
            info.VipGitList = new List<bool>();
            for (int level = 0; level <= MaxVip; level++)
                info.VipGitList.Add(level >= 1 && level <= info.VIP && !shop.BoughtVipGifts.Contains(level));
        }

        // The daily limits by VIP level.
        private static int DailyMax(BuyShopItemType type, int vip)
        {
            switch (type)
            {
                case BuyShopItemType.BuyCoin: return 5 + 2 * vip;
                case BuyShopItemType.BuyFatigue: return 2 + vip;
                case BuyShopItemType.BuyJJCNum: return 2 + vip;
                case BuyShopItemType.JJCNum: return 5;
                case BuyShopItemType.BuyHardStageNum: return 1 + vip;
                case BuyShopItemType.ShaoDanNum: return 10 + 5 * vip;
                case BuyShopItemType.LiLian: return 1 + vip / 2;
                case BuyShopItemType.FreeShopRefleshCostByCoin:
                case BuyShopItemType.FreeShopRefleshCostByDiamond:
                case BuyShopItemType.FreeShopRefleshCostByLiLian:
                case BuyShopItemType.FreeShopRefleshCostByWin:
                case BuyShopItemType.FreeShopRefleshCostByPoint: return 2 + vip / 2;
                default: return 99;
            }
        }

        private static RoleData Today(Call call)
        {
            RoleData role = call.Role;
            Refresh(role);
            return role;
        }

        // ---- card draws ----

        private static object GetShowCard(Call call)
        {
            Today(call);
            List<string>[] byStars = { new List<string>(), new List<string>(), new List<string>() };
            foreach (CardRow card in Cards(call))
            {
                int stars = card.BaseData.ShowValue + 1;
                if (stars >= 3) byStars[Math.Min(stars, 5) - 3].Add(card.BaseData.Name);
            }
            return new ShowCard { Point3Hero = string.Join(",", byStars[0]), Point4Hero = string.Join(",", byStars[1]), Point5Hero = string.Join(",", byStars[2]) };
        }

        private static object GetNewCard(Call call)
        {
            RoleData role = Today(call);
            GetNewCardType type = call.Arg<GetNewCardType>(0);
            PriceRow price = Read<List<PriceRow>>(call, "GetNewCardPrice.json").Find(p => p.NewCardType == (int)type);
            if (price == null) throw new Refusal("没有这种抽卡");
            bool ten = type == GetNewCardType.Point10 || type == GetNewCardType.Diamond10 || type == GetNewCardType.ProbDiamond10 || type == GetNewCardType.Coin10;
            int count = ten ? 10 : 1;
            if (role.Bag.FindAll(c => c is HeroCard).Count + count > role.RoleInfo.MaxBag) throw new Refusal("背包已满");

            CardRecord draws = role.Shop.Draws;
            long now = DateTime.UtcNow.Ticks;
            bool free = false;
            if (type == GetNewCardType.Coin)
                free = draws.CurFreeDailyCoinCount < draws.MaxFreeDailyCoinCount && now >= draws.LastGetCoinCardTick + TimeSpan.FromMinutes(draws.GetCoinCardFreeMin).Ticks;
            else if (type == GetNewCardType.Diamond)
                free = now >= draws.LastGetDiamondCardTick + TimeSpan.FromHours(draws.GetDiamondCardFreeHour).Ticks;
            else if (type == GetNewCardType.ProbDiamond)
                free = now >= draws.LastGetProbDiamodCardTick + TimeSpan.FromHours(draws.GetProbDiamondCardFreeHour).Ticks;
            if (free)
            {
                if (type == GetNewCardType.Coin) { draws.LastGetCoinCardTick = now; draws.CurFreeDailyCoinCount++; }
                else if (type == GetNewCardType.Diamond) draws.LastGetDiamondCardTick = now;
                else draws.LastGetProbDiamodCardTick = now;
            }
            else
                Pay(role.RoleInfo, price.Unit, price.Price);

            // Coin and friendship draws favour the lower stars; ingot draws the higher.
            int[] weights = price.Unit == 1 ? new[] { 0, 0, 50, 40, 10 } : new[] { 0, 50, 35, 13, 2 };
            List<CardRow> cards = Cards(call);
            RewardData reward = new RewardData { RewardCards = new List<HeroCard>(), Message = "" };
            for (int i = 0; i < count; i++)
            {
                CardRow card = Pick(cards, weights);
                HeroCard hero = CardsHandlers.AddCard(role, card.BaseData.Name, card.MinQuality);
                reward.RewardCards.Add(hero);
                reward.Message += "卡牌(" + hero.Name + ",1," + hero.Quality + ");";
            }
            reward.roleInfo = role.RoleInfo;
            return reward;
        }

        private static CardRow Pick(List<CardRow> cards, int[] weights)
        {
            int total = 0;
            foreach (CardRow c in cards) total += weights[Math.Min(c.BaseData.ShowValue, weights.Length - 1)];
            if (total == 0) throw new Refusal("卡池为空");
            int roll = random.Next(total);
            foreach (CardRow c in cards)
            {
                roll -= weights[Math.Min(c.BaseData.ShowValue, weights.Length - 1)];
                if (roll < 0) return c;
            }
            return cards[cards.Count - 1];
        }

        // Unit: 0 coins, 1 ingots, 2 friendship points.
        private static void Pay(RoleInfoData info, int unit, int price)
        {
            if (unit == 0) { if (info.Coin < price) throw new Refusal("金币不足"); info.Coin -= price; }
            else if (unit == 1) EventsHandlers.SpendDiamond(info, price);
            else { if (info.Point < price) throw new Refusal("友情点不足"); info.Point -= price; }
        }

        // ---- shops ----

        // The tab a good is sold in: coin and VIP goods are sold in the ingot tab.
        private static ShopItemType TabOf(ShopItemType type)
        {
            return type == ShopItemType.LilianNum || type == ShopItemType.WinNum || type == ShopItemType.PointNum ? type : ShopItemType.DiamondNum;
        }

        private static List<ShopItem> Stock(Call call, RoleData role, ShopItemType tab, bool restock)
        {
            List<ShopItem> stock;
            if (!restock && role.Shop.Stock.TryGetValue(tab, out stock)) return stock;
            stock = new List<ShopItem>();
            foreach (ShopItemBody row in Read<List<ShopItemBody>>(call, "ShopItem.json"))
            {
                if (TabOf(row.ShopType) != tab) continue;
                row.IsBuy = false;
                stock.Add(new ShopItem { _id = row._id, Body = row });
            }
            // A restock lays the goods out in a new order.
            for (int i = stock.Count - 1; i > 0 && restock; i--)
            {
                int j = random.Next(i + 1);
                ShopItem t = stock[i]; stock[i] = stock[j]; stock[j] = t;
            }
            for (int i = 0; i < stock.Count; i++) stock[i].Body.Position = i + 1;
            role.Shop.Stock[tab] = stock;
            role.Shop.StockTime[tab] = DateTime.UtcNow.Ticks;
            return stock;
        }

        private static ShopItemList ListOf(RoleData role, ShopItemType tab, List<ShopItem> stock)
        {
            return new ShopItemList
            {
                _id = role._id,
                Body = new ShopItemListBody
                {
                    ShopItemList = new Dictionary<ShopItemType, Dictionary<ShopItemType, List<ShopItem>>> { { tab, new Dictionary<ShopItemType, List<ShopItem>> { { tab, stock } } } },
                    LastGetNewItemTime = new Dictionary<ShopItemType, long> { { tab, role.Shop.StockTime[tab] } }
                }
            };
        }

        private static ShopItemType Tab(Call call, int index)
        {
            ShopItemType tab = call.Arg<ShopItemType>(index);
            if (TabOf(tab) != tab) throw new Refusal("没有这个商店");
            return tab;
        }

        private static object GetShopItemList(Call call)
        {
            RoleData role = Today(call);
            ShopItemType tab = Tab(call, 0);
            return ListOf(role, tab, Stock(call, role, tab, false));
        }

        // Free refreshes first, then paid in the tab's own currency.
        private static object UpdateShopItemList(Call call)
        {
            RoleData role = Today(call);
            ShopItemType tab = Tab(call, 0);
            string name = tab == ShopItemType.DiamondNum ? "Diamond" : tab == ShopItemType.LilianNum ? "LiLian" : tab == ShopItemType.WinNum ? "Win" : "Point";
            RoleInfoData info = role.RoleInfo;
            BuyTimesData free = info.BuyTimesRecordsDic[(BuyShopItemType)Enum.Parse(typeof(BuyShopItemType), "FreeShopRefleshCostBy" + name)];
            BuyShopItemType paidType = (BuyShopItemType)Enum.Parse(typeof(BuyShopItemType), "ShopRefleshCostBy" + name);
            if (free.CurrentTime < free.MaxTime)
                free.CurrentTime++;
            else
            {
                BuyTimesData paid = info.BuyTimesRecordsDic[paidType];
                if (paid.CurrentTime >= paid.MaxTime) throw new Refusal("今日刷新次数已用完");
                int price = CostByTimes(ShopRow(call, paidType).priceSt, paid.CurrentTime);
                Spend(info, tab, price);
                paid.CurrentTime++;
            }
            ShopItemList list = ListOf(role, tab, Stock(call, role, tab, true));
            list.Body.Reward = new RewardData { roleInfo = info };
            return list;
        }

        private static void Spend(RoleInfoData info, ShopItemType currency, int price)
        {
            switch (currency)
            {
                case ShopItemType.CoinNum: Pay(info, 0, price); break;
                case ShopItemType.LilianNum: if (info.Lilian < price) throw new Refusal("历练币不足"); info.Lilian -= price; break;
                case ShopItemType.WinNum: if (info.WinCount < price) throw new Refusal("胜点不足"); info.WinCount -= price; break;
                case ShopItemType.PointNum: Pay(info, 2, price); break;
                default: Pay(info, 1, price); break;
            }
        }

        private static object BuyAShopItem(Call call)
        {
            RoleData role = Today(call);
            ShopItemType tab = TabOf((ShopItemType)call.Arg<int>(0));
            string itemId = call.Arg<string>(1);
            List<ShopItem> stock = Stock(call, role, tab, false);
            ShopItem item = stock.Find(i => i._id == itemId);
            if (item == null) throw new Refusal("商品不存在");
            ShopItemBody good = item.Body;
            if (good.IsBuy) throw new Refusal("已经购买过了");
            if (good.MinLevel > role.RoleInfo.Level) throw new Refusal("等级不足");
            if (good.ShopType == ShopItemType.Vip5Num && role.RoleInfo.VIP < 5) throw new Refusal("要到vip5才能购买");
            if (good.ShopType == ShopItemType.Vip8Num && role.RoleInfo.VIP < 8) throw new Refusal("要到vip8才能购买");
            // Goods of the ingot tab are paid in coins when they are coin goods; others in the tab's currency.
            Spend(role.RoleInfo, good.ShopType == ShopItemType.CoinNum ? ShopItemType.CoinNum : tab, good.Price);
            RewardData reward = Grant(call, role, good.ItemDesc);
            good.IsBuy = true;
            return reward;
        }

        // ---- counted purchases: coins, stamina, bag space... ----

        private static object BuyShopItem(Call call)
        {
            RoleData role = Today(call);
            BuyData buy = call.Arg<BuyData>(0);
            BuyShopItemType type;
            if (buy == null || !Enum.TryParse(buy.BuyShopItemType, out type)) throw new Refusal("没有这种购买");
            ShopRowData row = ShopRow(call, type);
            RoleInfoData info = role.RoleInfo;
            BuyTimesData record = info.BuyTimesRecordsDic[type];
            if (record.CurrentTime >= record.MaxTime) throw new Refusal("今日购买次数已用完");
            string effect = null;
            int value = 0;
            if (!string.IsNullOrEmpty(row.GitSt))
            {
                string[] parts = row.GitSt.Split(new[] { "(", ")", "（", "）" }, StringSplitOptions.RemoveEmptyEntries);
                effect = parts[0];
                value = int.Parse(parts[1]);
            }
            else if (!Effects.ContainsKey(type)) throw new Refusal("没有这种购买");
            Pay(info, 1, CostByTimes(row.priceSt, record.CurrentTime));
            record.CurrentTime++;
            switch (effect)
            {
                case "金币":
                    // A purchase of coins may hit a critical of x2, x5 or x10.
                    int roll = random.Next(100);
                    info.Coin += value * (roll < 2 ? 10 : roll < 10 ? 5 : roll < 30 ? 2 : 1);
                    break;
                case "体力": info.Fatigue += value; break;
                case "背包": info.MaxBag += value; break;
                case null: case "挑战次数": Effects[type](call, role, value); break;
                default: throw new Refusal("没有这种购买");
            }
            return new RewardData { roleInfo = info };
        }

        private static ShopRowData ShopRow(Call call, BuyShopItemType type)
        {
            ShopRowData row = Read<List<ShopRowData>>(call, "Shop.json").Find(r => r._id == type.ToString());
            if (row == null) throw new Refusal("没有这种购买");
            return row;
        }

        // priceSt: (first,last,price) ranges of the day's n-th purchase, as ShopConfig.GetCostByTimes reads them.
        private static int CostByTimes(string priceSt, int done)
        {
            foreach (string range in priceSt.Split(new[] { "[(", "),(", ")]", "[（", "）]", "），（" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] s = range.Split(new[] { ",", "，" }, StringSplitOptions.RemoveEmptyEntries);
                if (done + 1 >= int.Parse(s[0]) && done + 1 <= int.Parse(s[1])) return int.Parse(s[2]);
            }
            throw new Refusal("今日购买次数已用完");
        }

        // ---- rewards ----

        // Adds a reward string ("金币(100);元宝(5);碎片(关羽碎片,1);卡牌(name,level,quality)") to the role, listed in reward (a new one when none is given).
        internal static RewardData Grant(Call call, RoleData role, string rewards, RewardData reward = null)
        {
            RoleInfoData info = role.RoleInfo;
            if (reward == null) reward = new RewardData { roleInfo = info };
            foreach (string one in rewards.Split(new[] { ";", "；" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] val = one.Split(new[] { "(", ")", "（", "）", ",", "，" }, StringSplitOptions.RemoveEmptyEntries);
                int amount = int.Parse(val[val.Length - 1]);
                switch (val[0])
                {
                    case "金币": info.Coin += amount; break;
                    case "元宝": info.Diamond += amount; break;
                    case "体力": info.Fatigue += amount; break;
                    case "经验": FightHandlers.LevelUp(call, role, amount); break;
                    case "历练币": info.Lilian += amount; break;
                    case "胜点": info.WinCount += amount; break;
                    case "友情点": info.Point += amount; break;
                    case "碎片":
                        FragmentData fragment = role.Fragments.Find(f => f.Name == val[1]);
                        if (fragment == null) role.Fragments.Add(fragment = new FragmentData { Name = val[1] });
                        fragment.Count += amount;
                        (reward.RewardFragments ?? (reward.RewardFragments = new List<FragmentData>())).Add(new FragmentData { Name = val[1], Count = amount });
                        break;
                    case "灵石":
                        ZhuLingStoneData stone = role.ZhuLingStone.Find(z => z.Name == val[1]);
                        if (stone == null) role.ZhuLingStone.Add(stone = new ZhuLingStoneData { _id = Read<List<ZhuLingStoneData>>(call, "ZhuLingStone.json").Find(z => z.Name == val[1])._id, Name = val[1] });
                        stone.Count += amount;
                        (reward.ZhuLingStoneList ?? (reward.ZhuLingStoneList = new List<ZhuLingStoneData>())).Add(new ZhuLingStoneData { _id = stone._id, Name = val[1], Count = amount });
                        break;
                    case "卡牌":
                        HeroCard card = CardsHandlers.AddCard(role, val[1], int.Parse(val[3]));
                        card.Level = int.Parse(val[2]);
                        (reward.RewardCards ?? (reward.RewardCards = new List<HeroCard>())).Add(card);
                        break;
                    case "装备":
                        for (int n = 0; n < amount; n++)
                            (reward.EquipmentBagList ?? (reward.EquipmentBagList = new List<EquipBag>())).Add(CardsHandlers.AddEquipment(role, val[1]));
                        break;
                    default: throw new Refusal("无法发放: " + one);
                }
            }
            return reward;
        }

        // ---- VIP and recharge ----

        private static object GetBuyGiftList(Call call)
        {
            RoleData role = Today(call);
            string giftId = call.Arg<string>(0);
            GiftRow gift = Read<List<GiftRow>>(call, "VIPGift.json").Find(g => g._id == giftId);
            int level;
            if (gift == null || !int.TryParse(giftId, out level)) throw new Refusal("没有这个礼包");
            if (level > role.RoleInfo.VIP) throw new Refusal("无法领取，当前VIP等级不够");
            if (role.Shop.BoughtVipGifts.Contains(level)) throw new Refusal("已领取");
            Pay(role.RoleInfo, 1, gift.DiscountPrice);
            RewardData reward = Grant(call, role, gift.Content);
            role.Shop.BoughtVipGifts.Add(level);
            Refresh(role);
            return reward;
        }

        // Recharge is billing: only a payment the payment service confirmed (PaidOrders) is granted.
        private static object Charge(Call call)
        {
            RoleData role = Today(call);
            string chargeId = call.Arg<string>(0);
            if (Read<List<ChargeRow>>(call, "Charge.json").Find(c => c._id == chargeId) == null) throw new Refusal("没有这个充值项");
            if (!role.Shop.PaidOrders.Contains(chargeId)) throw new Refusal(Unpaid);
            return new RewardData { roleInfo = GrantPaid(call, role, chargeId) };
        }

        // Grants the confirmed payments (of one pack, or all): ingots, the first-charge gift, VIP experience.
        private static RoleInfoData GrantPaid(Call call, RoleData role, string onlyId)
        {
            List<ChargeRow> packs = Read<List<ChargeRow>>(call, "Charge.json");
            RoleInfoData info = role.RoleInfo;
            ChargeRecord record = role.Shop.Charges;
            for (int i = role.Shop.PaidOrders.Count - 1; i >= 0; i--)
            {
                string id = role.Shop.PaidOrders[i];
                ChargeRow pack = packs.Find(c => c._id == id);
                if (pack == null || (onlyId != null && id != onlyId)) continue;
                role.Shop.PaidOrders.RemoveAt(i);
                ChargeCount count;
                if (!record.ChargeRecordDic.TryGetValue(id, out count)) record.ChargeRecordDic[id] = count = new ChargeCount();
                info.Diamond += pack.diamond;
                // IsFirstGift 1: a gift on the pack's first purchase; -1: on every purchase.
                if ((pack.IsFirstGift == 1 && count.BuyCounts == 0) || pack.IsFirstGift == -1) info.Diamond += pack.GiftCount;
                if (pack.Name == "月卡") count.RewardCounts = 30;
                count.BuyCounts++;
                record.IsCharge = true;
                info.TotalCharge += pack.money;
                info.TotalVIPExp += pack.diamond;
                if (onlyId != null) break;
            }
            foreach (VipRow vip in Read<List<VipRow>>(call, "VIP.json"))
            {
                int level = int.Parse(vip._id);
                if (info.TotalVIPExp >= vip.TotalVIPExp && level > info.VIP) info.VIP = level;
            }
            Refresh(role);
            return info;
        }

        // ---- tables ----

        private static T Read<T>(Call call, string name)
        {
            string text = call.Tables.ReadRes("Data/" + name);
            if (text == null) throw new Refusal("缺少配置: " + name);
            return JsonSerializer.Deserialize<T>(text, Options);
        }

        private static List<CardRow> Cards(Call call)
        {
            List<CardRow> cards = Read<List<CardRow>>(call, "Cards.json");
            foreach (CardRow card in cards)
            {
                // A hero is drawn at its lowest quality of 3 and up (1 and 2 are fodder, as the bag and
                // evolving treat them); a card with no such quality at its lowest.
                card.MinQuality = int.MaxValue;
                foreach (CardRow.Lv lv in card.LvData) if (lv.Quality >= 3) card.MinQuality = Math.Min(card.MinQuality, lv.Quality);
                if (card.MinQuality == int.MaxValue) foreach (CardRow.Lv lv in card.LvData) card.MinQuality = Math.Min(card.MinQuality, lv.Quality);
            }
            return cards;
        }

        private class CardRow
        {
            public class Base { public string Name; public int ShowValue; }
            public class Lv { public int Quality; }
            public string CardId;
            public Base BaseData;
            public List<Lv> LvData = new List<Lv>();
            public int MinQuality;
        }

        private class PriceRow { public string _id; public int Price; public int Unit; public int NewCardType; }
        private class ShopRowData { public string _id; public string GitSt; public string priceSt; }
        private class GiftRow { public string _id; public string Content; public int DiscountPrice; }
        private class ChargeRow { public string _id; public string Name; public int money; public int diamond; public int IsFirstGift; public int GiftCount; }
        private class VipRow { public string _id; public int TotalVIPExp; }
    }

    /// <summary>What the server keeps of a role's draws, shop stock, VIP gifts and charges.</summary>
    public class ShopState
    {
        public string Day;
        public CardRecord Draws = new CardRecord();
        public Dictionary<ShopItemType, List<ShopItem>> Stock = new Dictionary<ShopItemType, List<ShopItem>>();
        public Dictionary<ShopItemType, long> StockTime = new Dictionary<ShopItemType, long>();
        public List<int> BoughtVipGifts = new List<int>();
        public ChargeRecord Charges = new ChargeRecord();
        // charge pack ids whose payment the payment service confirmed, not granted yet
        public List<string> PaidOrders = new List<string>();
    }

    /// <summary>RoleGetCardRecordConfig (travels as its own root, without ConfigBaseItem's _id)</summary>
    [ProtoContract]
    public class CardRecord
    {
        [ProtoMember(1)] public long LastGetDiamondCardTick;
        [ProtoMember(2)] public long LastGetProbDiamodCardTick;
        [ProtoMember(3)] public long LastGetCoinCardTick;
        [ProtoMember(11)] public int GetDiamondCardFreeHour = ShopHandlers.DiamondFreeHours;
        [ProtoMember(12)] public int GetProbDiamondCardFreeHour = ShopHandlers.ProbDiamondFreeHours;
        [ProtoMember(13)] public int GetCoinCardFreeMin = ShopHandlers.CoinFreeMinutes;
        [ProtoMember(15)] public int MaxFreeDailyCoinCount = ShopHandlers.CoinFreeDaily;
        [ProtoMember(16)] public int CurFreeDailyCoinCount;
    }

    /// <summary>ShowCardConfig (its own root)</summary>
    [ProtoContract]
    public class ShowCard
    {
        [ProtoMember(2)] public string Point5Hero;
        [ProtoMember(3)] public string Point4Hero;
        [ProtoMember(4)] public string Point3Hero;
    }

    /// <summary>RoleChargeRecordConfig (its own root)</summary>
    [ProtoContract]
    public class ChargeRecord
    {
        [ProtoMember(1)] public Dictionary<string, ChargeCount> ChargeRecordDic = new Dictionary<string, ChargeCount>();
        [ProtoMember(2)] public bool IsCharge;
        [ProtoMember(3)] public bool IsGainFirstChargeReward;
    }

    /// <summary>ChargeRecordConfig</summary>
    [ProtoContract]
    public class ChargeCount
    {
        [ProtoMember(1)] public int BuyCounts;
        [ProtoMember(2)] public int RewardCounts;
    }

    /// <summary>ShopItemListConfig, laid out as ConfigBaseItem's subtype 116.</summary>
    [ProtoContract]
    public class ShopItemList
    {
        [ProtoMember(1)] public string _id;
        [ProtoMember(116)] public ShopItemListBody Body;
    }

    [ProtoContract]
    public class ShopItemListBody
    {
        [ProtoMember(2)] public Dictionary<ShopItemType, Dictionary<ShopItemType, List<ShopItem>>> ShopItemList;
        [ProtoMember(3)] public Dictionary<ShopItemType, long> LastGetNewItemTime;
        [ProtoMember(4)] public RewardData Reward;
    }

    /// <summary>ShopItemConfig, laid out as ConfigBaseItem's subtype 115.</summary>
    [ProtoContract]
    public class ShopItem
    {
        [ProtoMember(1)] public string _id;
        [ProtoMember(115)] public ShopItemBody Body;
    }

    [ProtoContract]
    public class ShopItemBody
    {
        public string _id;
        [ProtoMember(2)] public string ItemName;
        [ProtoMember(3)] public int MinLevel;
        [ProtoMember(4)] public ShopItemType ShopType;
        [ProtoMember(5)] public int Position;
        [ProtoMember(6)] public string ItemDesc;
        [ProtoMember(7)] public int Price;
        [ProtoMember(8)] public string ShowTips;
        [ProtoMember(9)] public bool IsBuy;
        [ProtoMember(10)] public int Quality;
        [ProtoMember(11)] public int TNumber;
    }
}
