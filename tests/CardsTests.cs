using System.Linq;
using System.Text.Json;
using Xunit;

namespace Tests
{
    // The hero cards and their gear, played from a role past the tutorial (tests/Data/cards-state.json:
    // level 20, 100000 coins, 5 talent points; 关羽 c1 (level 10, 3 stars) and a copy c2, head card
    // 赵云 c3, 黄巾兵 c4/c6, locked 张飞 c5, 黄巾弓手 c7; 3 万能 (universal), 1 张角, 12 赵云 and 4 黄忠
    // fragments; 3 first-grade (1级) and 7 second-grade spirit stones; 铁飞镖 e1, 青铜剑 e2 and 5 皮甲 fragments).
    public class CardsTests
    {
        static readonly string[] Login =
        {
            "click GameEnter", "type AccountLogin/Account/Input cards", "click AccountLogin/Btn/Login"
        };

        // The avatar menu makes 关羽 c1 the head card, which the bag then lists first.
        static readonly string[] HeadCardGuanYu =
        {
            "click PlayerInfo/Toggle", "click HeroMenu/Btn/Item0", "click BagSelect/ClipView/Panel/ItemRoot/Item(Clone)"
        };

        static string[] With(params string[][] parts)
        {
            return Login.Concat(parts.SelectMany(p => p)).ToArray();
        }

        static JsonElement Role(PlayerSession session)
        {
            return session.ServerState().GetProperty("Roles").GetProperty("u1");
        }

        static JsonElement Card(JsonElement role, string id)
        {
            return role.GetProperty("Bag").EnumerateArray().Single(c => c.GetProperty("_id").GetString() == id);
        }

        static bool Has(JsonElement role, string id)
        {
            return role.GetProperty("Bag").EnumerateArray().Any(c => c.GetProperty("_id").GetString() == id);
        }

        static int Coin(JsonElement role)
        {
            return role.GetProperty("RoleInfo").GetProperty("Coin").GetInt32();
        }

        [Fact]
        public void HeroBagAvatarMenuAtlasAndSelling()
        {
            PlayerSession session = PlayerSession.From("cards-state.json");
            session.Play(With(HeadCardGuanYu, new[]
            {
                "show PlayerInfo/Toggle/Detials/Item1",
                "click PlayerInfo/Toggle", "show HeroMenu/Label/Exp", "click HeroMenu/Btn/Item3",
                "show Atlas/Bag/count",
                "show Atlas/Bag/ClipView/Panel/ItemRoot",
                "click Atlas/Btn_Close",
                "click MainMenu/X_panel/MoveRoot/DiZuo/Menu/Item0",
                "show Charactar/Bag/Count",
                "click Charactar/Bag/Btn_Sell",
                "click Charactar/Bag/Btn_Filter", "click HeroSort/Btn/CollectTime",
                "show Charactar/Bag/ClipView/Panel/ItemRoot/Item(Clone)/Detials/Item1",
                "click Charactar/Bag/SellDetails/Btn_Select", "click Charactar/Bag/Btn_Sell",
                "show PopBox/SellCard",
                "click PopBox/SellCard/SellBtn",
                "show MainUI/Data/Coin"
            }));
            Assert.Contains("Name [label: 关羽]", session.After("show PlayerInfo/Toggle"));
            // The avatar menu's experience is out of the next level's (RoleLevel.json: level 20 takes 40000).
            Assert.Contains("0/40000", session.After("show HeroMenu/Label/Exp"));
            // The atlas, 蜀: 关羽, 赵云 and 张飞 held of five.
            Assert.Contains("Label [label: 3/5]", session.After("show Atlas/Bag/count"));
            Assert.Contains("Name [label: 诸葛亮]", session.After("show Atlas/Bag/ClipView"));
            Assert.Contains("Label [label: 7/50]", session.After("show Charactar/Bag/Count"));
            // In the sale list (no head or locked card), newest first: 黄巾弓手 c7 is the last card the role got.
            Assert.Contains("Name [label: 黄巾弓手]", session.After("show Charactar/Bag/ClipView"));
            // One-key selection takes the low cards (黄巾兵 Lv2 and Lv1, 黄巾弓手 Lv1), never the locked 张飞.
            Assert.Contains("Money [label: 80]", session.After("show PopBox/SellCard"));
            Assert.Contains("Label [label: 100080]", session.After("show MainUI/Data/Coin"));
            JsonElement role = Role(session);
            Assert.Equal("c1", role.GetProperty("RoleInfo").GetProperty("HeadCardId").GetString());
            Assert.Equal(100080, Coin(role));
            Assert.False(Has(role, "c4") || Has(role, "c6") || Has(role, "c7"));
            Assert.True(Card(role, "c5").GetProperty("Locked").GetBoolean());
        }

