// Stand-in for the game's server: the hero cards and their gear (the bag, selling, the head card,
// strengthening, skills, locks, fragments, evolving, spirit infusion, the atlas, equipment and
// talents), by the rules of the ResControl tables.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using ProtoBuf;

namespace GameServer
{
    public static class CardsHandlers
    {
        // The universal fragment that stands in for any card's own (DebrisCardDetailView).
        public const string Universal = "万能碎片";
        public const int MaxZhuLing = 5;

        public static void Register(Dictionary<string, Handler> handlers)
        {
            handlers["api/card/SellCards"] = SellCards;
            handlers["api/role/SetHeadCard"] = SetHeadCard;
            handlers["api/card/UpgradeCard"] = UpgradeCard;
            handlers["api/card/HeroSkillUpgrade"] = HeroSkillUpgrade;
            handlers["api/card/LockHero"] = call => Lock(call, true);
            handlers["api/card/UnLockHero"] = call => Lock(call, false);
            handlers["api/card/FragmentCombining"] = FragmentCombining;
            handlers["api/card/EvolveCard"] = EvolveCard;
            handlers["api/card/Zhuling"] = Zhuling;
            handlers["api/card/GetCardCollection"] = GetCardCollection;
            handlers["api/equip/HandleEquipmentChange"] = HandleEquipmentChange;
            handlers["api/equip/HandleEquipmentDown"] = HandleEquipmentDown;
            handlers["api/equip/HandleEquipmentSynthesis"] = HandleEquipmentSynthesis;
            handlers["api/equip/HandleEquipmentFragmentSynthesis"] = HandleEquipmentFragmentSynthesis;
            handlers["api/role/TalentUpgrade"] = TalentUpgrade;
        }

        private static object SellCards(Call call)
        {
            RoleData role = call.Role;
            List<string> ids = call.Arg<List<string>>(0) ?? new List<string>();
            if (ids.Count == 0) throw new Refusal("请选择要出售的卡牌");
            List<HeroCard> cards = new List<HeroCard>();
            int price = 0;
            foreach (string id in ids.Distinct())
            {
                HeroCard card = Card(role, id);
                if (card.Locked) throw new Refusal(card.Name + "已锁定，不能出售");
                if (card._id == role.RoleInfo.HeadCardId) throw new Refusal("头像卡不能出售");
                price += Quality(call, card).GetProperty("Worth").GetInt32() * card.Level * (card.Quality + 1);
                cards.Add(card);
            }
            foreach (HeroCard card in cards) RemoveCard(role, card);
            role.RoleInfo.Coin += price;
            return role.RoleInfo;
        }

        private static object SetHeadCard(Call call)
        {
            RoleData role = call.Role;
            role.RoleInfo.HeadCardId = Card(role, call.Arg<string>(0))._id;
            return role.RoleInfo;
        }

        // Materials give their base and sacrifice experience; mode 0 costs 2 coins a point, mode 1
        // 4, mode 2 nothing and gives half again (NewCardUpgradeView.SetCostMoney).
        private static object UpgradeCard(Call call)
        {
            RoleData role = call.Role;
            UseCardsData use = call.Arg<UseCardsData>(0);
            if (use == null || string.IsNullOrEmpty(use.MajorCard)) throw new Refusal("请选择强化的主卡");
            if (use.MaterialCards == null || use.MaterialCards.Count == 0) throw new Refusal("请选择强化的素材卡");
            HeroCard main = Card(role, use.MajorCard);
            JsonElement lv = Quality(call, main);
            int maxLv = lv.GetProperty("MaxLv").GetInt32();
            if (main.Level >= maxLv) throw new Refusal("已达等级上限");
            if (main.Level > role.RoleInfo.Level) throw new Refusal("卡牌等级不能大于主角等级");
            List<HeroCard> materials = Materials(role, main, use.MaterialCards);
            int exp = 0;
            foreach (HeroCard m in materials)
                exp += Quality(call, m).GetProperty("BaseExp").GetInt32() + LevelRow(call, m.Level, "SacrificeExp", m.Quality);
            int cost;
            switch (use.Type)
            {
                case 0: cost = 2 * exp; break;
                case 1: cost = 4 * exp; break;
                case 2: cost = 0; exp = (int)Math.Floor(exp * 1.5); break;
                default: throw new Refusal("强化类型不对");
            }
            if (role.RoleInfo.Coin < cost) throw new Refusal("金币不足");
            int level = main.Level;
            double total = main.Exp + exp;
            while (level < maxLv && total >= LevelRow(call, level, "LevelUpExp", main.Quality))
            {
                total -= LevelRow(call, level, "LevelUpExp", main.Quality);
                level++;
            }
            if (level > role.RoleInfo.Level) throw new Refusal("素材卡经验过高");
            role.RoleInfo.Coin -= cost;
            foreach (HeroCard m in materials) RemoveCard(role, m);
            main.Level = level;
            main.Exp = level >= maxLv ? 0 : total;
            return new RewardData { roleInfo = role.RoleInfo, RewardCards = new List<HeroCard> { main } };
        }

