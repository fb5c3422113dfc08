// The small scenes ("Splash", "MainMenu", the arena, the race track, the Transporter's mission scene)
// and the arena, race and Transporter parts of "GamePlay".
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public static partial class Scenes
{
    // Where the modes lie in the world, away from the city round the origin.
    static readonly Vector3 ArenaCenter = new Vector3(0, 0, 600);
    static readonly Vector3 TrackOrigin = new Vector3(600, 0, 0);
    static readonly Vector3 MissionOrigin = new Vector3(-600, 0, 0);
    static readonly Vector3 TransporterPos = new Vector3(30, 1.5f, -30);
    const int RaceCarCount = 3;

    static void BuildSplash()
    {
        Fill(Add<Splash>(Obj("Splash")), Obj("Canvas").transform);   // LoadingText
    }

    // Play, More and Rate are buttons wired in the Inspector: `call MainMenu.Play`, ...
    static void BuildMainMenu()
    {
        MainMenu menu = Add<MainMenu>(Obj("MainMenu"));
        menu.More = "https://example.com/more-apps";
        menu.Rate = "https://example.com/rate";
        Fill(menu, Obj("Canvas").transform);
        menu.LoadingPanel.SetActive(false);
    }

    /// <summary>The arena, race and Transporter parts of "GamePlay"; GamePlay() calls it last.</summary>
    static void BuildModes(Transform canvas)
    {
        // Arena. Its Fight, Retry and BackToCity buttons are Inspector-wired: `call ArenaModeManager.StartFight false`...
        ArenaModeManager arena = Add<ArenaModeManager>(Obj("ArenaModeManager"));
        arena.ArenaName = ArenaName;
        arena.ArenaGround = Obj("ArenaGround", null, ArenaCenter);
        arena.ArenaPlayerPosition = ArenaCenter + new Vector3(0, 0, -4);
        arena.enemySpawnPosition = ArenaCenter + new Vector3(0, 0, 4);
        arena.RewardMoney = 1000;
        arena.AI = EnemyPrefab("ArenaEnemy");                  // calm until Fight's countdown ends
        arena.AI.Calm = true;
        arena.AI.PatrollingOrigin = arena.enemySpawnPosition;
        arena.GamePlayPanel = gamePlayPanel;
        arena.Map = mapObject;
        arena.Tutorial = tutorial;
        arena.audio = Add<AudioSource>(arena.gameObject);
        FillArt(arena);
        Transform arenaUI = Obj("ArenaUI", canvas).transform;
        arena.Timer = Countdown("ArenaTimer", arenaUI);
        Fill(arena, arenaUI);                                   // BattleArenaPanel, BattleCompletePanel, BattleReporttxt
        Obj("ArenaInfo", arena.BattleArenaPanel.transform).SetActive(false);   // its child 0: the mode info
        arena.BattleReporttxt.transform.SetParent(arena.BattleCompletePanel.transform, false);
        arena.BattleArenaPanel.SetActive(false);
        arena.BattleCompletePanel.SetActive(false);

        // Race. Start, ResetRace and BackToCity are Inspector-wired: `call RaceModeManager.StartRace false`...
        RaceModeManager race = Add<RaceModeManager>(Obj("RaceModeManager"));
        race.RaceTrackName = RaceTrackName;
        race.RewardMoney = 2000;
        race.GamePlayPanel = gamePlayPanel;
        race.Map = mapObject;
        race.Tutorial = tutorial;
        race.AnimationPos = arena.ArenaGround;                  // RaceCars sets its first car here
        race.audio = Add<AudioSource>(race.gameObject);
        FillArt(race);
        Transform raceUI = Obj("RaceUI", canvas).transform;
        race.Timer = Countdown("RaceTimer", raceUI);
        Fill(race, raceUI);                                     // RaceTrackPanel, RaceCompletePanel, PositionPanel
        Obj("RaceInfo", race.RaceTrackPanel.transform).SetActive(false);
        race.PositionText = new TextMeshProUGUI[RaceCarCount];
        for (int i = 0; i < RaceCarCount; i++)
        {
            race.PositionText[i] = Label("Standing" + (i + 1), race.RaceCompletePanel.transform);
            Label("Position" + (i + 1), race.PositionPanel.transform);
        }
        race.RaceTrackPanel.SetActive(false);
        race.RaceCompletePanel.SetActive(false);
        race.PositionPanel.SetActive(false);

        PositionManager positions = Add<PositionManager>(Obj("PositionManager"));
        Add<AudioSource>(positions.gameObject);
        positions.Race = false;                                 // no race until RaceStart
        positions.PositionPanelParent = race.PositionPanel;
        positions.lapstxt = Label("Laps", race.PositionPanel.transform);
        FillArt(positions);

        // Transporter: carries the player into the mission scene; comes back 60 s after use.
        GameObject gate = Box("Transporter", environment.transform, TransporterPos, new Vector3(3, 3, 3), true);
        Transporter transporter = Add<Transporter>(gate);
        transporter.SceneName = MissionSceneName;
        transporter.PlayerPosition = MissionOrigin + new Vector3(0, 1, 0);
        transporter.Story = false;
        Add<MapMarker>(gate);
    }

    /// <summary>A countdown label with the Animator the managers switch off and on.</summary>
    static TextMeshProUGUI Countdown(string name, Transform parent)
    {
        TextMeshProUGUI t = Label(name, parent);
        Add<Animator>(t.gameObject);
        t.gameObject.SetActive(false);
        return t;
    }

    static void BuildArena()
    {
        Box("ArenaFloor", null, ArenaCenter + new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60));
    }

    // A square track: four checkpoints (the "Waypoints Container" the AI cars follow too) and the
    // grid of RaceCars; car 1 is the male player's, car 2 the female's (PlayerPrefs "Character").
    static void BuildRaceTrack()
    {
        Box("TrackFloor", null, TrackOrigin + new Vector3(40, -0.5f, 40), new Vector3(200, 1, 200));
        Transform points = Obj("Waypoints Container", null, TrackOrigin).transform;
        Vector3[] corners = { new Vector3(0, 0.5f, 80), new Vector3(80, 0.5f, 80), new Vector3(80, 0.5f, 0), new Vector3(0, 0.5f, 0) };
        for (int i = 0; i < corners.Length; i++)
            Add<CheckPoints>(Obj("Checkpoint" + (i + 1), points, corners[i])).Radius = 20;   // > the AI cars' pass radius (15)
        GameObject grid = Obj("RaceCars", null, TrackOrigin);
        Add<RaceCars>(grid);
        for (int i = 0; i < RaceCarCount; i++)
        {
            GameObject car = Box("RaceCar" + (i + 1), grid.transform, new Vector3(i * 4 - 4, 0.5f, -15), new Vector3(2, 1, 4));
            Add<Rigidbody>(car);
            RCC_CarControllerV3 controller = Add<RCC_CarControllerV3>(car);
            controller.canControl = false;
            controller.AIController = true;
            controller.maxspeed = 60;
            Add<RCC_AICarController>(car);
            Add<PositionHandler>(car);
            Add<CarHandler>(car);
            Add<MapMarker>(car);
            Add<Animator>(Obj("Driver" + (i + 1), car.transform));   // CarHandler.Player, shown by ShowPlayer
        }
    }

    static void BuildMission()
    {
        Box("MissionFloor", null, MissionOrigin + new Vector3(0, -0.5f, 0), new Vector3(100, 1, 100));
        GameObject gate = Box("TransporterBack", null, MissionOrigin + new Vector3(10, 1.5f, 0), new Vector3(3, 3, 3), true);
        Transporter back = Add<Transporter>(gate);
        back.Mission = false;
        back.SceneName = MissionSceneName;
        back.TransportBackPosition = TransporterPos + new Vector3(0, 0, 6);
        Add<MapMarker>(gate);
    }
}