        [Fact]
        public void StrengthenSkillAndLock()
        {
            PlayerSession session = PlayerSession.From("cards-state.json");
            session.Play(With(HeadCardGuanYu, new[]
            {
                "click MainMenu/X_panel/MoveRoot/DiZuo/Menu/Item0",
                "click Charactar/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click CardAttribute/Btn/Btn_Collect",
                "show TipsMsg",
                "click CardAttribute/Btn/TabBtn_Upgrade",
                "click CardUpgrade/Btn/Btn_Choice",
                "show CardUpgrade/Detail/Coin",
                "click CardUpgrade/Btn/Btn_Confirm",
                "show CardUpgrade/Detail/Exp",
                "click CardUpgrade/Btn/Btn_Choice",
                "show TipsMsg",
                "click CardAttribute/Btn/Btn_Skill",
                "click HeroSkill/Btn/UpgradeSkill",
                "show HeroSkill",
                "show MainUI/Data/Coin"
            }));
            // Two level-1 one-star materials give 120 experience at 2 coins a point.
            Assert.Contains("Coin [label: 240]", session.After("show CardUpgrade/Detail/Coin"));
            Assert.Contains("0/540", session.After("show CardUpgrade/Detail/Exp"));
            Assert.Contains("锁定成功", session.After("show TipsMsg"));
            Assert.Contains("暂无低级素材卡", session.After("show TipsMsg", 2));
            // Skill 1 to 2 costs the SkillLevel row of level 2; the next costs level 3's.
            Assert.Contains("Level [label: 2/10]", session.After("show HeroSkill"));
            Assert.Contains("Coin [label: 1500]", session.After("show HeroSkill"));
            Assert.Contains("Label [label: 98760]", session.After("show MainUI/Data/Coin"));
            JsonElement role = Role(session);
            JsonElement guanYu = Card(role, "c1");
            Assert.Equal(120, guanYu.GetProperty("Exp").GetDouble());
            Assert.Equal(1, guanYu.GetProperty("SkillKillLevel").GetInt32());
            Assert.True(guanYu.GetProperty("Locked").GetBoolean());
            Assert.False(Has(role, "c6") || Has(role, "c7"));
            Assert.Equal(98760, Coin(role));
        }

        [Fact]
        public void StrengthenNeedsTheCoins()
        {
            PlayerSession session = PlayerSession.From("cards-state.json");
            string state = System.IO.Path.Combine(session.Data, "server", "state.json");
            System.IO.File.WriteAllText(state, System.IO.File.ReadAllText(state).Replace("\"Coin\": 100000", "\"Coin\": 200").Replace("\"MaxBag\": 50", "\"MaxBag\": 3"));
            session.Play(With(HeadCardGuanYu, new[]
            {
                "click MainMenu/X_panel/MoveRoot/DiZuo/Menu/Item0",
                "click Charactar/Bag/Btn_Sell",
                "show Charactar/Bag/ClipView/Panel/ItemRoot",
                "click Charactar/Bag/SellDetails/Btn_Cancel",
                "click Charactar/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click CardAttribute/Btn/TabBtn_Upgrade",
                "click CardUpgrade/Btn/Btn_Choice",
                "click CardUpgrade/Btn/Btn_Confirm",
                "show MsgBox/Text"
            }));
            // The bag holds 7 cards of 3 places: the sale list shows all 5 that can be sold, each once.
            Assert.Equal(new[] { "关羽", "赵云", "黄巾兵", "黄巾兵", "黄巾弓手" },
                System.Text.RegularExpressions.Regex.Matches(session.After("show Charactar/Bag/ClipView"), @"Name \[label: (.+?)\]").Select(m => m.Groups[1].Value));
            // The two materials cost 240 coins; the server refuses and keeps them.
            Assert.Contains("金币不足", session.After("show MsgBox/Text"));
            JsonElement role = Role(session);
            Assert.True(Has(role, "c6") && Has(role, "c7"));
            Assert.False(Card(role, "c1").TryGetProperty("Exp", out JsonElement exp) && exp.GetDouble() > 0);
            Assert.Equal(200, Coin(role));
        }