        // The skill's shown level is SkillKillLevel + 1 and stays below the card's level; the
        // next level costs the SkillLevel row of SkillKillLevel + 2.
        private static object HeroSkillUpgrade(Call call)
        {
            RoleData role = call.Role;
            HeroCard card = Card(role, call.Arg<string>(0));
            int levels = call.Arg<int>(1);
            if (levels <= 0) throw new Refusal("技能等级不对");
            int cost = 0;
            for (int i = 0; i < levels; i++)
            {
                if (card.SkillKillLevel + i + 1 >= card.Level) throw new Refusal("技能等级不能超过武将等级");
                cost += SkillCoin(call, card.SkillKillLevel + i + 2);
            }
            if (role.RoleInfo.Coin < cost) throw new Refusal("金币不足");
            role.RoleInfo.Coin -= cost;
            card.SkillKillLevel += levels;
            return new RewardData { roleInfo = role.RoleInfo, RewardCards = new List<HeroCard> { card } };
        }

        // The game names the card by its place in the bag.
        private static object Lock(Call call, bool locked)
        {
            RoleData role = call.Role;
            int index = call.Arg<int>(0);
            List<HeroCard> bag = role.Bag.OfType<HeroCard>().ToList();
            if (index < 0 || index >= bag.Count) throw new Refusal("没有这张卡牌");
            bag[index].Locked = locked;
            return bag[index]._id;
        }

        // Own fragments first, the universal ones for the shortfall.
        private static object FragmentCombining(Call call)
        {
            RoleData role = call.Role;
            string name = call.Arg<string>(0);
            JsonElement config = Rows(call, "Fragment.json").FirstOrDefault(r => r.GetProperty("Name").GetString() == name);
            if (config.ValueKind == JsonValueKind.Undefined) throw new Refusal("没有这种碎片");
            int need = config.GetProperty("CombineCount").GetInt32();
            FragmentData own = role.Fragments.Find(f => f.Name == name);
            FragmentData universal = role.Fragments.Find(f => f.Name == Universal);
            int ownCount = own == null ? 0 : own.Count;
            int universalCount = universal == null ? 0 : universal.Count;
            if (ownCount + universalCount < need) throw new Refusal("碎片不足");
            int fromOwn = Math.Min(ownCount, need);
            TakeFragments(role, own, fromOwn);
            TakeFragments(role, universal, need - fromOwn);
            HeroCard card = AddCard(role, config.GetProperty("CardsName").GetString(), config.GetProperty("Quality").GetInt32());
            return new RewardData { RewardCards = new List<HeroCard> { card } };
        }

