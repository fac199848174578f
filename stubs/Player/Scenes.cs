// Stands in for the Unity player's scenes: for each scene that Application.LoadLevel loads, its root
// objects and the game components on them, as the code implies (GameObject.Find names, tags,
// singletons). Everything else materialises as placeholders when the game looks it up.
using System;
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
            s.Child(start, "Main");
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

        // The battle: "_GameManager" (tag GameManager) with GameManager and the managers its fields
        // name, "TeamAll" (tag Team) holding the four teams, and the main camera with
        // MainCameraManager. Heroes, their seats and the current enemy team are set by the game.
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
            GameObject camera = s.Root("Main Camera", "MainCamera");
            s.Add(camera, "Camera");
            s.Add(camera, "MainCameraManager");
            GameObject teams = s.Root("TeamAll", "Team");
            Component[] enemies = new Component[3];
            s.Add(s.Child(teams, "PlayerTeam"), "TeamManager");
            for (int i = 0; i < 3; i++) enemies[i] = s.Add(s.Child(teams, "EnemyTeam" + (i + 1)), "TeamManager");
            s.Wire();
            foreach (Component c in s.All("TeamMainManager")) s.Set(c, "EnemyTeamsManagers", enemies);
            s.Activate();
        }
    }
}