        [Fact]
        public void CombineFragments()
        {
            PlayerSession session = PlayerSession.From("cards-state.json");
            session.Play(With(new[]
            {
                "click MainMenu/X_panel/MoveRoot/DiZuo/Menu/Item5",
                "show Compound/Tab/Card/ClipView/Panel/ItemRoot",
                "click Compound/Tab/Card/ClipView/Panel/ItemRoot/Item(Clone)",
                "show TipsMsg",
                "click Compound/Tab/Card/ClipView/Panel/ItemRoot/Item(Clone)#2",
                "show CardDetail/Tab/PartCard/ClipView/Panel/Hero/Debris",
                "click CardDetail/Tab/PartCard/Compound",
                "show TipsMsg",
                "show CardDetail/Tab/PartCard/ClipView/Panel/Hero/Debris",
                "click CardDetail/Btn/Btn_Close",
                "click Compound/Tab/Card/ClipView/Panel/ItemRoot/Item(Clone)#2",
                "show CardDetail/Card/Name",
                "click CardDetail/Tab/PartCard/Compound",
                "show TipsMsg"
            }));
            // Every fragment held has its row: the universal one leads (no detail page), 张角's shows its count.
            Assert.Contains("Name [label: 万能]", session.After("show Compound/Tab/Card"));
            Assert.Contains("Count [label: 1/10]", session.After("show Compound/Tab/Card"));
            Assert.Contains("万能碎片无法查看详情", session.After("show TipsMsg"));
            Assert.Contains("12/10", session.After("show CardDetail/Tab/PartCard/ClipView/Panel/Hero/Debris"));
            Assert.Contains("合成成功", session.After("show TipsMsg", 2));

            Assert.Contains("2/10", session.After("show CardDetail/Tab/PartCard/ClipView/Panel/Hero/Debris", 2));
            // 黄忠 now leads the fragments, with 4 of the 10 a card takes.
            Assert.Contains("黄忠", session.After("show CardDetail/Card/Name"));
            // 4 own and 3 universal fragments are short of 10.
            Assert.Contains("碎片不足", session.After("show TipsMsg", 3));
            JsonElement role = Role(session);
            Assert.Equal(2, role.GetProperty("Bag").EnumerateArray().Count(c => c.GetProperty("Name").GetString() == "赵云"));
            Assert.Equal(0, role.GetProperty("Bag").EnumerateArray().Count(c => c.GetProperty("Name").GetString() == "黄忠"));
            JsonElement[] fragments = role.GetProperty("Fragments").EnumerateArray().ToArray();
            Assert.Equal(2, fragments.Single(f => f.GetProperty("Name").GetString() == "赵云碎片").GetProperty("Count").GetInt32());
            Assert.Equal(4, fragments.Single(f => f.GetProperty("Name").GetString() == "黄忠碎片").GetProperty("Count").GetInt32());
        }