        // A copy of the same card at the same quality (quality 3 and up, unlocked, not the head
        // card, not above the main card's level) raises the main card one quality.
        private static object EvolveCard(Call call)
        {
            RoleData role = call.Role;
            UseCardsData use = call.Arg<UseCardsData>(0);
            if (use == null || string.IsNullOrEmpty(use.MajorCard)) throw new Refusal("请选择进化的主卡");
            if (use.MaterialCards == null || use.MaterialCards.Count != 1) throw new Refusal("缺少进化的素材卡");
            HeroCard main = Card(role, use.MajorCard);
            HeroCard material = Materials(role, main, use.MaterialCards)[0];
            if (material.Name != main.Name || material.Quality != main.Quality) throw new Refusal("素材卡不是同品质的同名卡");
            if (material.Level > main.Level) throw new Refusal("进化素材卡等级大于主卡等级");
            JsonElement[] qualities = Card(call, main.Name).GetProperty("LvData").EnumerateArray().ToArray();
            if (main.Quality < 3 || Quality(call, main).GetProperty("Leadership").GetInt32() > 900) throw new Refusal("该卡牌不能进化");
            if (!qualities.Any(q => q.GetProperty("Quality").GetInt32() == main.Quality + 1)) throw new Refusal("已达最高品质");
            List<JsonElement> costs = Rows(call, "EvolveCardCost.json");
            int cost = costs[Math.Clamp(main.Quality - 1, 0, costs.Count - 1)].GetProperty("Coin").GetInt32();
            if (role.RoleInfo.Coin < cost) throw new Refusal("金币不足");
            role.RoleInfo.Coin -= cost;
            RemoveCard(role, material);
            main.Quality++;
            return new RewardData { roleInfo = role.RoleInfo, RewardCards = new List<HeroCard> { main } };
        }

        // The next level's ZhuLingStoneUpgrade row names the stone (Type) and how many it takes.
        private static object Zhuling(Call call)
        {
            RoleData role = call.Role;
            HeroCard card = Card(role, call.Arg<string>(0));
            if (card.ZhuLingLevel >= MaxZhuLing) throw new Refusal("已到最高阶，无法注灵");
            JsonElement row = Rows(call, "ZhuLingStoneUpgrade.json").FirstOrDefault(r => r.GetProperty("_id").GetString() == (card.ZhuLingLevel + 1).ToString());
            if (row.ValueKind == JsonValueKind.Undefined) throw new Refusal("已到最高阶，无法注灵");
            string stoneId = row.GetProperty("Type").GetInt32().ToString();
            int need = row.GetProperty("Count").GetInt32();
            ZhuLingStoneData stone = role.ZhuLingStone.Find(s => s._id == stoneId);
            if (stone == null || stone.Count < need) throw new Refusal("灵石不足，无法注灵");
            stone.Count -= need;
            card.ZhuLingLevel++;
            return new RewardData { ZhuLingStoneListAfter = role.ZhuLingStone, RewardCards = new List<HeroCard> { card } };
        }

        private static object GetCardCollection(Call call)
        {
            RoleData role = call.Role;
            CardCollection collection = new CardCollection();
            int order = 0;
            foreach (JsonElement card in Rows(call, "Cards.json"))
            {
                string name = card.GetProperty("BaseData").GetProperty("Name").GetString();
                if (collection.Cards.Exists(c => c.Name == name)) continue;
                if (card.GetProperty("LvData")[0].GetProperty("Leadership").GetInt32() == 997) continue; // the universal fragment's card (PartCardView), no hero
                bool seen = role.Collected.Contains(name) || role.Bag.OfType<HeroCard>().Any(c => c.Name == name);
                collection.Cards.Add(new CardItem
                {
                    _id = card.GetProperty("_id").GetString(),
                    Name = name,
                    Quality = card.GetProperty("LvData").EnumerateArray().Min(q => q.GetProperty("Quality").GetInt32()),
                    CardSeen = seen ? 1 : 0,
                    Order = ++order,
                    IsShow = 1
                });
            }
            return collection;
        }

        // The piece goes into its type's slot; what was there goes back to the bag, and a piece
        // worn by another hero leaves that hero first.
        private static object HandleEquipmentChange(Call call)
        {
            RoleData role = call.Role;
            EquipChange change = call.Arg<EquipChange>(0);
            if (change == null) throw new Refusal("没有这件装备");
            HeroCard hero = Card(role, change.HeroId);
            EquipBag equip = role.AllEquipment.Find(e => e.Id == change.EquipmentId);
            if (equip == null) throw new Refusal("没有这件装备");
            int type = Equipment(call, equip.Name).GetProperty("EquipmentType").GetInt32();
            foreach (HeroCard other in role.Bag.OfType<HeroCard>())
                foreach (int slot in other.UseEquipment.Where(u => u.Value.id == equip.Id).Select(u => u.Key).ToList())
                    other.UseEquipment.Remove(slot);
            EquipChangeBack back = new EquipChangeBack { HeadId = hero._id, NewEquipment = equip };
            EquipUse old;
            if (hero.UseEquipment.TryGetValue(type, out old))
            {
                back.OldEquipment = role.AllEquipment.Find(e => e.Id == old.id);
                if (back.OldEquipment != null) back.OldEquipment.IsUse = false;
            }
            hero.UseEquipment[type] = new EquipUse { id = equip.Id, Name = equip.Name };
            equip.IsUse = true;
            back.UseEquipment = hero.UseEquipment;
            return back;
        }

