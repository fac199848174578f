// Stands in for the Unity player's scenes: for each scene that Application.LoadLevel loads, its root
// objects and the game components on them, as the code implies (GameObject.Find names, tags,
// singletons). Everything else materialises as placeholders when the game looks it up.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player
{
    static class Scenes
    {
        // The build's SDK (GameStart.SdkTab, an inspector value): --sdk NAME; the default build is NULL.
        public static string Sdk;

        public static void Register()
        {
            Engine.RegisterScene("GameStart", GameStart);
            Engine.RegisterScene("Load", Load);
            Engine.RegisterScene("MainScene", MainScene);
            Engine.RegisterScene("Fight", Fight);
            Engine.RegisterPrefab("DialogBox", DialogBox);
        }

        // The opening cutscene (GuideMananger.Creat_DialogBox): its PassBtn and the four Spine clips
        // that DialogBox.Go and Go2 play in turn.
        static void DialogBox(GameObject go)
        {
            DialogBox box = go.AddComponent<DialogBox>();
            for (int i = 0; i < 4; i++) box.SkeletonAnimations.Add(go.transform.Find("Clip" + i).gameObject.AddComponent<SkeletonAnimation>());
        }

        // GameStart.Awake finds UI_Root (UITool.Init reads its UIRoot, Camera and anchors) and keeps
        // both; UITool.Init finds "Main", where the UI effects live; it must outlive scene loads as
        // UITool keeps it, so it sits under the kept GameStart object.
        static void GameStart()
        {
            Scene s = new Scene("GameStart");
            GameObject uiRoot = s.Root("UI_Root");
            s.Add(uiRoot, "UIRoot");
            s.Add(uiRoot, "AudioSource");
            GameObject start = s.Root("GameStart");
            s.Add(start, "AudioSource");
            GameObject main = s.Child(start, "Main");
            // the draw's result screen (UITool.FindUIEffect) pools ItemObj: its frame colours by quality
            s.Set(s.Add(s.Child(main, "ChouZhuangBei/ItemObj"), "ZhuangBeiItem"), "QulityColors", new List<Color> { Color.white, Color.white, Color.green, Color.blue, Color.magenta, Color.yellow });
            // the trial screen (ExperienceView, hidden until opened): each of its ten chests carries its
            // opening animation, started before a chest is tapped
            GameObject trial = uiRoot.transform.Find("Camera/CenterAnchor/Experience").gameObject;
            for (int i = 0; i < 10; i++) s.Add(trial.transform.Find("ClipView/Panel/Chapter1/Sections/item" + i + "/Sprite0").gameObject, "BoxMoveAnimator");
            trial.SetActive(false);
            // popups that a screen opens from its own buttons (or a chest's animation) and closes with
            // its own close button or mask, never hiding them on opening, start hidden as the prefabs
            // have them (ChallengeView.ShowRecordGO returns while the record shows), as do the guild tabs
            // that GuildView.ShowTab keeps closed, the activity content opened only from them and the donation
            // view that nothing opens (Tab.Contribution)
            foreach (string popup in new[] { "Challenge/Center/Rule", "Challenge/Center/Record", "Experience/Rule", "Experience/Reward", "NationalWar/MyTerritory/Rule",
                "Guild/Tab/Myguild/GuildStore", "Guild/Tab/Myguild/GuildSkill", "Guild/Tab/Myguild/GuildActivity", "Guild/Tab/Myguild/ActivityContent", "Guild/Tab/Myguild/GuildContribution" })
                uiRoot.transform.Find("Camera/CenterAnchor/" + popup).gameObject.SetActive(false);
            // the guild inputs whose label the views take for empty while it shows the prefab's hint
            // (CreatGuildView, SearchGuildView, GuildDesSettingView) start showing it
            string[] hints = { "CreateGuild/Input_Name", "请输入公会名称", "CreateGuild/Input_Description", "公会描述不超过15个字", "SearchGuild/Input_Search", "请输入公会名称" };
            foreach (string guild in new[] { "Guild/Tab/GuildList/", "GuildDetail/Tab/" })
                for (int i = 0; i < hints.Length; i += 2) uiRoot.transform.Find("Camera/CenterAnchor/" + guild + hints[i] + "/Label").GetComponent<UILabel>().text = hints[i + 1];
            uiRoot.transform.Find("Camera/CenterAnchor/Guild/Tab/Myguild/GuildDesSetting/Input_Description/Label").GetComponent<UILabel>().text = hints[3];
            // My Guild's tab toggle starts on, as the prefab has it: the first Show reopens the sub-view whose toggle is on
            uiRoot.transform.Find("Camera/CenterAnchor/Guild/Tab/Myguild/TabBtns/MyGuild").GetComponent<UIToggle>().value = true;
            // like the trial screen, the screens shaped here are hidden until their mediator opens them
            foreach (string screen in new[] { "Challenge", "NationalWar", "Guild", "GuildDetail" })
                uiRoot.transform.Find("Camera/CenterAnchor/" + screen).gameObject.SetActive(false);
            Component gameStart = s.Add(start, "GameStart");
            s.Set(gameStart, "loginPrefab", Resources.Load("UI/Login"));
            if (Sdk != null) s.Set(gameStart, "SdkTab", Enum.Parse(typeof(GameStart.SDKTab), Sdk, true));
            s.Activate();
        }

        // The loading scene: SceneControl does its work from its kept object; the progress bar is UI.
        static void Load()
        {
            new Scene("Load").Activate();
        }

        // The city: MainSceneManager with its 13 buildings (Sprites[i] is each building's news badge,
        // its parent the button, or the parent's "Icon" for 1, 3, 5 and 6), the two guide hands
        // (GuideList: battle, store) and the six unlock hints (newGuideList: arena, tower, timed
        // stages, talent, guild, trial).
        static readonly string[] Buildings = { "Battle", "Store", "Mail", "Arena", "Shop", "Talent", "Tower", "Guild", "Closed", "Fief", "TimedStage", "Trial", "NoteLing" };
        static readonly int[] Hints = { 3, 6, 10, 5, 7, 11 };

        static void MainScene()
        {
            Scene s = new Scene("MainScene");
            GameObject root = s.Root("MainScene");
            GameObject camera = s.Child(root, "MainSenceCamera");
            s.Add(camera, "Camera");
            UISprite[] sprites = new UISprite[Buildings.Length];
            for (int i = 0; i < Buildings.Length; i++)
            {
                GameObject building = s.Child(root, "Map/" + Buildings[i]);
                s.Add(building, "BoxCollider");
                if (i == 1 || i == 3 || i == 5 || i == 6) s.Add(s.Child(building, "Icon"), "BoxCollider");
                sprites[i] = (UISprite)s.Add(s.Child(building, "News"), "UISprite");
            }
            GameObject[] guides = { s.Child(root, "Map/Battle/Guide"), s.Child(root, "Map/Store/Guide") };
            GameObject[] hints = new GameObject[Hints.Length];
            for (int i = 0; i < Hints.Length; i++) hints[i] = s.Child(root, "Map/" + Buildings[Hints[i]] + "/NewGuide");
            Component manager = s.Add(root, "MainSceneManager");
            s.Set(manager, "Sprites", sprites);
            s.Set(manager, "GuideList", guides);
            s.Set(manager, "newGuideList", hints);
            foreach (GameObject go in guides) go.SetActive(false);
            foreach (GameObject go in hints) go.SetActive(false);
            s.Activate();
        }

        // The battle: "_GameManager" (tag GameManager) with GameManager, SkillBiSha (its Awake takes
        // the GameManager beside it), FightWinManager and the managers its fields name; "TeamAll" (tag Team) holding
        // the player's team and three enemy waves, each with its TalentSkillManager and six seats;
        // the main camera with MainCameraManager. Heroes and targets are set by the game.
        static void Fight()
        {
            Scene s = new Scene("Fight");
            s.Runtime("HeroManager", "RoleData", "TeamManager", "SeatManager");
            s.Alias("PlayerTeamManager", "PlayerTeam");
            s.Alias("EnemyTeamManager1", "EnemyTeam1");
            s.Alias("EnemyTeamManager2", "EnemyTeam2");
            s.Alias("EnemyTeamManager3", "EnemyTeam3");
            s.Alias("Team", "TeamAll");

            GameObject gm = s.Root("_GameManager", "GameManager");
            s.Add(gm, "GameManager");
            s.Add(gm, "SkillBiSha");
            // Nothing creates the battle-result reporter that every win calls as FightWinManager.Instance.
            s.Add(gm, "FightWinManager");
            GameObject camera = s.Root("Main Camera", "MainCamera");
            s.Add(camera, "Camera");
            s.Add(camera, "MainCameraManager");
            GameObject teams = s.Root("TeamAll", "Team");
            Component[] enemies = new Component[3];
            List<Component[]> seats = new List<Component[]>();
            for (int i = 0; i < 4; i++)
            {
                GameObject team = s.Child(teams, i == 0 ? "PlayerTeam" : "EnemyTeam" + i);
                s.Add(team, "TalentSkillManager");
                Component[] six = new Component[6];
                for (int n = 0; n < 6; n++) six[n] = s.Add(s.Child(team, "Seat" + (n + 1), i == 0 ? "Player" : "Enemy"), "SeatManager");
                seats.Add(six);
                Component manager = s.Add(team, "TeamManager");
                if (i > 0) enemies[i - 1] = manager;
            }
            s.Wire();
            foreach (Component c in s.All("TeamMainManager")) s.Set(c, "EnemyTeamsManagers", enemies);
            for (int i = 0; i < seats.Count; i++) Formation(s, seats[i], i == 0 ? -1 : 1);
            foreach (Component c in s.All("SetShowGame")) DemoFight(s, c);
            foreach (Component c in s.All("MyPoolManager")) Pools(s, c);
            foreach (Component c in s.All("newBattleWin")) ResultScreen(s, c);
            s.Activate();
        }

        // The pools MyPoolManager preloads: the floating damage numbers, plain and critical.
        static void Pools(Scene s, Component pools)
        {
            string[] names = { "FlashLabel", "CriLabel" };
            List<GameObject> prefabs = new List<GameObject>();
            foreach (string name in names) prefabs.Add((GameObject)Resources.Load("Fight/" + name));
            s.Set(pools, "MyPreGameObjects", prefabs);
            s.Set(pools, "MyPrePoolNames", new List<string>(names));
            s.Set(pools, "MyNums", new List<int> { 10, 5 });
            s.Set(pools, "MyParents", new List<GameObject> { pools.gameObject, pools.gameObject });
            s.Set(pools, "MyScale", new List<Vector3> { Vector3.one, Vector3.one });
        }

        // The result screen's three stars, six drop chests and the lose screen's four links.
        static void ResultScreen(Scene s, Component win)
        {
            s.Set(win, "Starts", Children(s, win.gameObject, "Stars/Star", 3));
            GameObject[] chests = Children(s, win.gameObject, "Treasures/Treasure", 6);
            s.Set(win, "Treasures", chests);
            // each chest's frame colour by the card's show value (0 to 5)
            foreach (GameObject chest in chests)
                s.Set(chest.GetComponent("Treasure"), "MyColors", new[] { Color.white, Color.white, Color.green, Color.blue, Color.magenta, Color.yellow });
            s.Set(win, "Items", Children(s, win.gameObject, "FailGameObject/Item", 4));
        }

        static GameObject[] Children(Scene s, GameObject parent, string path, int count)
        {
            GameObject[] children = new GameObject[count];
            for (int i = 0; i < count; i++) children[i] = s.Child(parent, path + i);
            return children;
        }

        // Two lines of three: seats 1-3 and 4-6, front to back; the fronts (1 and 4) fight and cover
        // each other; a fallen front is refilled from the middle, the middle from the back. The
        // player's team stands left of the centre facing right (side -1), the enemy waves right of
        // it: fronts 8 from the centre, 6 between places in a line (the walk keeps a middle
        // within 6.5 of its front, a back within 8 of its middle), the lines 4 apart.
        static void Formation(Scene s, Component[] seat, int side)
        {
            if (Array.IndexOf(seat, null) >= 0) return;
            for (int n = 0; n < 6; n++)
            {
                Component front = seat[n / 3 * 3], middle = seat[n / 3 * 3 + 1], back = seat[n / 3 * 3 + 2];
                int place = n % 3;
                seat[n].transform.localPosition = new Vector3(side * (8 + 6 * place), n < 3 ? 2 : -2, 0);
                s.Set(seat[n], "SeatNum", n + 1);
                s.Set(seat[n], "Row", n / 3 + 1);
                s.Set(seat[n], "FightSeat", place == 0);
                s.Set(seat[n], "Middle", place == 1);
                s.Set(seat[n], "Back", place == 2);
                s.Set(seat[n], "HeadSeat", front);
                s.Set(seat[n], "MiddleSeat", place < 2 ? middle : null);
                s.Set(seat[n], "BackSeat", back);
                if (place == 0) s.Set(seat[n], "OtherFightSeat", seat[3 - n]);
                foreach (string own in new[] { "Root", "GameObject", "Transform" }) s.Set(seat[n], own, null);
            }
        }

        // The demo fight's inspector values (SetShowGame): three heroes against one wave of three,
        // with their quality-1 stats from ResControl's Cards.json.
        static void DemoFight(Scene s, Component show)
        {
            s.Set(show, "MyHeroNum", 3);
            s.Set(show, "MyEnemyHeroNum", 3);
            s.Fill(show, "MyHeroSeats", 1, 4, 2);
            s.Fill(show, "MyHeroId", "10001", "10002", "10003");
            s.Fill(show, "MyHeroCharacter", 0, 1, 2);
            s.Fill(show, "MyHeroQulity", 1, 1, 1);
            s.Fill(show, "MyHeroAtk", 60f, 55f, 40f);
            s.Fill(show, "MyHeroMethod", 48f, 44f, 32f);
            s.Fill(show, "MyHeroLife", 600f, 520f, 450f);
            s.Fill(show, "MyHeroDefense", 24f, 22f, 16f);
            s.Fill(show, "MyHeroAttackTime", 2f, 1.6f, 2f);
            s.Fill(show, "MyHeroSkillEffect", "1,1,2,120", "1,1,2,120", "1,1,0,120");
            s.Fill(show, "MyHeroSkillType", 2, 2, 0);
            s.Fill(show, "MyEnemySeats", 1, 4, 2);
            s.Fill(show, "MyEnemyId", "10008", "10009", "10010");
            s.Fill(show, "MyEnemyName", "黄巾兵", "黄巾弓手", "张角");
            s.Fill(show, "MyEnemyCharacter", 0, 1, 2);
            s.Fill(show, "MyEnemyQulity", 1, 1, 1);
            s.Fill(show, "MyEnemyAtk", 30f, 28f, 56.2f);
            s.Fill(show, "MyEnemyMethod", 24f, 22.4f, 45f);
            s.Fill(show, "MyEnemyLife", 300f, 260f, 875f);
            s.Fill(show, "MyEnemyDefense", 12f, 11.2f, 22.5f);
            s.Fill(show, "MyEnemyAttackTmie", 2f, 1.6f, 2f);
            s.Fill(show, "MyEnemySkillEffect", "1,1,2,120", "1,1,2,120", "1,1,0,140");
            s.Fill(show, "MyEnemySkillType", 2, 2, 0);
            s.Fill(show, "MyEnemyScale", Vector3.one, Vector3.one, Vector3.one);
            foreach (string side in new[] { "MyHero", "MyEnemy" })
            {
                s.Fill(show, side + "Hit", 20f, 20f, 20f);
                s.Fill(show, side + "Dodge", 10f, 10f, 10f);
                s.Fill(show, side + "Crit", 20f, 20f, 20f);
                s.Fill(show, side + "CritHit", 1.5f, 1.5f, 1.5f);
                s.Fill(show, side + "SkillCd", 8, 8, 8);
                s.Fill(show, side + "SkillTarget", 1, 1, 1);
                s.Fill(show, side + "SkillData1", 120, 120, 120);
                s.Fill(show, side + "SkillFactor", 1.3f, 1.3f, 1.3f);
            }
            s.Fill(show, "MyHeroAntiknock", 20f, 20f, 20f);
            s.Fill(show, "MyEenmyAntiknock", 20f, 20f, 20f);
        }
    }
}
