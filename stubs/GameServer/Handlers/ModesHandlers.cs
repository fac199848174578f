// Stand-in for the game's server: the other fight modes. Dungeons (the tower, chapter 100 in
// PataStage.json, and the time-limited stages, chapters 150-152 in ActivityStage.json) go through
// the campaign's Fight/Win; the arena (api/pvp), strong enemies, the trial realm (LiLian) and
// territory (api/fief) keep their state with the role (RoleData.Modes).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using ProtoBuf;

namespace GameServer
{
    public static class ModesHandlers
    {
        public const int BossTries = 3;
        public const int BossHours = 2;
        // The boss's attack a level: with none it could never beat the team, and a boss the team
        // cannot kill would keep the fight going for ever.
        public const int BossAttack = 50;
        public const int LiLianStages = 10;
        public const int ArenaLogMax = 10;
        public const int HarvestMinutes = 5;
        const int StrongEnemyLimit = 5010;
        const int TowerChapter = 100;

        public static void Register(Dictionary<string, Handler> handlers)
        {
            handlers["api/pvp/GetPvPRivalList"] = GetPvPRivalList;
            handlers["api/pvp/PvPFinish"] = PvPFinish;
            handlers["api/pvp/Revenge"] = call => State(call.Role).ArenaLog;
            // Bought arena tries: more attempts today.
            ShopHandlers.Effects[BuyShopItemType.BuyJJCNum] = (call, role, count) => role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.JJCNum].CurrentTime -= count;

            handlers["api/fight/GetEnemyList"] = call => LiveBosses(call).Select(b => b.Wire()).ToList();
            handlers["api/fight/GetStrongEnemy"] = call => FindBoss(call, call.Arg<string>(0)).Wire();
            handlers["api/fight/WinToEnemy"] = WinToEnemy;
            // The debug panel's GM "boss": a strong enemy found as a win of the role's last stage would find it.
            handlers["api/debug/DebugGetEnemy"] = call => { FindBossAfterWin(call, new WinRequest { Chapter = call.Role.RoleInfo.LastChapter, Stage = call.Role.RoleInfo.LastStage }); return true; };

            handlers["api/fight/GetAllLiLianList"] = call => LiLianWire(call);
            handlers["api/fight/GetLiLianCardsInfo"] = GetLiLianCardsInfo;
            handlers["api/fight/SaveLiLianCardsInfo"] = SaveLiLianCardsInfo;
            handlers["api/fight/FightToLiLian"] = FightToLiLian;
            handlers["api/fight/WinToLiLian"] = WinToLiLian;
            handlers["api/fight/ReStartLiLian"] = ReStartLiLian;

            handlers["api/fief/HandleRoleFiefList"] = call => FiefWire(call, call.Role);
            handlers["api/fief/HandleRoleFiefHarvest"] = HandleRoleFiefHarvest;
            handlers["api/fief/HandleRoleFiefUpgrade"] = HandleRoleFiefUpgrade;
            handlers["api/fief/HandleSetFiefZhen"] = HandleSetFiefZhen;
            handlers["api/fief/HandleGetOpponent"] = HandleGetOpponent;
            handlers["api/fief/HandleGetOneRoleFief"] = call => Opponent(call, RoleById(call, call.Arg<string>(0)) ?? throw new Refusal("玩家不存在"), false);
            handlers["api/fief/HandleRoleBattleFinish"] = HandleRoleBattleFinish;
            handlers["api/fief/HandleFiefRevengeList"] = call => State(call.Role).FiefLog;
            handlers["api/fief/HandleCounryFiefList"] = CountyList;
            handlers["api/fief/HandleCountyFiefRole"] = call => County(call, call.Arg<int>(0));
            handlers["api/fief/HandleCounryFiefHarvest"] = HandleCountyHarvest;
            handlers["api/fief/HandleCountyBattleFinish"] = HandleCountyBattleFinish;
            handlers["api/fief/HandleCountyGiveUp"] = HandleCountyGiveUp;

            // The role sent at login carries its arena rank and defence line-up.
            Handler login = handlers["api/role/GetRoleInfo"];
            handlers["api/role/GetRoleInfo"] = call =>
            {
                object role = login(call);
                RoleData me = call.Store.FindRole(call.User._id);
                if (me != null) { Ranks(call); me.DefaultZhen = new FiefWave { Heros = new Dictionary<int, string>(me.Fight.DefaultZhen) }; }
                return role;
            };

            // Dungeon stages are fought through the campaign's requests; the rest goes on to them.
            Handler fight = handlers["api/fight/Fight"], win = handlers["api/fight/Win"], map = handlers["api/role/GetMapStarList"];
            handlers["api/fight/Fight"] = call => call.Arg<int>(0) >= TowerChapter ? DungeonFight(call) : fight(call);
            Handler info = handlers["api/fight/GetStageInfo"];
            handlers["api/fight/GetStageInfo"] = call => call.Arg<int>(0) >= TowerChapter ? Dungeons(call).Find(z => z.Chapter == call.Arg<int>(0) && z.Stage == call.Arg<int>(1)) ?? throw new Refusal("关卡不存在") : info(call);
            handlers["api/fight/Win"] = call =>
            {
                WinRequest w = call.Arg<WinRequest>(0);
                if (w != null && w.Chapter >= TowerChapter) return DungeonWin(call, w);
                object reply = win(call);
                FindBossAfterWin(call, w);
                return reply;
            };
            handlers["api/role/GetMapStarList"] = call =>
            {
                StageRecord record = (StageRecord)map(call);
                ModesState s = Today(call.Role);
                foreach (Zhen zhen in Dungeons(call)) record.TimeRecords[zhen.Chapter * 100 + zhen.Stage] = DungeonLeft(s, zhen);
                return record;
            };
        }

        // ---- the arena ----

        static object GetPvPRivalList(Call call)
        {
            RoleData me = call.Role;
            Ranks(call);
            List<RoleData> above = Players(call).Where(r => r != me && r.jjcRank < me.jjcRank).OrderByDescending(r => r.jjcRank).Take(5).ToList();
            above.AddRange(Players(call).Where(r => r != me && r.jjcRank > me.jjcRank).OrderBy(r => r.jjcRank).Take(5 - above.Count));
            return above.ToDictionary(r => r.jjcRank, r => Rival(r));
        }