        private static object HandleEquipmentDown(Call call)
        {
            RoleData role = call.Role;
            List<EquipChange> changes = call.Arg<List<EquipChange>>(0);
            if (changes == null || changes.Count == 0) throw new Refusal("没有可卸下的装备");
            List<EquipChangeBack> backs = new List<EquipChangeBack>();
            foreach (EquipChange change in changes)
            {
                HeroCard hero = Card(role, change.HeroId);
                int slot = hero.UseEquipment.Where(u => u.Value.id == change.EquipmentId).Select(u => u.Key).DefaultIfEmpty(-1).First();
                if (slot < 0) throw new Refusal("没有可卸下的装备");
                hero.UseEquipment.Remove(slot);
                EquipBag equip = role.AllEquipment.Find(e => e.Id == change.EquipmentId);
                if (equip != null) equip.IsUse = false;
                backs.Add(new EquipChangeBack { HeadId = hero._id, OldEquipment = equip, UseEquipment = hero.UseEquipment });
            }
            return backs;
        }

        // The materials named by the recipe (SyntheticMaterialList: equipment ids and counts),
        // none worn, and the recipe's coins.
        private static object HandleEquipmentSynthesis(Call call)
        {
            RoleData role = call.Role;
            EquipSynthesis synthesis = call.Arg<EquipSynthesis>(0);
            if (synthesis == null) throw new Refusal("没有这件装备");
            JsonElement target = Equipment(call, synthesis.Name);
            List<string> ids = synthesis.EquipmentId ?? new List<string>();
            List<EquipBag> used = new List<EquipBag>();
            foreach (JsonElement m in target.GetProperty("SyntheticMaterialList").EnumerateArray())
            {
                string name = Rows(call, "Equipment.json").First(r => r.GetProperty("_id").GetString() == m.GetProperty("Material").GetString()).GetProperty("Name").GetString();
                List<EquipBag> given = role.AllEquipment.FindAll(e => ids.Contains(e.Id) && e.Name == name && !used.Contains(e));
                int count = m.GetProperty("Count").GetInt32();
                if (given.Count < count) throw new Refusal("缺少合成材料");
                used.AddRange(given.Take(count));
            }
            if (used.Count == 0 || used.Count != ids.Distinct().Count()) throw new Refusal("缺少合成材料");
            if (used.Exists(e => e.IsUse || role.Bag.OfType<HeroCard>().Any(h => h.UseEquipment.Values.Any(u => u.id == e.Id))))
                throw new Refusal("部分合成材料已装备在武将身上了");
            int cost = target.GetProperty("Coin").GetInt32();
            if (role.RoleInfo.Coin < cost) throw new Refusal("金币不足");
            role.RoleInfo.Coin -= cost;
            foreach (EquipBag e in used) role.AllEquipment.Remove(e);
            return AddEquipment(role, synthesis.Name);
        }

        // As many pieces as whole sets of fragments are held.
        private static object HandleEquipmentFragmentSynthesis(Call call)
        {
            RoleData role = call.Role;
            string name = call.Arg<string>(0);
            JsonElement config = Equipment(call, name);
            int need = config.GetProperty("CombineCount").GetInt32();
            EquipFragment fragment = role.AllEquipmentFragment.Find(f => f.Name == name);
            if (need <= 0 || fragment == null || fragment.Count < need) throw new Refusal("碎片不足");
            List<EquipBag> made = new List<EquipBag>();
            while (fragment.Count >= need)
            {
                fragment.Count -= need;
                made.Add(AddEquipment(role, name));
            }
            if (fragment.Count == 0) role.AllEquipmentFragment.Remove(fragment);
            return made;
        }

