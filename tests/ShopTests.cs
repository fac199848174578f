/*
 * Drives the game client through scripted click, type, wait and show commands, then checks both
 * the captured screen text and the server's saved role u1. Each test builds its own PlayerSession
 * from shop-state.json and puts the shared login in front of its steps with With. It runs them
 * with Play, then reads screen output back through After and server state through Role. Some tests
 * first rewrite server/state.json on disk, so the next Play starts from the edited values. The
 * asserted numbers are sums over the starting amounts, so changing one price or daily limit moves
 * several assertions at once.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Xunit;

namespace Tests
{
    // The store, the shops, buying coins and stamina, VIP and recharge, played from a role with a
    // finished tutorial (tests/Data/shop-state.json: 50000 coins, 1000 ingots, VIP 0, bag of 12).
    public class ShopTests
    {
        /// <summary>
        /// Login steps replayed before every test's own commands: enter, type the account name
        /// shop, log in, wait three seconds for the server, then dismiss the confirm box; a test's
        /// first command runs only after all of these.
        /// </summary>
        static readonly string[] Login =
        {
            "click GameEnter", "type AccountLogin/Account/Input shop", "click AccountLogin/Btn/Login", "wait 3", "click Btn_Confirm"
        };

        /// <summary>
        /// Appends the given commands after Login, so one Play call both logs in and runs the test
        /// steps, in that order.
        /// </summary>
        static string[] With(params string[] commands)
        {
            return Login.Concat(commands).ToArray();
        }

        static JsonElement Role(PlayerSession session)
        {
            // u1 is the role the shop account plays; callers read it after Play so the values are
            // the ones the server saved.
            return session.ServerState().GetProperty("Roles").GetProperty("u1");
        }

        static int Heroes(JsonElement role)
        {
            // Counts bag entries whose $type is hero and skips every other item kind; GetProperty
            // throws KeyNotFoundException on an entry without $type.
            return role.GetProperty("Bag").EnumerateArray().Count(c => c.GetProperty("$type").GetString() == "hero");
        }

        [Fact]
        public void DrawCards()
        {
            PlayerSession session = PlayerSession.From("shop-state.json");
            // Two free coin draws a day: a paid draw must not use up the second.
            string state = Path.Combine(session.Data, "server", "state.json");
            // Rewrites the role's Shop node before Play so the server starts with two free coin
            // draws a day; assigning the whole object replaces any Shop fields already there.
            JsonNode root = JsonNode.Parse(File.ReadAllText(state));
            root["Roles"]["u1"]["Shop"] = JsonNode.Parse("{\"Draws\": {\"MaxFreeDailyCoinCount\": 2}}");
            File.WriteAllText(state, root.ToJsonString());
            // One free coin draw, one paid coin draw, one free famous draw, then the ten-card coin
            // draw, whose shortage box is cancelled to reach the coin purchase screen.
            session.Play(With(
                "click Map/Store/Icon",
                "click Store/Tab/GetCard/Tab1/Button",
                "show Store/Tab/GetCard/Mask/CardBuy/Tab1/BG1",
                "click Mask/CardBuy/Tab1/Button",
                "show Store/Tab/GetCard/CoinTimeLabel",
                "show ChouZhuangBei",
                "click Mask/CardBuy/Tab1/Button",
                "show Store/Tab/GetCard/CoinTimeLabel",
                "click Store/Tab/GetCard/Tab3/Button",
                "click Mask/CardBuy/Tab1/Button",
                "show Store/Tab/GetCard/FamousTimeLabel",
                "click Store/Tab/GetCard/Tab1/Button",
                "click Mask/CardBuy/Tab2/Button",
                "show MsgBox",
                "click MsgBox/Btn_Cancel",
                "show BuyGold/Sprite/availableCoins"));
            // 10000 is the single coin draw price shown before drawing; the paid draw takes
            // exactly this, so Coin ends at 50000 - 10000 = 40000.
            Assert.Contains("Amount [label: 10000]", session.After("show Store/Tab/GetCard/Mask/CardBuy/Tab1/BG1"));
            // The first coin draw is free and starts its cool-down; the second is paid. The first
            // famous draw is free too and starts its 48 hours.
            Assert.Contains("后免费", session.After("show Store/Tab/GetCard/CoinTimeLabel"));
            // The second capture follows the paid draw and the label still counts down, so paying
            // neither reset nor used up the free timer.
            Assert.Contains("后免费", session.After("show Store/Tab/GetCard/CoinTimeLabel", 2));
            // The result screen shows the drawn card and its buttons.
            string result = session.After("show ChouZhuangBei");
            // The pattern asks for an ItemObj under Parent with a C-numbered sprite and a
            // non-empty label, so any drawn card passes without fixing which one.
            Assert.Matches(@"Parent\s+ItemObj\s+UiSprite \[sprite: C\d+\]\s+UiLabel \[label: [^\]]+\]", result);
            Assert.Contains("AgainBtn", result);
            Assert.Contains("BackBtn", result);
            // 48 hours show as 47:59:5x right after the draw; matching only the prefix leaves up
            // to ten seconds between draw and capture.
            Assert.Contains("47:59:5", session.After("show Store/Tab/GetCard/FamousTimeLabel"));
            // Ten coin draws cost 90000, more than the 40000 left: the check offers buying coins.
            Assert.Contains("额，金币不足？", session.After("show MsgBox"));
            // Cancelling the shortage box still leads to the coin purchase screen, whose counter
            // label is read here.
            Assert.Contains("今日已购", session.After("show BuyGold/Sprite/availableCoins"));
            JsonElement role = Role(session);
            Assert.Equal(4, Heroes(role));
            Assert.Equal(40000, role.GetProperty("RoleInfo").GetProperty("Coin").GetInt32());
            // Ingots stay at 1000: the famous draw was free and the cancelled ten-draw charged
            // nothing.
            Assert.Equal(1000, role.GetProperty("RoleInfo").GetProperty("Diamond").GetInt32());
            JsonElement draws = role.GetProperty("Shop").GetProperty("Draws");
            // Only the free draw counts against the limit of two, so the paid draw leaves one free
            // draw unused.
            Assert.Equal(1, draws.GetProperty("CurFreeDailyCoinCount").GetInt32());
            // A non-zero tick shows the free famous draw recorded its time, which the countdown is
            // measured from.
            Assert.NotEqual(0, draws.GetProperty("LastGetProbDiamodCardTick").GetInt64());
        }

        [Fact]
        public void BuyAndRefreshShops()
        {
            PlayerSession session = PlayerSession.From("shop-state.json");
            // Buys the first gold-shop good, refreshes twice free and once for ingots, then buys
            // the first good on the trial-coin tab.
            session.Play(With(
                "click Map/Shop",
                "show NewShop/Tab/GoldShop/ClipView/Panel/ItemRoot/Item(Clone)#4",
                "click NewShop/Tab/GoldShop/ClipView/Panel/ItemRoot/Item(Clone)",
                "click NewShop/BuyBox/BuyBtn",
                "show NewShop/Tab/GoldShop/Gold_icon",
                "click Refresh/Refresh_Btn", "click MsgBox/Btn_Confirm",
                "click Refresh/Refresh_Btn", "click MsgBox/Btn_Confirm",
                "show NewShop/Tab/GoldShop/Refresh",
                "click Refresh/Refresh_Btn",
                "show MsgBox",
                "click MsgBox/Btn_Confirm",
                "show NewShop/Tab/GoldShop/Gold_icon",
                "click NewShop/TabBtn/LilianShop",
                "click NewShop/Tab/LilianShop/ClipView/Panel/ItemRoot/Item(Clone)",
                "click NewShop/BuyBox/BuyBtn",
                "show NewShop/Tab/LilianShop/Gold_icon"));
            // Every good is a kind the slot can show: the fourth shows its own icon and name.
            Assert.Contains("Icon [sprite: 银飞镖]", session.After("show NewShop/Tab/GoldShop/ClipView/Panel/ItemRoot/Item(Clone)#4"));
            // Ingots drop from 1000 to 950 after the first purchase.
            Assert.Contains("Shengdian_lab [label: 950]", session.After("show NewShop/Tab/GoldShop/Gold_icon"));
            // Two free refreshes, then one for 20 ingots.
            Assert.Contains("免费刷新：  0", session.After("show NewShop/Tab/GoldShop/Refresh"));
            Assert.Contains("确定花费20元宝刷新吗？", session.After("show MsgBox"));
            // The third refresh takes 20: 950 - 20 = 930, so the two free refreshes cost nothing;
            // the role's Diamond below matches the label.
            Assert.Contains("Shengdian_lab [label: 930]", session.After("show NewShop/Tab/GoldShop/Gold_icon", 2));
            JsonElement role = Role(session);
            Assert.Equal(930, role.GetProperty("RoleInfo").GetProperty("Diamond").GetInt32());
            // The trial-coin tab charges trial coins.
            Assert.Contains("Shengdian_lab [label: 200]", session.After("show NewShop/Tab/LilianShop/Gold_icon"));
            // The role read once after Play still serves, since every purchase happened in that
            // single Play.
            Assert.Equal(200, role.GetProperty("RoleInfo").GetProperty("Lilian").GetInt32());
            string fragments = string.Join(",", role.GetProperty("Fragments").EnumerateArray().Select(f => f.GetProperty("Name").GetString() + f.GetProperty("Count").GetInt32()));
            // Joining name and count in stored order makes the check exact: an extra fragment,
            // another count or a reordered list fails it.
            Assert.Equal("张飞碎片5,吕布碎片1", fragments);
            // The restock put the bought good back on sale.
            Assert.All(role.GetProperty("Shop").GetProperty("Stock").GetProperty("DiamondNum").EnumerateArray(),
                item => Assert.False(item.GetProperty("Body").GetProperty("IsBuy").GetBoolean()));
        }

        [Fact]
        public void BuyCoinsAndStaminaUpToTheDailyLimits()
        {
            PlayerSession session = PlayerSession.From("shop-state.json");
            // Five buys use up the daily coin limit of five; the sixth click, after them, is the
            // one expected to be refused.
            string[] buyGold = Enumerable.Repeat("click BuyGold/Sprite/Button", 5).ToArray();
            session.Play(With(new[] { "click MainUI/Data/Coin" }.Concat(buyGold).Concat(new[]
            {
                "show BuyGold/Sprite/availableCoins",
                "click BuyGold/Sprite/Button",
                "show MsgBox",
                "click MsgBox/Btn_Confirm",
                "click BuyGold/Btn_Close",
                "click MainUI/Data/Strength",
                "click BuyTili/Button_buy",
                "click BuyTili/Button_buy",
                "show BuyTili",
                "click BuyTili/Button_buy",
                "show MsgBox"
            }).ToArray()));
            // The bracketed colour markup around the count is part of the label text, so it is
            // matched literally.
            Assert.Contains("今日已购[82e855]5[-][82e855]/5", session.After("show BuyGold/Sprite/availableCoins"));
            // The sixth coin buy is refused, and confirming the box charges nothing.
            Assert.Contains("亲，购买次数不足", session.After("show MsgBox"));
            // Two stamina buys reach the VIP 0 limit of two; the third click brings the second
            // refusal box.
            Assert.Contains("(今日购买次数:2/2)", session.After("show BuyTili"));
            Assert.Contains("亲，购买次数不足", session.After("show MsgBox", 2));
            JsonElement info = Role(session).GetProperty("RoleInfo");
            // Five coin buys at 10 ingots, two stamina buys at 50.
            Assert.Equal(850, info.GetProperty("Diamond").GetInt32());
            // Only a lower bound: five buys must add at least 50000 to the 50000 start, leaving
            // the per-buy amount open.
            Assert.True(info.GetProperty("Coin").GetInt32() >= 100000);
            Assert.Equal(180, info.GetProperty("Fatigue").GetInt32());
            // CurrentTime counts the five completed coin buys, not the six clicks.
            Assert.Equal(5, info.GetProperty("BuyTimesRecordsDic").GetProperty("BuyCoin").GetProperty("CurrentTime").GetInt32());
        }

        [Fact]
        public void RechargeIsUnpaidUntilThePaymentIsConfirmed()
        {
            PlayerSession session = PlayerSession.From("shop-state.json");
            // The first Play taps a recharge pack while no paid order is recorded, so the server
            // credits nothing.
            session.Play(With(
                "click MainUI/Btns_Right/Recharge",
                "click vip/Recharge/ClipView/Panel/ItemRoot/Item(Clone)",
                "show MsgBox"));
            Assert.Contains("支付未完成", session.After("show MsgBox"));
            JsonElement info = Role(session).GetProperty("RoleInfo");
            // Unchanged ingots and VIP level show the unpaid order granted nothing.
            Assert.Equal(1000, info.GetProperty("Diamond").GetInt32());
            Assert.Equal(0, info.GetProperty("VIP").GetInt32());

            // The test marks pack 1 (60 ingots, doubled on the first charge) paid, as the payment service would.
            string file = Path.Combine(session.Data, "server", "state.json");
            JsonNode state = JsonNode.Parse(File.ReadAllText(file));
            state["Roles"]["u1"]["Shop"]["PaidOrders"] = new JsonArray("1");
            File.WriteAllText(file, state.ToJsonString());
            // The second Play logs in again and takes the same path, now with order 1 marked paid.
            session.Play(With(
                "click MainUI/Btns_Right/Recharge",
                "click vip/Recharge/ClipView/Panel/ItemRoot/Item(Clone)",
                "show MainUI/Data/Gold",
                "click vip/Sprite_Bg/Sprite_bg/Button_Tab",
                "click vip/PrivilegesMall/Button_buy",
                "show MainUI/Data",
                "click vip/PrivilegesMall/Button_buy",
                "click vip/Btn_Close",
                "click MainUI/Data/Strength",
                "show BuyTili/Label_Num"));
            // 1000 + 60 × 2 = 1120: the first charge is credited twice.
            Assert.Contains("Label [label: 1120]", session.After("show MainUI/Data/Gold"));
            // The VIP 1 gift: 60 ingots for 50 ingots and 10000 coins, bought once however often clicked.
            Assert.Contains("Label [label: 1110]", session.After("show MainUI/Data", 2));
            // VIP 1 buys stamina three times a day.
            Assert.Contains("(今日购买次数:0/3)", session.After("show BuyTili/Label_Num"));
            // Read again, since info still holds the state from before the second Play.
            info = Role(session).GetProperty("RoleInfo");
            Assert.Equal(1, info.GetProperty("VIP").GetInt32());
            // VIP experience counts the 60 paid, not the 120 credited, and 60 is enough for level
            // 1.
            Assert.Equal(60, info.GetProperty("TotalVIPExp").GetInt32());
            // 1120 - 60 + 50 = 1110: the gift was applied once although its button was clicked
            // twice.
            Assert.Equal(1110, info.GetProperty("Diamond").GetInt32());
            // 50000 + 10000 from the single gift.
            Assert.Equal(60000, info.GetProperty("Coin").GetInt32());
            // PaidOrders is emptied once the order has been credited.
            Assert.Equal(0, Role(session).GetProperty("Shop").GetProperty("PaidOrders").GetArrayLength());
        }
    }
}