        [Fact]
        public void EvolveAndSpiritInfusion()
        {
            PlayerSession session = PlayerSession.From("cards-state.json");
            // At level 14 the next card level has other stats, which the infusion preview must not count.
            string state = System.IO.Path.Combine(session.Data, "server", "state.json");
            System.IO.File.WriteAllText(state, System.IO.File.ReadAllText(state).Replace("\"Level\": 10,", "\"Level\": 14,"));
            session.Play(With(HeadCardGuanYu, new[]
            {
                "click MainMenu/X_panel/MoveRoot/DiZuo/Menu/Item0",
                "click Charactar/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click CardAttribute/Btn/Btn_Evole",
                "show Forge/Evolve/Detail1/Coin",
                "show Forge/Evolve/Detail/NextLevel/Skill",
                "click Forge/Evolve/Btn_Confirm",
                "show Forge/Evolve/Card/Effect/Star",
                "show MainUI/Data/Coin",
                "click Forge/Btn_Close",
                "click CardAttribute/Btn/Btn_Evole",
                "click Forge/Evolve/Btn_Confirm",
                "show TipsMsg",
                "click Forge/Btn_Close",
                "click CardAttribute/Btn/Btn_Noteling",
                "show NoteLing/Tab/Upgrade/Detail/Gold", "show NoteLing/Tab/Upgrade/Detail/Coin",
                "show NoteLing/Tab/Upgrade/Detail/ProgressBar",
                "show NoteLing/Tab/Upgrade/Detail/Property/ATK",
                "click NoteLing/Tab/Upgrade/Detail/Button_NoteLing",
                "show NoteLing/Tab/Upgrade/Detail/ProgressBar",
                "show NoteLing/Tab/Upgrade/Detail/Property/ATK",
                "click NoteLing/Tab/Upgrade/Detail/Button_NoteLing",
                "show TipsMsg"
            }));
            // Three stars evolve at the third EvolveCardCost row.
            Assert.Contains("Label [label: 15000]", session.After("show Forge/Evolve/Detail1/Coin"));
            // The next quality's own skill level: 关羽's trait skill is Lv.4 at four stars.
            Assert.Contains("特性技： Lv.4", session.After("show Forge/Evolve/Detail/NextLevel/Skill"));
            Assert.Contains("Label [label: 85000]", session.After("show MainUI/Data/Coin"));
            Assert.Contains("缺少进化的素材卡", session.After("show TipsMsg"));
            // The screen shows the stones held (named 1级, 2级 as it looks them up).
            Assert.Contains("Gold [label: 3]", session.After("show NoteLing/Tab/Upgrade/Detail/Gold"));
            Assert.Contains("Coin [label: 7]", session.After("show NoteLing/Tab/Upgrade/Detail/Coin"));
            // Spirit infusion level 1 takes 2 first-grade stones, level 2 takes 4.
            Assert.Contains("Label_page [label: 3/2]", session.After("show NoteLing/Tab/Upgrade/Detail/ProgressBar"));
            Assert.Contains("Label_page [label: 1/4]", session.After("show NoteLing/Tab/Upgrade/Detail/ProgressBar", 2));
            // The infused card is refreshed from the reply: its attack now is what level 1 promised.
            string before = session.After("show NoteLing/Tab/Upgrade/Detail/Property/ATK");
            string promised = System.Text.RegularExpressions.Regex.Match(before, @"→(\d+)").Groups[1].Value;
            Assert.DoesNotContain("[FF6347]" + promised + "[-]", before);
            Assert.Contains("攻击：[FF6347]" + promised + "[-]", session.After("show NoteLing/Tab/Upgrade/Detail/Property/ATK", 2));
            Assert.Contains("灵石不足，无法注灵", session.After("show TipsMsg", 2));
            JsonElement role = Role(session);
            Assert.Equal(4, Card(role, "c1").GetProperty("Quality").GetInt32());
            Assert.Equal(1, Card(role, "c1").GetProperty("ZhuLingLevel").GetInt32());
            Assert.Equal(1, role.GetProperty("ZhuLingStone").EnumerateArray().Single(z => z.GetProperty("_id").GetString() == "1").GetProperty("Count").GetInt32());
            Assert.False(Has(role, "c2"));
            Assert.Equal(85000, Coin(role));
        }