        // Talent levels are bought one after another with the Talent row's coins and points.
        private static object TalentUpgrade(Call call)
        {
            RoleData role = call.Role;
            int level = call.Arg<int>(0);
            if (level != role.RoleInfo.TalentLevel + 1) throw new Refusal("天赋等级不对");
            JsonElement row = Rows(call, "Talent.json").FirstOrDefault(r => r.GetProperty("_id").GetString() == level.ToString());
            if (row.ValueKind == JsonValueKind.Undefined) throw new Refusal("天赋已满级");
            int coin = row.GetProperty("Coin").GetInt32();
            int sp = row.GetProperty("SP").GetInt32();
            if (role.RoleInfo.SP < sp || role.RoleInfo.Coin < coin) throw new Refusal("升级所需资源不足");
            role.RoleInfo.SP -= sp;
            role.RoleInfo.Coin -= coin;
            role.RoleInfo.TalentLevel = level;
            return new RewardData { roleInfo = role.RoleInfo };
        }

        public static HeroCard AddCard(RoleData role, string name, int quality)
        {
            HeroCard card = new HeroCard { _id = NewId(), Name = name, Level = 1, Quality = quality };
            role.Bag.Add(card);
            if (!role.Collected.Contains(name)) role.Collected.Add(name);
            return card;
        }

        public static EquipBag AddEquipment(RoleData role, string name)
        {
            EquipBag bag = new EquipBag { Id = NewId(), Name = name };
            role.AllEquipment.Add(bag);
            return bag;
        }

        // Ids grow with time (the bag's newest-first sort compares them).
        private static string NewId()
        {
            return DateTime.UtcNow.Ticks.ToString("x16") + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        private static HeroCard Card(RoleData role, string id)
        {
            HeroCard card = role.Bag.OfType<HeroCard>().FirstOrDefault(c => c._id == id);
            if (card == null) throw new Refusal("没有这张卡牌");
            return card;
        }

        private static List<HeroCard> Materials(RoleData role, HeroCard main, List<string> ids)
        {
            List<HeroCard> materials = new List<HeroCard>();
            foreach (string id in ids.Distinct())
            {
                HeroCard m = Card(role, id);
                if (m == main) throw new Refusal("主卡不能作为素材");
                if (m.Locked) throw new Refusal("素材卡已锁定，请前往解锁");
                if (m._id == role.RoleInfo.HeadCardId) throw new Refusal("头像卡不可作为素材");
                materials.Add(m);
            }
            return materials;
        }

        // A card leaves the bag with its equipment taken off.
        private static void RemoveCard(RoleData role, HeroCard card)
        {
            foreach (EquipUse use in card.UseEquipment.Values)
            {
                EquipBag bag = role.AllEquipment.Find(e => e.Id == use.id);
                if (bag != null) bag.IsUse = false;
            }
            role.Bag.Remove(card);
        }

        private static void TakeFragments(RoleData role, FragmentData fragment, int count)
        {
            if (fragment == null || count <= 0) return;
            fragment.Count -= count;
            if (fragment.Count <= 0) role.Fragments.Remove(fragment);
        }

        private static readonly Dictionary<string, List<JsonElement>> tables = new Dictionary<string, List<JsonElement>>();

        private static List<JsonElement> Rows(Call call, string file)
        {
            List<JsonElement> rows;
            string key = call.Tables.ResControl + "|" + file;
            if (!tables.TryGetValue(key, out rows))
            {
                string text = call.Tables.ReadRes(System.IO.Path.Combine("Data", file));
                if (text == null) throw new Refusal("缺少配置表 " + file);
                rows = JsonDocument.Parse(text).RootElement.EnumerateArray().ToList();
                tables[key] = rows;
            }
            return rows;
        }

        private static JsonElement Card(Call call, string name)
        {
            JsonElement card = Rows(call, "Cards.json").FirstOrDefault(r => r.GetProperty("BaseData").GetProperty("Name").GetString() == name);
            if (card.ValueKind == JsonValueKind.Undefined) throw new Refusal("没有这种卡牌: " + name);
            return card;
        }

        // The card's row for its quality (CardsConfig.GetLvDataByQuality).
        private static JsonElement Quality(Call call, HeroCard card)
        {
            JsonElement lv = Card(call, card.Name).GetProperty("LvData").EnumerateArray().FirstOrDefault(q => q.GetProperty("Quality").GetInt32() == card.Quality);
            if (lv.ValueKind == JsonValueKind.Undefined) throw new Refusal("卡牌品质不对: " + card.Name);
            return lv;
        }

        // LevelData by level and quality, each clamped into the table (UIDataManager.GetLevelUpExp).
        private static int LevelRow(Call call, int level, string column, int quality)
        {
            List<JsonElement> rows = Rows(call, "LevelData.json");
            JsonElement[] values = rows[Math.Clamp(level - 1, 0, rows.Count - 1)].GetProperty(column).EnumerateArray().ToArray();
            return values[Math.Clamp(quality - 1, 0, values.Length - 1)].GetInt32();
        }

        // DataReader.GetSkillLevelUpCoin: past the table, its last row.
        private static int SkillCoin(Call call, int level)
        {
            List<JsonElement> rows = Rows(call, "SkillLevel.json");
            JsonElement row = rows.FirstOrDefault(r => r.GetProperty("Level").GetInt32() == level);
            return (row.ValueKind == JsonValueKind.Undefined ? rows[rows.Count - 1] : row).GetProperty("Coin").GetInt32();
        }

        private static JsonElement Equipment(Call call, string name)
        {
            JsonElement row = Rows(call, "Equipment.json").FirstOrDefault(r => r.GetProperty("Name").GetString() == name);
            if (row.ValueKind == JsonValueKind.Undefined) throw new Refusal("没有这件装备");
            return row;
        }
    }