        static object PvPFinish(Call call)
        {
            RoleData me = call.Role;
            Today(me);
            JjcSave save = call.Arg<JjcSave>(0);
            RoleData rival = save == null ? null : RoleById(call, save.thisRoleID);
            if (rival == null || rival == me) throw new Refusal("对手不存在");
            BuyTimesData tries = me.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.JJCNum];
            if (tries.MaxTime - tries.CurrentTime < 1) throw new Refusal("剩余挑战次数为0");
            ModesState mine = State(me);
            // Revenge is on one who beat this player.
            if (save.Revenge > 0 && !mine.ArenaLog.Exists(l => l.FromPlayerId == rival._id && l.winNum > 0)) throw new Refusal("没有可以复仇的战报");
            Ranks(call);
            bool won = save.winNum > 0;
            tries.CurrentTime++;
            if (won && rival.jjcRank < me.jjcRank) { int rank = rival.jjcRank; rival.jjcRank = me.jjcRank; me.jjcRank = rank; }
            me.jjcScore += won ? 2 : 1;
            me.RoleInfo.WinCount += won ? 10 : 2;
            me.RoleInfo.Coin += won ? 1000 : 200;
            JjcLog log = new JjcLog { FromPlayerId = me._id, Nick = me.Nick, ToNick = rival.Nick, HeadCard = Head(me), ToHeadCard = Head(rival), InsertDate = DateTime.UtcNow, winNum = save.winNum };
            // The record lists both sides' fights: the challenger's and the challenged one's.
            foreach (List<JjcLog> records in new[] { mine.ArenaLog, State(rival).ArenaLog })
            {
                records.Insert(0, log);
                if (records.Count > ArenaLogMax) records.RemoveRange(ArenaLogMax, records.Count - ArenaLogMax);
            }
            return me;
        }

        // Every player gets the rank after the last one the first time the arena sees it.
        static void Ranks(Call call)
        {
            int last = Players(call).Max(r => (int?)r.jjcRank) ?? 0;
            foreach (RoleData r in Players(call).Where(r => r.jjcRank <= 0).OrderBy(r => r.CreateDate)) r.jjcRank = ++last;
        }

        static JjcRoleWire Rival(RoleData r)
        {
            Dictionary<int, HeroCard> zhen = Defence(r, r.Fight == null ? null : r.Fight.DefaultZhen);
            return new JjcRoleWire
            {
                _id = r._id, Nick = r.Nick, Level = r.RoleInfo.Level, jjcRank = r.jjcRank, TalentLevel = r.RoleInfo.TalentLevel,
                headCard = Head(r), DefaultZhen = zhen, Fighting = zhen.Values.Sum(c => c.Level * 100 + c.Quality * 50)
            };
        }

        // A defence: the line-up set (the arena's SetDefaultZhen, the territory's HandleSetFiefZhen), else the head card alone.
        static Dictionary<int, HeroCard> Defence(RoleData r, Dictionary<int, string> seats)
        {
            Dictionary<int, HeroCard> zhen = new Dictionary<int, HeroCard>();
            if (seats != null)
                foreach (KeyValuePair<int, string> seat in seats)
                {
                    HeroCard card = Card(r, seat.Value);
                    if (card != null) zhen[seat.Key] = card;
                }
            if (zhen.Count == 0 && Head(r) != null) zhen[2] = Head(r);
            return zhen;
        }

        // A territory defence as the game reads it: seat to card id.
        static FiefWave Wave(Dictionary<int, HeroCard> zhen)
        {
            return new FiefWave { Heros = zhen.ToDictionary(seat => seat.Key, seat => seat.Value._id) };
        }

        // ---- strong enemies ----

        static IEnumerable<Boss> LiveBosses(Call call)
        {
            long now = DateTime.UtcNow.Ticks;
            return call.Store.Roles.Values.Where(r => r.Modes != null).SelectMany(r => r.Modes.Bosses)
                .Where(b => b.CurrHealth > 0 && now < b.BirthTime + TimeSpan.FromHours(BossHours).Ticks);
        }

        static Boss FindBoss(Call call, string id)
        {
            Boss boss = LiveBosses(call).FirstOrDefault(b => b._id == id);
            if (boss == null) throw new Refusal("强敌已经离开");
            return boss;
        }

        // A campaign win finds a strong enemy once the role may hunt them and has none of its own alive.
        static void FindBossAfterWin(Call call, WinRequest win)
        {
            RoleData role = call.Role;
            if (win == null || role.LimitDic == null || !role.LimitDic.ContainsKey(StrongEnemyLimit)) return;
            if (LiveBosses(call).Any(b => b.FinderId == role._id)) return;
            Enemy enemy = StageEnemy(call, win.Chapter, win.Stage);
            if (enemy == null) return;
            int level = role.RoleInfo.Level + 2;
            State(role).Bosses.RemoveAll(b => b.CurrHealth <= 0 || DateTime.UtcNow.Ticks >= b.BirthTime + TimeSpan.FromHours(BossHours).Ticks);
            State(role).Bosses.Add(new Boss
            {
                _id = Guid.NewGuid().ToString("N"), Name = enemy.Name, Quality = enemy.Quality, Level = level, Coin = 500 * level, Exp = 20 * level,
                Life = 1000 * level, CurrHealth = 1000 * level, FinderName = role.Nick, FinderId = role._id, BirthTime = DateTime.UtcNow.Ticks
            });
        }

        static object WinToEnemy(Call call)
        {
            RoleData role = call.Role;
            Boss boss = FindBoss(call, call.Arg<string>(0));
            int damage = Math.Max(0, call.Arg<int>(1));
            TeamerWire me = boss.Teamer.Find(t => t.RoleId == role._id);
            if (me != null && me.AttackNum >= BossTries) throw new Refusal("一个强敌最大只能攻击" + BossTries + "次");
            if (me == null) boss.Teamer.Add(me = new TeamerWire { RoleId = role._id, RoleName = role.Nick, HeadId = HeadConfigId(call, role) });
            damage = (int)Math.Min(damage, boss.CurrHealth);
            me.AttackNum++;
            me.AttackHp += damage;
            boss.CurrHealth -= damage;
            // Each attack pays for its damage; the killing blow adds the enemy's own reward.
            int coin = damage / 10, exp = 0;
            if (boss.CurrHealth <= 0) { coin += boss.Coin; exp = boss.Exp; }
            role.RoleInfo.Coin += coin;
            FightHandlers.LevelUp(call, role, exp);
            string message = "金币(" + coin + ")" + (exp > 0 ? ";经验(" + exp + ")" : "");
            return new RewardData { roleInfo = role.RoleInfo, Message = message };
        }

        // ---- the trial realm ----

        // Ten stages, the tower's floors in turn with stronger enemies, each paying trial coins; the
        // stage's strongest enemy stands as its leader (MoreInfos: name, level, card, guild).
        static List<Zhen> LiLianList(Call call)
        {
            List<Zhen> floors = Rows<Zhen>(call, "PataStage.json");
            List<Zhen> list = new List<Zhen>();
            for (int i = 1; i <= LiLianStages && floors.Count > 0; i++)
            {
                Zhen z = Copy(floors[(i - 1) % floors.Count]);
                z._id = "LiLian_" + i; z.Chapter = 0; z.Stage = i; z.Name = "历练第" + i + "关";
                z.Lilian = 20 * i; z.Coin = 500 * i; z.Exp = 0; z.Fatigue = 0; z.Drop = new StageDrop { DropStForShow = "历练币(" + z.Lilian + ");金币(" + z.Coin + ")" };
                foreach (Wave w in z.Waves ?? new List<Wave>()) foreach (Enemy e in w.Heros.Values) e.Level += 2 * (i - 1);
                list.Add(z);
            }
            return list;
        }

        static List<LiLianZhen> LiLianWire(Call call)
        {
            return LiLianList(call).Select(z =>
            {
                Enemy lead = z.Waves.Last().Heros.Values.OrderByDescending(e => e.Quality).First();
                HeroCard card = new HeroCard { _id = lead._id, Name = lead.Name, Level = lead.Level, Quality = lead.Quality };
                System.IO.MemoryStream bytes = new System.IO.MemoryStream();
                Serializer.Serialize<ConfigItem>(bytes, card);
                return new LiLianZhen
                {
                    _id = z._id,
                    Body = new LiLianZhenBody
                    {
                        Chapter = z.Chapter, Stage = z.Stage, Waves = z.Waves, Coin = z.Coin, NPCid = z.NPCid, Name = z.Name, Lilian = z.Lilian, Drop = z.Drop,
                        MoreInfos = new Dictionary<int, string> { { 0, lead.Name }, { 1, lead.Level.ToString() }, { 2, Convert.ToBase64String(bytes.ToArray()) }, { 3, "" } }
                    }
                };
            }).ToList();
        }

        static Zhen LiLianStage(Call call, int stage, bool next)
        {
            Zhen z = LiLianList(call).Find(s => s.Stage == stage);
            if (z == null) throw new Refusal("关卡不存在");
            int max = call.Role.RoleInfo.MaxLiLian;
            if (stage > max + 1) throw new Refusal("关卡未开启");
            if (next && stage <= max) throw new Refusal("该关已经通过");
            return z;
        }

        static object GetLiLianCardsInfo(Call call)
        {
            int stage = call.Arg<int>(0);
            LiLianStage(call, stage, false);
            Dictionary<int, List<LiLianCard>> cards = State(call.Role).LiLianCards, reply = new Dictionary<int, List<LiLianCard>>();
            foreach (int key in new[] { 0, stage })
            {
                List<LiLianCard> list;
                reply[key] = cards.TryGetValue(key, out list) ? list : new List<LiLianCard>();
            }
            return reply;
        }

        static object SaveLiLianCardsInfo(Call call)
        {
            ModesState s = State(call.Role);
            Dictionary<int, List<LiLianCard>> cards = call.Arg<Dictionary<int, List<LiLianCard>>>(0);
            if (cards == null || cards.Count == 0) throw new Refusal("参数错误");
            if (cards.Keys.Any(k => k != 0 && k != s.LiLianPending)) throw new Refusal("没有进行中的历练");
            foreach (KeyValuePair<int, List<LiLianCard>> pair in cards) s.LiLianCards[pair.Key] = pair.Value ?? new List<LiLianCard>();
            return true;
        }

        static object FightToLiLian(Call call)
        {
            int stage;
            if (!int.TryParse(call.Arg<string>(0), out stage)) throw new Refusal("关卡不存在");
            Zhen z = LiLianStage(call, stage, true);
            // A card that fell in an earlier stage stays down until the realm is reset.
            State(call.Role).LiLianPending = stage;
            return new FightReply { DropMessage = z.Drop.DropStForShow, RoleInfo = call.Role.RoleInfo };
        }

        static object WinToLiLian(Call call)
        {
            RoleData role = call.Role;
            ModesState s = State(role);
            int stage;
            if (!int.TryParse(call.Arg<string>(0), out stage) || stage != s.LiLianPending) throw new Refusal("没有进行中的历练");
            Zhen z = LiLianStage(call, stage, true);
            s.LiLianPending = 0;
            role.RoleInfo.MaxLiLian = stage;
            role.RoleInfo.Lilian += z.Lilian;
            role.RoleInfo.Coin += z.Coin;
            return new RewardData { roleInfo = role.RoleInfo, Message = z.Drop.DropStForShow };
        }

        static object ReStartLiLian(Call call)
        {
            RoleData role = call.Role;
            Today(role);
            BuyTimesData resets = role.RoleInfo.BuyTimesRecordsDic[BuyShopItemType.LiLian];
            if (resets.CurrentTime >= resets.MaxTime) throw new Refusal("历练秘境重置次数不足");
            resets.CurrentTime++;
            role.RoleInfo.MaxLiLian = 0;
            State(role).LiLianCards.Clear();
            State(role).LiLianPending = 0;
            return LiLianWire(call);
        }

        // ---- territory ----

        static FiefWire FiefWire(Call call, RoleData role)
        {
            ModesState s = Today(role);
            FiefWire wire = new FiefWire { DefaultZhen = Wave(Defence(role, s.FiefZhen)), Num = s.Searches, LastPlunder = s.LastPlunder };
            foreach (int num in Table(call).GetProperty("PrivateFiefList").EnumerateArray().Select(r => r.GetProperty("Num").GetInt32()).Distinct())
            {
                if (!s.Plots.ContainsKey(num)) s.Plots[num] = new Plot { Leve = 0, HarvestTime = DateTime.Now };
                wire.RoleFiefInfoDic[num] = s.Plots[num];
            }
            wire.IsProtect = Protected(s);
            return wire;
        }

        static JsonElement PlotRow(Call call, int num, int level)
        {
            return Table(call).GetProperty("PrivateFiefList").EnumerateArray()
                .FirstOrDefault(r => r.GetProperty("Num").GetInt32() == num && r.GetProperty("Level").GetInt32() == level);
        }

        // What a plot or mine has made since its last harvest: Production an hour up to its limit.
        static int Produced(JsonElement row, DateTime since)
        {
            double hours = Math.Max(0, (DateTime.Now - since).TotalHours);
            return (int)Math.Min(row.GetProperty("ProductionLimit").GetInt32(), row.GetProperty("Production").GetInt32() * hours);
        }

        static HarvestWire Pay(RoleData role, int type, int amount)
        {
            HarvestWire h = new HarvestWire();
            // Fief.json types: 0 gold mine (coins), 1 pasture (beast material), 2 ingot mine.
            if (type == 2) { role.RoleInfo.Diamond += amount; h.HarvestDiamond = amount; }
            else if (type == 1) { role.RoleInfo.AnimalMaterial += amount; h.HarvestAnimal = amount; }
            else { role.RoleInfo.Coin += amount; h.HarvestCoin = amount; }
            return h;
        }

        static object HandleRoleFiefHarvest(Call call)
        {
            RoleData role = call.Role;
            FiefWire(call, role);
            Plot plot;
            if (!State(role).Plots.TryGetValue(call.Arg<int>(0), out plot)) throw new Refusal("没有这块领地");
            // A plot produces from level 1 on (level 0 is not built yet).
            if (plot.Leve < 1 || DateTime.Now < plot.HarvestTime.AddMinutes(HarvestMinutes)) throw new Refusal("还不能收获");
            JsonElement row = PlotRow(call, call.Arg<int>(0), plot.Leve);
            HarvestWire h = Pay(role, row.GetProperty("Type").GetInt32(), Produced(row, plot.HarvestTime));
            plot.HarvestTime = DateTime.Now;
            h.CurRoleFiefInfo = plot;
            return h;
        }

        static object HandleRoleFiefUpgrade(Call call)
        {
            RoleData role = call.Role;
            FiefWire(call, role);
            FiefUpgrade up = call.Arg<FiefUpgrade>(0);
            Plot plot;
            if (up == null || !State(role).Plots.TryGetValue(up.Which, out plot)) throw new Refusal("没有这块领地");
            JsonElement row = PlotRow(call, up.Which, plot.Leve);
            if (PlotRow(call, up.Which, plot.Leve + 1).ValueKind == JsonValueKind.Undefined) throw new Refusal("等级已达上限");
            if (up.CoinOrDiamond == 0)
            {
                int price = row.GetProperty("UpgradeCoin").GetInt32();
                if (role.RoleInfo.Coin < price) throw new Refusal("金币不足");
                role.RoleInfo.Coin -= price;
            }
            else
            {
                int price = row.GetProperty("UpgradeDiamond").GetInt32();
                EventsHandlers.SpendDiamond(role.RoleInfo, price);
            }
            plot.Leve++;
            return true;
        }

        // "seat=cardId,seat=cardId&leaderSeat"
        static object HandleSetFiefZhen(Call call)
        {
            RoleData role = call.Role;
            string[] parts = (call.Arg<string>(0) ?? "").Split('&');
            Dictionary<int, string> seats = new Dictionary<int, string>();
            foreach (string pair in parts[0].Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=');
                int seat;
                if (kv.Length != 2 || !int.TryParse(kv[0], out seat) || seat < 1 || seat > 6) throw new Refusal("阵型错误");
                if (Card(role, kv[1]) == null) throw new Refusal("没有这张卡牌");
                seats[seat] = kv[1];
            }
            if (seats.Count == 0) throw new Refusal("至少上阵一名武将");
            State(role).FiefZhen = seats;
            return new FiefWave { Heros = seats };
        }

        static bool Protected(ModesState s) { return DateTime.Now < s.LastPlunder.AddHours(1); }

        // A plunder search: another player's territory, paid in coins by the day's search count.
        static object HandleGetOpponent(Call call)
        {
            RoleData me = call.Role;
            ModesState s = Today(me);
            List<RoleData> others = Players(call).Where(r => r != me && !(r.Modes != null && Protected(r.Modes))).ToList();
            if (others.Count == 0) throw new Refusal("暂时没有可以掠夺的领地");
            int price = Price(call, "FiefCostCoin", s.Searches);
            if (me.RoleInfo.Coin < price) throw new Refusal("金币不足");
            me.RoleInfo.Coin -= price;
            s.Searches++;
            GetRoleFiefWire reply = Opponent(call, others[random.Next(others.Count)], true);
            reply.Coin = price;
            s.Target = reply.role._id;
            return reply;
        }

        static GetRoleFiefWire Opponent(Call call, RoleData other, bool search)
        {
            RoleData me = call.Role;
            FiefWire fief = FiefWire(call, other);
            if (!search)
            {
                if (!State(me).FiefLog.Exists(l => l.FromPlayerId == other._id)) throw new Refusal("没有可以复仇的记录");
                State(me).Target = other._id;
            }
            return new GetRoleFiefWire { role = other, RoleFief = fief, Reward = Loot(call, other), Num = State(me).Searches };
        }

        // A raid takes a fifth of what the other's plots have made and not been harvested yet.
        static HarvestWire Loot(Call call, RoleData other)
        {
            HarvestWire h = new HarvestWire();
            foreach (KeyValuePair<int, Plot> plot in State(other).Plots.Where(p => p.Value.Leve > 0))
            {
                JsonElement row = PlotRow(call, plot.Key, plot.Value.Leve);
                int amount = Produced(row, plot.Value.HarvestTime) / 5;
                switch (row.GetProperty("Type").GetInt32()) { case 2: h.HarvestDiamond += amount; break; case 1: h.HarvestAnimal += amount; break; default: h.HarvestCoin += amount; break; }
            }
            return h;
        }

        static object HandleRoleBattleFinish(Call call)
        {
            RoleData me = call.Role;
            FiefBattle info = call.Arg<FiefBattle>(0);
            ModesState s = State(me);
            RoleData other = info == null ? null : RoleById(call, info.thisRoleID);
            if (other == null || s.Target != other._id) throw new Refusal("没有进行中的掠夺");
            s.Target = null;
            // An attack ends the attacker's own protection (the game clears IsProtect after every finish).
            if (Protected(s)) s.LastPlunder = DateTime.MinValue;
            HarvestWire h = new HarvestWire();
            if (info.winNum > 0)
            {
                h = Loot(call, other);
                me.RoleInfo.Coin += h.HarvestCoin; me.RoleInfo.Diamond += h.HarvestDiamond; me.RoleInfo.AnimalMaterial += h.HarvestAnimal;
                // The robbed share is gone from the other's plots: each harvest clock is set to what is left after the loot.
                foreach (KeyValuePair<int, Plot> plot in State(other).Plots.Where(p => p.Value.Leve > 0))
                {
                    JsonElement row = PlotRow(call, plot.Key, plot.Value.Leve);
                    int made = Produced(row, plot.Value.HarvestTime);
                    plot.Value.HarvestTime = DateTime.Now.AddHours(-(made - made / 5) / (double)row.GetProperty("Production").GetInt32());
                }
                // A plundered player is protected for an hour from the raid (LastPlunder, shown as the time since it).
                State(other).LastPlunder = DateTime.Now;
                if (info.Revenge > 0) s.FiefLog.RemoveAll(l => l.FromPlayerId == other._id);
                Dictionary<int, HeroCard> defence = Defence(me, s.FiefZhen);
                State(other).FiefLog.Insert(0, new FiefLog
                {
                    FromPlayerId = me._id, Name = me.Nick, TalentLevel = me.RoleInfo.TalentLevel, RobbedCoin = h.HarvestCoin, RobbedDiamond = h.HarvestDiamond,
                    RobbedAnimal = h.HarvestAnimal, DefaultZhen = Wave(defence), Bag = defence.Values.ToList()
                });
            }
            return h;
        }

        // Neutral mines: held by one player at a time (kept in the holder's state).
        static CountyWire County(Call call, int num)
        {
            JsonElement row = Mine(call, num);
            RoleData owner = call.Store.Roles.Values.FirstOrDefault(r => r.Modes != null && r.Modes.Mines.ContainsKey(num));
            CountyWire c = new CountyWire { Name = row.GetProperty("Name").GetString(), Level = 1 };
            if (owner != null)
            {
                // A held mine shows its holder (NeutralMineView: "占领者:" + Name).
                c.Name = owner.Nick; c.Level = owner.RoleInfo.Level;
                c.PlayerId = owner._id; c.role = owner; c.HarvestTime = owner.Modes.Mines[num];
                c.DefaultZhen = Wave(Defence(owner, owner.Modes.FiefZhen));
            }
            return c;
        }

        static JsonElement Mine(Call call, int num)
        {
            JsonElement row = Table(call).GetProperty("NeutralFiefList").EnumerateArray().FirstOrDefault(r => r.GetProperty("Num").GetInt32() == num);
            if (row.ValueKind == JsonValueKind.Undefined) throw new Refusal("没有这座矿");
            return row;
        }

        static object CountyList(Call call)
        {
            CountyListWire list = new CountyListWire();
            foreach (JsonElement row in Table(call).GetProperty("NeutralFiefList").EnumerateArray())
                list.CountyFiefInfoDic[row.GetProperty("Num").GetInt32()] = County(call, row.GetProperty("Num").GetInt32());
            return list;
        }

        static object HandleCountyBattleFinish(Call call)
        {
            RoleData me = call.Role;
            FiefBattle info = call.Arg<FiefBattle>(0);
            if (info == null) throw new Refusal("参数错误");
            CountyWire mine = County(call, info.Num);
            if (mine.PlayerId == me._id) throw new Refusal("这座矿已经是你的了");
            if ((mine.PlayerId ?? "") != (info.thisRoleID ?? "")) throw new Refusal("矿的主人已经变了");
            if (State(me).Mines.Count > 0) throw new Refusal("只能占领一座中立矿");
            if (info.winNum > 0)
            {
                if (mine.role != null) mine.role.Modes.Mines.Remove(info.Num);
                State(me).Mines[info.Num] = DateTime.Now;
            }
            return CountyList(call);
        }

        static object HandleCountyHarvest(Call call)
        {
            RoleData me = call.Role;
            int num = call.Arg<int>(0);
            DateTime since;
            if (!State(me).Mines.TryGetValue(num, out since)) throw new Refusal("这座矿不属于你");
            if (DateTime.Now < since.AddMinutes(HarvestMinutes)) throw new Refusal("还不能收获");
            JsonElement row = Mine(call, num);
            HarvestWire h = Pay(me, row.GetProperty("Type").GetInt32(), Produced(row, since));
            State(me).Mines[num] = DateTime.Now;
            h.CurCountyFiefInfo = County(call, num);
            return h;
        }

        static object HandleCountyGiveUp(Call call)
        {
            if (!State(call.Role).Mines.Remove(call.Arg<int>(0))) throw new Refusal("这座矿不属于你");
            return CountyList(call);
        }

        // ---- dungeons ----

        static List<Zhen> Dungeons(Call call)
        {
            return Rows<Zhen>(call, "PataStage.json").Concat(Rows<Zhen>(call, "ActivityStage.json")).ToList();
        }

        static int DungeonLeft(ModesState s, Zhen zhen)
        {
            int used;
            s.DungeonUsed.TryGetValue(zhen.Chapter * 100 + zhen.Stage, out used);
            return Math.Max(0, zhen.AllNum - used);
        }

        static Zhen Dungeon(Call call, int chapter, int stage)
        {
            RoleData role = call.Role;
            Zhen zhen = Dungeons(call).Find(z => z.Chapter == chapter && z.Stage == stage);
            if (zhen == null) throw new Refusal("关卡不存在");
            if (role.RoleInfo.Level < zhen.LevelLimit) throw new Refusal(zhen.LevelLimit + "级开启关卡");
            // The tower is climbed floor by floor; a stage with a period (Cyclest a, b, c, d: days 1-7,
            // 8-14, 15-21 and the rest of the month) opens only in it.
            if (chapter == TowerChapter && stage > role.RoleInfo.MaxFloorNum + 1) throw new Refusal("请先通过上一层");
            int day = DateTime.UtcNow.Day;
            string period = day <= 7 ? "a" : day <= 14 ? "b" : day <= 21 ? "c" : "d";
            if (!string.IsNullOrEmpty(zhen.Cyclest) && !zhen.Cyclest.Contains(period)) throw new Refusal("今天未开放");
            if (DungeonLeft(Today(role), zhen) <= 0) throw new Refusal("挑战次数已经用完");
            return zhen;
        }

        static object DungeonFight(Call call)
        {
            RoleData role = call.Role;
            Zhen zhen = Dungeon(call, call.Arg<int>(0), call.Arg<int>(1));
            RoleInfoData info = role.RoleInfo;
            if (info.Fatigue < zhen.Fatigue) throw new Refusal("体力不足");
            info.Fatigue -= zhen.Fatigue;
            ModesState s = State(role);
            // A tower fight right after the win of the floor below goes on with that run; any other starts a run.
            if (zhen.Chapter == TowerChapter) { if (s.TowerNext != zhen.Stage) s.TowerStart = zhen.Stage; s.TowerNext = 0; }
            s.DungeonPending = zhen.Chapter * 100 + zhen.Stage;
            return new FightReply { DropMessage = zhen.Drop == null ? null : zhen.Drop.DropStForShow, RoleInfo = info };
        }

        static object DungeonWin(Call call, WinRequest win)
        {
            RoleData role = call.Role;
            ModesState s = State(role);
            if (s.DungeonPending != win.Chapter * 100 + win.Stage) throw new Refusal("没有进行中的战斗");
            Zhen zhen = Dungeon(call, win.Chapter, win.Stage);
            s.DungeonPending = 0;
            // A time-limited stage's win uses a try of every stage of its type (ZhenType), as the game counts it;
            // a tower run uses one try, of the floor it started from, when that floor is won (GameManager.SetInfo).
            if (win.Chapter != TowerChapter || win.Stage == s.TowerStart)
            {
                foreach (Zhen z in Dungeons(call).Where(z => z.Chapter == zhen.Chapter && z.Stage == zhen.Stage || zhen.ZhenType != 0 && z.ZhenType == zhen.ZhenType))
                    s.DungeonUsed[z.Chapter * 100 + z.Stage] = z.AllNum - DungeonLeft(s, z) + 1;
                FightHandlers.HelperPoints(call, role, win.TeamerId);
            }
            if (win.Chapter == TowerChapter) { role.RoleInfo.MaxFloorNum = Math.Max(role.RoleInfo.MaxFloorNum, win.Stage); s.TowerNext = win.Stage + 1; }
            role.RoleInfo.Coin += zhen.Coin;
            role.RoleInfo.Diamond += zhen.Diamond;
            role.RoleInfo.Lilian += zhen.Lilian;
            FightHandlers.LevelUp(call, role, zhen.Exp);
            string prize = "金币(" + zhen.Coin + ");经验(" + zhen.Exp + ")";
            // Win5Str: the prize that the tower's prize view lists.
            return new DungeonReward { roleInfo = role.RoleInfo, Message = prize, Win5Str = prize };
        }

        // ---- shared ----

        static readonly Random random = new Random();
        static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };
        static readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        static ModesState State(RoleData role) { return role.Modes ?? (role.Modes = new ModesState()); }

        // The role's state with the day's counts started anew on a new day.
        static ModesState Today(RoleData role)
        {
            ShopHandlers.Refresh(role);
            ModesState s = State(role);
            string today = DateTime.Now.ToString("yyyy-MM-dd");
            if (s.Day != today) { s.Day = today; s.DungeonUsed.Clear(); s.Searches = 0; }
            return s;
        }

        static IEnumerable<RoleData> Players(Call call)
        {
            return call.Store.Roles.Values.Where(r => r.Nick != LoginHandlers.Unnamed && Head(r) != null);
        }

        static RoleData RoleById(Call call, string id)
        {
            return call.Store.Roles.Values.FirstOrDefault(r => r._id == id);
        }

        static HeroCard Card(RoleData r, string id) { return r.Bag.Find(c => c is HeroCard && c._id == id) as HeroCard; }
        static HeroCard Head(RoleData r) { return Card(r, r.RoleInfo.HeadCardId); }

        // The head card's config id (Cards.json), by which the strong enemy's attacker list draws it.
        static string HeadConfigId(Call call, RoleData r)
        {
            HeroCard head = Head(r);
            JsonElement row = JsonDocument.Parse(Text(call, "Cards.json")).RootElement.EnumerateArray()
                .FirstOrDefault(c => head != null && c.GetProperty("BaseData").GetProperty("Name").GetString() == head.Name);
            return row.ValueKind == JsonValueKind.Object ? row.GetProperty("_id").GetString() : null;
        }

        static string Text(Call call, string table)
        {
            string text;
            if (!texts.TryGetValue(table, out text)) texts[table] = text = call.Tables.ReadRes("Data/" + table) ?? "[]";
            return text;
        }

        static List<T> Rows<T>(Call call, string table) { return JsonSerializer.Deserialize<List<T>>(Text(call, table), Json); }
        static JsonElement Table(Call call) { return JsonDocument.Parse(Text(call, "Fief.json")).RootElement; }
        static Zhen Copy(Zhen z) { return JsonSerializer.Deserialize<Zhen>(JsonSerializer.Serialize(z, Json), Json); }

        // The strongest of the stage's last wave.
        static Enemy StageEnemy(Call call, int chapter, int stage)
        {
            Zhen zhen = Rows<Zhen>(call, "Stage.json").Find(z => z.Chapter == chapter && z.Stage == stage);
            Wave wave = zhen == null || zhen.Waves == null ? null : zhen.Waves.LastOrDefault();
            return wave == null || wave.Heros == null ? null : wave.Heros.Values.OrderByDescending(e => e.Quality).FirstOrDefault();
        }

        // Shop.json's priceSt "[(from,to,price),...]" for the n-th (0-based) purchase of the day.
        static int Price(Call call, string id, int done)
        {
            foreach (JsonElement row in JsonDocument.Parse(Text(call, "Shop.json")).RootElement.EnumerateArray())
            {
                if (row.GetProperty("_id").GetString() != id) continue;
                foreach (string range in row.GetProperty("priceSt").GetString().Split(new[] { "[(", "),(", ")]" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] p = range.Split(',');
                    if (done + 1 >= int.Parse(p[0]) && done + 1 <= int.Parse(p[1])) return int.Parse(p[2]);
                }
            }
            throw new Refusal("今日次数已用完");
        }
    }

    /// <summary>A role's state in the other fight modes (kept with the role, not sent).</summary>
    public class ModesState
    {
        public string Day;
        public List<JjcLog> ArenaLog = new List<JjcLog>();
        public List<Boss> Bosses = new List<Boss>();
        public Dictionary<int, List<LiLianCard>> LiLianCards = new Dictionary<int, List<LiLianCard>>();
        public int LiLianPending;
        public Dictionary<int, int> DungeonUsed = new Dictionary<int, int>();
        public int DungeonPending;
        // the floor the tower run in progress started from, and the floor a fight goes on to after a floor's win
        public int TowerStart, TowerNext;
        public Dictionary<int, Plot> Plots = new Dictionary<int, Plot>();
        public Dictionary<int, string> FiefZhen = new Dictionary<int, string>();
        public Dictionary<int, DateTime> Mines = new Dictionary<int, DateTime>();
        public List<FiefLog> FiefLog = new List<FiefLog>();
        public DateTime LastPlunder;
        public int Searches;
        public string Target;
    }

    /// <summary>RewardConfig of a dungeon win</summary>
    [ProtoContract]
    public class DungeonReward
    {
        [ProtoMember(2)] public RoleInfoData roleInfo;
        [ProtoMember(6)] public string Message;
        [ProtoMember(12)] public string Win5Str;
    }

    /// <summary>StrongEnimyCreateConfig as kept; Wire() lays it out as ConfigBaseItem's subtype 112.</summary>
    public class Boss
    {
        public string _id, Name, FinderName, FinderId;
        public int Quality, Level, Coin, Exp;
        public double Life, CurrHealth;
        public long BirthTime;
        public List<TeamerWire> Teamer = new List<TeamerWire>();

        public BossWire Wire()
        {
            return new BossWire
            {
                _id = _id,
                Body = new BossBody
                {
                    Name = Name, Quality = Quality, Level = Level, Coin = Coin, Exp = Exp, CurrHealth = CurrHealth, FinderName = FinderName,
                    FinderId = FinderId, BirthTime = BirthTime, DeadTime = BirthTime + TimeSpan.FromHours(ModesHandlers.BossHours).Ticks,
                    CardsBattle = new BattleWire { Life = Life, Attack = ModesHandlers.BossAttack * Level }, Teamer = Teamer,
                    Drop = new List<DropWire> { new DropWire { DropStForShow = "金币(" + Coin + ");经验(" + Exp + ")" } }
                }
            };
        }
    }

    [ProtoContract]
    public class BossWire
    {
        [ProtoMember(1)] public string _id;
        [ProtoMember(112)] public BossBody Body;
    }

    [ProtoContract]
    public class BossBody
    {
        [ProtoMember(2)] public string Name;
        [ProtoMember(3)] public int Quality;
        [ProtoMember(4)] public int Level;
        [ProtoMember(5)] public int Coin;
        [ProtoMember(6)] public int Exp;
        [ProtoMember(7)] public long DeadTime;
        [ProtoMember(8)] public double CurrHealth;
        [ProtoMember(10)] public string FinderName;
        [ProtoMember(11)] public long BirthTime;
        [ProtoMember(12)] public string FinderId;
        [ProtoMember(13)] public List<DropWire> Drop;
        [ProtoMember(15)] public BattleWire CardsBattle;
        [ProtoMember(17)] public List<TeamerWire> Teamer;
    }

    /// <summary>CardsBattleConfig</summary>
    [ProtoContract]
    public class BattleWire
    {
        [ProtoMember(1)] public double Attack;
        [ProtoMember(4)] public double Life;
    }

    /// <summary>DropForEnemyConfig: what the killing blow pays</summary>
    [ProtoContract]
    public class DropWire
    {
        [ProtoMember(2)] public string DropStForShow;
    }

    /// <summary>TeamerRole</summary>
    [ProtoContract]
    public class TeamerWire
    {
        [ProtoMember(1)] public string RoleId;
        [ProtoMember(2)] public string RoleName;
        [ProtoMember(3)] public int AttackNum;
        [ProtoMember(4)] public int AttackHp;
        [ProtoMember(5)] public string HeadId;
    }

    /// <summary>JjcRole</summary>
    [ProtoContract]
    public class JjcRoleWire
    {
        [ProtoMember(1)] public string _id;
        [ProtoMember(2)] public string Nick;
        [ProtoMember(3)] public int Level;
        [ProtoMember(4)] public int jjcRank;
        [ProtoMember(5)] public int Fighting;
        [ProtoMember(6)] public int TalentLevel;
        [ProtoMember(8)] public HeroCard headCard;
        [ProtoMember(9)] public Dictionary<int, HeroCard> DefaultZhen;
    }

    /// <summary>JjcLogConfig</summary>
    [ProtoContract]
    public class JjcLog
    {
        [ProtoMember(1)] public string FromPlayerId;
        [ProtoMember(2)] public string Nick;
        [ProtoMember(3)] public string ToNick;
        [ProtoMember(4)] public HeroCard HeadCard;
        [ProtoMember(5)] public HeroCard ToHeadCard;
        [ProtoMember(6)] public DateTime InsertDate;
        [ProtoMember(7)] public int winNum;
    }

    /// <summary>JjcSaveConfig</summary>
    [ProtoContract]
    public class JjcSave
    {
        [ProtoMember(1)] public string mRoleID;
        [ProtoMember(2)] public string thisRoleID;
        [ProtoMember(3)] public int winNum;
        [ProtoMember(4)] public int Revenge;
        [ProtoMember(5)] public string Nick;
    }

    /// <summary>ZhenConfig of a trial stage: ConfigBaseItem's _id with the subtype (102) fields in Body.</summary>
    [ProtoContract]
    public class LiLianZhen
    {
        [ProtoMember(1)] public string _id;
        [ProtoMember(102)] public LiLianZhenBody Body;
    }

    [ProtoContract]
    public class LiLianZhenBody
    {
        [ProtoMember(2)] public int Chapter;
        [ProtoMember(3)] public int Stage;
        [ProtoMember(4)] public List<Wave> Waves;
        [ProtoMember(6)] public int Coin;
        [ProtoMember(9)] public string NPCid;
        [ProtoMember(10)] public string Name;
        [ProtoMember(15)] public int Lilian;
        [ProtoMember(17)] public StageDrop Drop;
        [ProtoMember(24)] public Dictionary<int, string> MoreInfos;
    }

    /// <summary>LiLianCardInfoConfig: ConfigBaseItem's _id with the subtype (122) fields in Body.</summary>
    [ProtoContract]
    public class LiLianCard
    {
        [ProtoMember(1)] public string _id;
        [ProtoMember(122)] public LiLianCardBody Body;
    }

    [ProtoContract]
    public class LiLianCardBody
    {
        [ProtoMember(2)] public string Card_Id;
        [ProtoMember(3)] public int HP;
        [ProtoMember(4)] public float CD;
        [ProtoMember(5)] public int Position;
        [ProtoMember(6)] public bool UseSKill;
    }

    /// <summary>RoleFiefInfo</summary>
    [ProtoContract]
    public class Plot
    {
        [ProtoMember(1)] public int Leve;
        [ProtoMember(2)] public DateTime HarvestTime;
    }

    /// <summary>RoleFiefConfig</summary>
    [ProtoContract]
    public class FiefWire
    {
        [ProtoMember(1)] public Dictionary<int, Plot> RoleFiefInfoDic = new Dictionary<int, Plot>();
        [ProtoMember(2)] public FiefWave DefaultZhen;
        [ProtoMember(3)] public int Num;
        [ProtoMember(4)] public bool IsProtect;
        [ProtoMember(5)] public DateTime LastPlunder;
    }

    /// <summary>FiefWaveConfig</summary>
    [ProtoContract]
    public class FiefWave
    {
        [ProtoMember(1)] public Dictionary<int, string> Heros = new Dictionary<int, string>();
    }

    /// <summary>HarvestConfig</summary>
    [ProtoContract]
    public class HarvestWire
    {
        [ProtoMember(1)] public int HarvestCoin;
        [ProtoMember(2)] public int HarvestDiamond;
        [ProtoMember(3)] public int HarvestAnimal;
        [ProtoMember(4)] public Plot CurRoleFiefInfo;
        [ProtoMember(5)] public CountyWire CurCountyFiefInfo;
    }

    /// <summary>RoleFiefUpgrade</summary>
    [ProtoContract]
    public class FiefUpgrade
    {
        [ProtoMember(1)] public int Which;
        [ProtoMember(2)] public int CoinOrDiamond;
    }

    /// <summary>GetRoleFief</summary>
    [ProtoContract]
    public class GetRoleFiefWire
    {
        [ProtoMember(1)] public RoleData role;
        [ProtoMember(2)] public FiefWire RoleFief;
        [ProtoMember(3)] public HarvestWire Reward;
        [ProtoMember(4)] public int Coin;
        [ProtoMember(5)] public int Num;
    }

    /// <summary>FiefBattleInfo</summary>
    [ProtoContract]
    public class FiefBattle
    {
        [ProtoMember(1)] public int winNum;
        [ProtoMember(2)] public int Num;
        [ProtoMember(3)] public string thisRoleID;
        [ProtoMember(4)] public int Revenge;
    }

    /// <summary>FiefLogConfig</summary>
    [ProtoContract]
    public class FiefLog
    {
        [ProtoMember(1)] public string FromPlayerId;
        [ProtoMember(2)] public string Name;
        [ProtoMember(3)] public int TalentLevel;
        [ProtoMember(4)] public int RobbedCoin;
        [ProtoMember(5)] public int RobbedDiamond;
        [ProtoMember(6)] public int RobbedAnimal;
        [ProtoMember(7)] public FiefWave DefaultZhen;
        [ProtoMember(8)] public List<HeroCard> Bag;
    }

    /// <summary>CountyFiefConfig</summary>
    [ProtoContract]
    public class CountyListWire
    {
        [ProtoMember(1)] public Dictionary<int, CountyWire> CountyFiefInfoDic = new Dictionary<int, CountyWire>();
    }

    /// <summary>CountyFiefInfo</summary>
    [ProtoContract]
    public class CountyWire
    {
        [ProtoMember(1)] public string Name;
        [ProtoMember(2)] public int Level;
        [ProtoMember(3)] public string PlayerId;
        [ProtoMember(4)] public RoleData role;
        [ProtoMember(5)] public FiefWave DefaultZhen;
        [ProtoMember(6)] public DateTime HarvestTime;
    }
}