        [Fact]
        public void EquipmentBagCraftAndWear()
        {
            PlayerSession session = PlayerSession.From("cards-state.json");
            session.Play(With(HeadCardGuanYu, new[]
            {
                "click MainMenu/X_panel/MoveRoot/DiZuo/Menu/Item4",
                "show EquipBag/Tab/0/Panel/ItemRoot/Item(Clone)",
                "click EquipBag/Btn_Close",
                // Five 皮甲 fragments make one 皮甲 on the compound screen.
                "click MainMenu/X_panel/MoveRoot/DiZuo/Menu/Item5",
                "click Compound/TabBtn/Equip",
                "click Compound/Tab/Equip/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Compound/Tab/Equip/Compound/Button_Confirm",
                "show TipsMsg",
                "click Compound/Btn_Close",
                // 关羽 wears the 铁飞镖, then takes it off.
                "click MainMenu/X_panel/MoveRoot/DiZuo/Menu/Item0",
                "click Charactar/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click CardAttribute/Btn/TabBtn_Equipment",
                "click Equipment/EquipGrid/Item0",
                "click Equipment/EquipBag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Equipment/EquipBag/ClipView/Panel/Btn/Equip",
                "show Equipment/EquipBag/ClipView/Panel/CurrTag",
                "click Equipment/EquipBag/ClipView/Btn_Unwield",
                // The 青铜剑 slot leads to the 精钢剑 it evolves into: one 青铜剑 and 200 coins.
                "click Equipment/EquipGrid/Item1",
                "click Equipment/EquipBag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click Equipment/EquipBag/ClipView/Panel/Btn/Upgrade",
                "show Equip/Compound/Materials",
                "show Equip/Info/GainPath",
                "click Equip/Compound/Btn_Compound",
                "show TipsMsg",
                "click Equip/Compound/Btn_Compound",
                "show TipsMsg",
                "show MainUI/Data/Coin"
            }));
            Assert.Contains("已拥有：[aaff00]1[-]", session.After("show EquipBag/Tab/0"));
            Assert.Contains("成功合成[4EFEB3]1[-]件[FF8000]皮甲[-]", session.After("show TipsMsg"));
            Assert.Contains("CurrUpgrade", session.After("show Equipment/EquipBag/ClipView/Panel/CurrTag"));
            Assert.Contains("Count [label: 1/1]", session.After("show Equip/Compound/Materials"));
            // Its sources list stage 1-2, which the role hasn't reached yet.
            Assert.Contains("Label_Name [label: 涿郡之战]", session.After("show Equip/Info/GainPath"));
            Assert.Contains("精钢剑", session.After("show TipsMsg", 2));
            Assert.Contains("缺少合成材料", session.After("show TipsMsg", 3));
            Assert.Contains("Label [label: 99800]", session.After("show MainUI/Data/Coin"));
            JsonElement role = Role(session);
            string[] pieces = role.GetProperty("AllEquipment").EnumerateArray().Select(e => e.GetProperty("Name").GetString()).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "皮甲", "精钢剑", "铁飞镖" }.OrderBy(n => n), pieces);
            Assert.Empty(role.GetProperty("AllEquipmentFragment").EnumerateArray());
            Assert.Empty(Card(role, "c1").GetProperty("UseEquipment").EnumerateObject());
            Assert.Equal(99800, Coin(role));
        }

        [Fact]
        public void TalentsRaiseHeroStats()
        {
            PlayerSession session = PlayerSession.From("cards-state.json");
            session.Play(With(HeadCardGuanYu, new[]
            {
                "click Map/Talent/Icon",
                "click NewValent/SpriteAnimation", "wait 5",
                "click NewValent/SpriteAnimation", "wait 5",
                "show NewValent/Sprite_Bg/currentTalent",
                "click NewValent/SpriteAnimation",
                "show TipsMsg",
                "click NewValent/Sprite_Bg/Btn_Close",
                "click MainMenu/X_panel/MoveRoot/DiZuo/Menu/Item0",
                "click Charactar/Bag/ClipView/Panel/ItemRoot/Item(Clone)",
                "click CardAttribute/Btn/TabBtn_Upgrade",
                "show CardUpgrade/Detail/Property"
            }));
            // Levels 1 and 2 take 1 and 2 of the 5 points; level 3's 3 points are more than the 2 left.
            Assert.Contains("currentTalent [label: 2]", session.After("show NewValent/Sprite_Bg/currentTalent"));
            Assert.Contains("升级所需资源不足", session.After("show TipsMsg"));
            // 关羽's 270 attack and 2700 life gain talent 1 (+5 attack, +3 life) and talent 2 (+10 life).
            string stats = session.After("show CardUpgrade/Detail/Property");
            Assert.Contains("攻击：[e66e6e]275[-]", stats);
            Assert.Contains("生命：[e66e6e]2713[-]", stats);
            JsonElement info = Role(session).GetProperty("RoleInfo");
            Assert.Equal(2, info.GetProperty("TalentLevel").GetInt32());
            Assert.Equal(2, info.GetProperty("SP").GetInt32());
            Assert.Equal(97000, info.GetProperty("Coin").GetInt32());
        }
    }
}