    /// <summary>FragmentSimpleConfig</summary>
    [ProtoContract]
    public class FragmentData
    {
        [ProtoMember(1)] public string Name;
        [ProtoMember(2)] public int Count;
    }

    /// <summary>ZhuLingStoneConfig</summary>
    [ProtoContract]
    public class ZhuLingStoneData : ConfigItem
    {
        [ProtoMember(2)] public string Name;
        [ProtoMember(3)] public int Count;
        [ProtoMember(4)] public string ShowTips;
    }

    /// <summary>EquipmentBag</summary>
    [ProtoContract]
    public class EquipBag
    {
        [ProtoMember(1)] public string Id;
        [ProtoMember(2)] public string Name;
        [ProtoMember(3)] public bool IsUse;
    }

    /// <summary>EquipmentFragment</summary>
    [ProtoContract]
    public class EquipFragment
    {
        [ProtoMember(1)] public string Name;
        [ProtoMember(2)] public int Count;
    }

    /// <summary>EquipmentUse</summary>
    [ProtoContract]
    public class EquipUse
    {
        [ProtoMember(1)] public string id;
        [ProtoMember(2)] public string Name;
    }

    /// <summary>EquipmentChange</summary>
    [ProtoContract]
    public class EquipChange
    {
        [ProtoMember(1)] public string EquipmentId;
        [ProtoMember(2)] public string HeroId;
    }

    /// <summary>EquipmentChangeBack</summary>
    [ProtoContract]
    public class EquipChangeBack
    {
        [ProtoMember(1)] public string HeadId;
        [ProtoMember(2)] public EquipBag OldEquipment;
        [ProtoMember(3)] public EquipBag NewEquipment;
        [ProtoMember(4)] public Dictionary<int, EquipUse> UseEquipment;
    }

    /// <summary>EquipmentSynthesis</summary>
    [ProtoContract]
    public class EquipSynthesis
    {
        [ProtoMember(1)] public string Name;
        [ProtoMember(2)] public List<string> EquipmentId;
    }

    /// <summary>UseCards1</summary>
    [ProtoContract]
    public class UseCardsData
    {
        [ProtoMember(1)] public string MajorCard;
        [ProtoMember(2)] public List<string> MaterialCards;
        [ProtoMember(3)] public int Type;
    }

    /// <summary>CardCollectionConfig (ConfigBaseItem does not include it, so it travels as its own root)</summary>
    [ProtoContract]
    public class CardCollection
    {
        [ProtoMember(2)] public List<CardItem> Cards = new List<CardItem>();
    }

    /// <summary>CardItemConfig</summary>
    [ProtoContract]
    public class CardItem
    {
        public string _id;
        [ProtoMember(2)] public string Name;
        [ProtoMember(3)] public int Quality;
        [ProtoMember(4)] public int CardSeen;
        [ProtoMember(5)] public int Order;
        [ProtoMember(6)] public int IsShow;
    }
}
