// The core of the "GamePlay" scene: managers, UI, the player, the camera rig, the map and prefabs.
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityStandardAssets.Cameras;

public static partial class Scenes
{
    // Core references for Scenes.World.cs (S2b) and Scenes.Small.cs (S1), all set by GamePlay()
    // before it calls BuildWorld(canvas) and BuildModes(canvas). Effect and enemy prefabs are on gm
    // (gm.SmallExplosion, gm.Explosion, gm.ExplosionBig, gm.WebShoot, gm.MonsterRoar, gm.Detect...).
    static GameManager gm;              // object "GameManager"; S2b sets gm.Hospital, Story, OtherMission, ThugHunterMissionsParent
    static UIManager ui;                // on the HUD canvas object "Canvas"
    static StatesManager states;        // object "StatesManager"
    static TutorialManager tutorial;    // object "TutorialManager" (for ArenaModeManager/RaceModeManager.Tutorial)
    static Transform canvas;            // "Canvas" (= ui.transform): parent for panels and buttons
    static GameObject gamePlayPanel;    // "GamePlayPanel" under canvas: the HUD (for Arena/RaceModeManager.GamePlayPanel)
    static GameObject mapObject;        // "Map" under canvas, with MapCanvasController (for Arena/RaceModeManager.Map)
    static MapCanvasController map;     // mapObject's MapCanvasController
    static GameObject player;           // "Player", tag "Player", layer PlayerLayer
    static FreeLookCam cam;             // rig "FreeLookCam" (FreeLookCam + RCC_Camera) > "Pivot" > "Main Camera"
    static Camera mainCamera;           // "Main Camera", tag "MainCamera"
    static GameObject environment;      // "Environment" (gm.Environment): parent for world objects
    static GameObject enemyPrefab;      // Host.Prefab("Enemy"): tag "Enemy", layer EnemyLayer, NavMeshAgent, Animator,
                                        // Attack, States, FieldOfView, EnemyAI, MapMarker, BoxCollider, child "LockOn"
    static EnemyAI enemyAI;             // enemyPrefab's EnemyAI (for ArenaModeManager.AI, MinionsSpawner.SpawnAI)
    const int PlayerLayer = 8, EnemyLayer = 9;

    /// <summary>Set before loading "GamePlay" (the start's argument step-tutorial) to build the
    /// tutorial in its step-by-step mode (steps on game events, TutorialManager.Instance set)
    /// instead of all-in-one.</summary>
    public static bool StepTutorial;

    static void GamePlay()
    {
        gm = Add<GameManager>(Obj("GameManager"));
        environment = Obj("Environment");
        gm.Environment = environment;
        Obj("RCCInstance");                                     // GameManager destroys it 0.2 s in
        Box("Ground", null, new Vector3(0, -0.5f, 0), new Vector3(4000, 1, 4000));
        TimeManager sun = Add<TimeManager>(Obj("Directional Light"));
        sun.Light = new[] { new Vector3(50, -30, 0), new Vector3(40, 120, 0) };
        GameObject music = Obj("Music");                       // background music, kept through scene loads
        Add<AudioSource>(music);
        Add<DontDestroy>(music);
        Add<FlyDemo>(Obj("Bird", Obj("BirdNest", environment.transform, new Vector3(5, 8, 5)).transform)).Height = 2;

        states = Add<StatesManager>(Obj("StatesManager"));
        states.UpdatedHealth = 10;
        states.UpdatedStamina = 10;
        states.UpdatedStrenght = 2;
        states.RewardedCapsules = 3;
        Add<SkinManager>(Obj("SkinManager"));
        GameObject ads = Obj("Ads");
        Add<AdsReward>(ads);
        Add<UnityAdsHelper>(ads);
        Add<AdsHandler>(ads);
        Add<PurchasingScript>(Obj("Purchasing"));

        BuildUI();
        BuildPlayer();
        BuildCamera();
        BuildPrefabs();
        BuildMenu();

        gm.Map = map;
        gm.Cam = cam;
        gm.CarsInputs = Add<RCC_DashboardInputs>(ui.CarControls);
        gm.CarsButton = Add<RCC_MobileButtons>(ui.CarControls);
        FillArt(gm);

        BuildWorld(canvas);
        BuildModes(canvas);
    }

    /// <summary>Sets every null public Sprite, AudioClip and Material field of c to blank art.</summary>
    static void FillArt(Component c)
    {
        foreach (var f in c.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance))
        {
            if (f.GetValue(c) != null) continue;
            if (f.FieldType == typeof(Sprite)) f.SetValue(c, Blank());
            else if (f.FieldType == typeof(AudioClip)) f.SetValue(c, Clip());
            else if (f.FieldType == typeof(Material)) f.SetValue(c, Mat());
        }
    }

    static void Under(Transform parent, params Component[] items)
    {
        foreach (Component c in items) c.transform.SetParent(parent, false);
    }

    static void Hide(params GameObject[] items)
    {
        foreach (GameObject go in items) go.SetActive(false);
    }

    // The HUD canvas: UIManager's panels, buttons and labels, the map, fading, tutorial.
    static void BuildUI()
    {
        GameObject cv = Obj("Canvas");
        canvas = cv.transform;
        ui = Add<UIManager>(cv);
        gamePlayPanel = Obj("GamePlayPanel", canvas);
        ui.PopUpText = FloatingTextPrefab("PopUpText");
        ui.PopUpText2 = FloatingTextPrefab("PopUpText2");
        ui.HelpButtonSprites = new[] { Blank(), Blank() };
        Fill(ui, gamePlayPanel.transform);
        // Overlays live on the canvas itself, so they show whatever the HUD does.
        foreach (GameObject panel in new[] { ui.PausePanel, ui.MissionCompletePanel, ui.MissionPanel, ui.StoryyMissionPanel,
            ui.LoadingPanel, ui.TimerPanel, ui.CapuslesPanel, ui.BuyPanel, ui.NoVideoPanel, ui.MsgPanel, ui.IAP })
            panel.transform.SetParent(canvas, false);
        Under(ui.MissionPanel.transform, ui.MissionStartButton, ui.MissionInfoTxt);
        Under(ui.StoryyMissionPanel.transform, ui.StoryMissionInfotxt);
        Under(ui.LoadingPanel.transform, ui.LoadingSlider, ui.LoadingText);
        Under(ui.TimerPanel.transform, ui.TimerTxt);
        Under(ui.PausePanel.transform, ui.CityButton.transform, ui.ArenaButton.transform, ui.RaceModeButton.transform, ui.ModeAnimationBtn.transform);
        ui.RewardMoneytxt = new[] { Label("RewardMoneytxt", ui.MissionCompletePanel.transform) };
        Label("MsgText", ui.MsgPanel.transform);
        foreach (Button b in new[] { ui.DoubleJumpBuyButton, ui.WebShootsBuyButton, ui.SwingBuyButton })
            Label(b.name + "Text", b.transform, "Buy");
        // SkinManager reads this label while the button is hidden (human form): it is on the button
        // itself, which GetComponentInChildren always searches.
        Add<TextMeshProUGUI>(ui.SkinBuyButton.gameObject);
        Add<Animator>(ui.HelpButton.gameObject);
        Add<Image>(ui.Joystick);
        Add<Image>(Obj("Knob", Add<Image>(Obj("Stick", ui.Joystick.transform)).transform));
        foreach (string stat in new[] { "Speed", "Stamina", "Health", "Strength" })
            Add<Button>(Obj("Upgrade" + stat, ui.UpdatedButtons.transform));
        Add<Image>(ui.SpecialAttackButton);
        Add<Button>(ui.SpecialAttackButton);
        SpecialAttackHandler special = Add<SpecialAttackHandler>(ui.SpecialAttackButton);
        special.Fill = Add<Image>(Obj("SpecialAttackFill", ui.SpecialAttackButton.transform));
        special.Fill.fillAmount = 0;
        foreach (GameObject go in new[] { ui.SwingButton, ui.WebshootButton, ui.Jump, ui.Attack, ui.Swing, ui.Web })
            Add<Image>(go);

        // The mission-complete panel's ad loading bar and double-money button.
        AutoDisableObjectAdCall adCall = Add<AutoDisableObjectAdCall>(ui.MissionCompletePanel);
        adCall.LoadingText = Label("AdLoadingText", ui.MissionCompletePanel.transform);
        adCall.Loadingbar = Add<Slider>(Obj("AdLoadingBar", ui.MissionCompletePanel.transform));
        Fill(adCall, ui.MissionCompletePanel.transform);        // Loading, DoubleButton, HelpPanel
        Under(adCall.Loading.transform, adCall.Loadingbar, adCall.LoadingText);
        Add<Image>(adCall.DoubleButton);
        Add<Button>(adCall.DoubleButton);
        Hide(adCall.Loading, adCall.HelpPanel);
        // Its close button, wired in the Inspector in Unity: `click MissionCloseButton`.
        Button close = Add<Button>(Obj("MissionCloseButton", ui.MissionCompletePanel.transform));
        Add<Image>(close.gameObject);
        close.onClick.AddListener(() => ui.MissionCompletePanel.SetActive(false));

        Hide(ui.PausePanel, ui.MissionCompletePanel, ui.MissionPanel, ui.StoryyMissionPanel, ui.LoadingPanel, ui.TimerPanel,
            ui.CapuslesPanel, ui.BuyPanel, ui.NoVideoPanel, ui.MsgPanel, ui.IAP, ui.CarControls, ui.SpecialAttackButton,
            ui.SwingButton, ui.WebshootButton, ui.RescueButton.gameObject, ui.DriveButton.gameObject,
            ui.SuitToggleButton.gameObject, ui.Lock, ui.LockAnim);

        // The radar map, its camera following the player from above.
        mapObject = Obj("Map", canvas);
        map = Add<MapCanvasController>(mapObject);
        gm.MapFollow = Add<UnityStandardAssets.Utility.SmoothFollow>(Obj("MapCamera"));
        Add<Camera>(gm.MapFollow.gameObject);

        Fading fading = Add<Fading>(Obj("Fading", canvas));
        fading.FadeImage = Add<Image>(fading.gameObject);

        // Tutorial: each step's focus mark sits on the control it points at.
        tutorial = Add<TutorialManager>(Obj("TutorialManager"));
        tutorial.isTutorial = true;
        tutorial.allInOne = !StepTutorial;
        Fill(tutorial, canvas);                                 // TutoialBlackPanel, TutorialPanel, TutorialMsg
        Under(tutorial.TutorialPanel.transform, tutorial.TutorialMsg, ui.TutorialButton, ui.TutorialSkipButton);
        tutorial.TutorialFocus = new[] { Obj("FocusMove", ui.Joystick.transform), Obj("FocusJump", ui.Jump.transform),
            Obj("FocusAttack", ui.Attack.transform), Obj("FocusHelp", ui.HelpButton.transform) };
        tutorial.Tutorial = new[] { "Move with the joystick", "Tap to jump", "Tap to attack", "Tap for your mission" };
        Hide(tutorial.TutoialBlackPanel, tutorial.TutorialPanel);
        Hide(tutorial.TutorialFocus);
    }

    /// <summary>A floating text prefab: its animator's one state is its life.</summary>
    static FloatingText FloatingTextPrefab(string name)
    {
        GameObject go = Host.Prefab(name);
        FloatingText text = Add<FloatingText>(go);
        text.anim = Add<Animator>(go);
        text.anim.AddState("Float", 1f);
        text.FloatText = Add<TextMeshProUGUI>(go);
        return text;
    }

    // The player: one rig whose animator takes the avatar of the visible model of four.
    static void BuildPlayer()
    {
        player = Obj("Player", null, new Vector3(0, 0, 0));
        player.tag = "Player";
        player.layer = PlayerLayer;
        gm.Player = player;
        Add<Rigidbody>(player).constraints = RigidbodyConstraints.FreezeRotation;
        BoxCollider body = Add<BoxCollider>(player);
        body.center = new Vector3(0, 0.9f, 0);
        body.size = new Vector3(0.6f, 1.8f, 0.6f);
        Animator anim = Add<Animator>(player);
        anim.AddState("Grounded", 1f);
        anim.AddEvent("Grounded", 0.5f, "WalkStep");
        anim.AddState("Attack", 0.6f, new AttackDamage(), new AttackCalm(),
            new TrailEffect { UseTrailEffect = true, RightHand = true, Trail = new System.Collections.Generic.List<GameObject>() });
        anim.AddEvent("Attack", 0.1f, "AttackWosh");
        anim.AddState("SpecialAttack", 1.5f, new AttackDamage { SpecialAttack = true });
        anim.AddEvent("SpecialAttack", 0.5f, "Blast");
        anim.AddState("WebShoot", 0.5f, new WebShoot());
        anim.AddEvent("WebShoot", 0.1f, "WebShoot");
        anim.AddState("Swing", 1f, new JumpForce { FrontForce = 20 });
        anim.AddEvent("Swing", 0.1f, "Voice");
        anim.AddState("Death", 5f);                            // no "Hit" state: a hit never cuts an attack short
        Add<AudioSource>(player);
        FillArt(Add<AnimationSoundHandler>(player));
        States st = Add<States>(player);
        st.Player = true;
        st.maxHealth = 100;
        st.maxStamina = 100;
        st.AttackStaminaDrain = 5;
        Attack attack = Add<Attack>(player);
        attack.AttackRadius = 2;
        attack.CombatLayer = 1 << EnemyLayer;
        Add<ThirdPersonCharacterController>(player);
        Add<ThirdPersonInputController>(player);
        FieldOfView view = Add<FieldOfView>(player);
        view.viewRadius = 10;
        view.viewAngle = 120;
        view.targetMask = 1 << EnemyLayer;
        Add<SpecialAttackParticle>(player).CombatLayer = 1 << EnemyLayer;
        IKHandler ik = Add<IKHandler>(player);
        ik.HeadVisionDistance = 10;
        ik.HeadVisionHeight = 0.2f;
        Add<RootMotion.FinalIK.LookAtIK>(player);

        // The four models, each with its avatar; the hero ones carry the skins on sale.
        gm.Male = Model("Male", "MaleSkin", false);
        gm.Female = Model("Female", "FemaleSkin", false);
        gm.SpiderMan = Model("SpiderMan", "MaleHeroSkin", true);
        gm.SpiderWoman = Model("SpiderWoman", "FemaleHeroSkin", true);
        gm.MaleSkin = gm.Male.transform.GetChild(0).gameObject;
        gm.FemaleSkin = gm.Female.transform.GetChild(0).gameObject;
        gm.MaleHeroSkin = gm.SpiderMan.transform.GetChild(0).gameObject;
        gm.FemaleHeroSkin = gm.SpiderWoman.transform.GetChild(0).gameObject;
        gm.MalePickPoint = Obj("MalePickPoint", player.transform, new Vector3(0, 1.2f, 0.4f));
        gm.FemalePickPoint = Obj("FemalePickPoint", player.transform, new Vector3(0, 1.1f, 0.4f));
        gm.MaleBag = Obj("MaleBag", player.transform, new Vector3(0, 1.2f, -0.3f));
        gm.FemaleBag = Obj("FemaleBag", player.transform, new Vector3(0, 1.1f, -0.3f));
        Hide(gm.MaleBag, gm.FemaleBag);
        gm.DoubleJumpEffect = Add<ParticleSystem>(Obj("DoubleJumpEffect", player.transform));
        gm.WrapEffect = Add<ParticleSystem>(Obj("WrapEffect", player.transform));
    }

    static GameObject Model(string name, string skinName, bool hero)
    {
        GameObject model = Obj(name, player.transform);
        Add<Animator>(model).avatar = new Avatar { name = name + "Avatar" };
        GameObject skin = Obj(skinName, model.transform);
        if (hero)
        {
            Skins s = Add<Skins>(skin);
            s.Name = skinName;
            s.SpiderSkin = Mat();
            s.SpiderSkins = new Texture[s.SkinCost.Length];
            for (int i = 0; i < s.SpiderSkins.Length; i++) s.SpiderSkins[i] = new Texture2D(1, 1) { name = skinName + i };
        }
        model.SetActive(false);
        return model;
    }

    // The camera rig: CameraManager > FreeLookCam (with RCC_Camera) > Pivot > Main Camera > LookAt point.
    // CameraManager follows the rig itself, so it only adds its states (tilt limits, distance, fov).
    static void BuildCamera()
    {
        GameObject manager = Obj("CameraManager");
        GameObject rig = Obj("FreeLookCam", manager.transform);
        cam = Add<FreeLookCam>(rig);
        Add<RCC_Camera>(rig).enabled = false;
        GameObject pivot = Obj("Pivot", rig.transform, new Vector3(0, 2, 0));
        GameObject camera = Obj("Main Camera", pivot.transform, new Vector3(0, -0.5f, -3.5f));
        camera.tag = "MainCamera";
        mainCamera = Add<Camera>(camera);
        Obj("LookAtPoint", camera.transform);
        CameraManager cm = Add<CameraManager>(manager);
        cm.target = rig.transform;
        cm.addDefualtAsNormal = true;
        var list = (System.Collections.Generic.List<CameraState>)typeof(CameraManager)
            .GetField("cameraStates", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(cm);
        list.Add(new CameraState { id = "Aim", minAngle = 10, maxAngle = 40, useDefualtPosition = true, cameraZ = -2, cameraFov = 40 });
        list.Add(new CameraState { id = "Far", minAngle = 15, maxAngle = 60, useDefualtPosition = true, cameraZ = -6, useDefualtFov = true });
    }

    // Prefabs the scripts instantiate: the enemy, the web and its cage, effects.
    static void BuildPrefabs()
    {
        gm.SmallExplosion = Effect("SmallExplosion", 2);
        gm.Explosion = Effect("Explosion", 2);
        gm.ExplosionBig = Effect("ExplosionBig", 3);
        gm.MonsterRoar = Effect("MonsterRoar", 0);
        gm.Detect = Effect("Detect", 0);
        gm.PunchEffect = Effect("PunchEffect", 0);
        gm.ReviveEffect = Effect("ReviveEffect", 0);

        GameObject web = Host.Prefab("WebShoot");
        Rigidbody webBody = Add<Rigidbody>(web);
        webBody.useGravity = false;
        SphereCollider webHit = Add<SphereCollider>(web);
        webHit.isTrigger = true;
        Add<WebShootsEffect>(web).WebCage = Host.Prefab("WebCage");
        gm.WebShoot = web;

        enemyAI = EnemyPrefab("Enemy");
        enemyPrefab = enemyAI.gameObject;
    }

    /// <summary>An enemy prefab: the city's (calm false, patrols where its spawner says) or the arena's.</summary>
    static EnemyAI EnemyPrefab(string name)
    {
        GameObject prefab = Host.Prefab(name);
        prefab.tag = "Enemy";
        prefab.layer = EnemyLayer;
        BoxCollider box = Add<BoxCollider>(prefab);
        box.center = new Vector3(0, 0.9f, 0);
        box.size = new Vector3(0.8f, 1.8f, 0.8f);
        Add<UnityEngine.AI.NavMeshAgent>(prefab);           // speed 3.5, stopping distance 0 (EnemyAI needs < 1)
        Animator anim = Add<Animator>(prefab);
        anim.AddState("Idle", 1f);
        anim.AddEvent("Idle", 0.5f, "MonsterStep");
        anim.AddState("Attack", 1f, new AttackDamage());
        anim.AddEvent("Attack", 0.2f, "MonsterAttackSound");
        anim.AddState("Hit", 0.4f);
        anim.AddState("Death", 5f);
        anim.AddState("FlyingBack", 1.5f);
        anim.AddState("Shout", 2f);
        anim.AddEvent("Shout", 0.5f, "MonsterRoar");
        Add<AudioSource>(prefab);
        FillArt(Add<AnimationSoundHandler>(prefab));
        States st = Add<States>(prefab);
        st.maxHealth = 100;
        st.Health = 100;
        st.maxStamina = 100;
        st.Stamina = 100;
        Attack attack = Add<Attack>(prefab);
        attack.AttackRadius = 1.5f;
        attack.AttackValue = 5;
        attack.CombatLayer = 1 << PlayerLayer;
        FieldOfView view = Add<FieldOfView>(prefab);
        view.viewRadius = 15;
        view.viewAngle = 120;
        view.targetMask = 1 << PlayerLayer;
        EnemyAI ai = Add<EnemyAI>(prefab);
        ai.isHuman = true;
        ai.RandomMoveRadius = 10;
        GameObject lockCanvas = Obj("EnemyCanvas", prefab.transform, new Vector3(0, 2.2f, 0));
        ai.LockOn = Obj("LockOn", lockCanvas.transform);
        ai.LockOn.SetActive(false);
        Add<MapMarker>(prefab).markerSprite = Blank();
        return ai;
    }

    static GameObject Effect(string name, float life)
    {
        GameObject go = Host.Prefab(name);
        Add<ParticleSystem>(go);
        if (life > 0) Add<DecalDestroyer>(go).lifeTime = life;
        return go;
    }

    // The first-load menu: mode choice, then character choice with the paid female unlock.
    static void BuildMenu()
    {
        GameObject menu = Obj("MainMenuCanvas");
        gm.mainMenuCanvas = menu;
        CharacterSelection select = Add<CharacterSelection>(menu);
        select.Modes = true;
        select.isCharacterPurchaseAble = true;
        select.FocusColor = Color.white;
        select.UnfocusColor = Color.gray;
        select.SpiderMan = Color.red;
        select.Male = SelectionModel("MaleModel");
        select.Female = SelectionModel("FemaleModel");
        select.SpiderManMesh = select.Male.GetComponentInChildren<SkinnedMeshRenderer>(true);
        Add<ButtonFunction>(select.Male);
        select.GamePlayPanel = gamePlayPanel;
        select.GamePlayCamera = mainCamera.transform.root.gameObject;
        select.Map = mapObject;
        select.MsgPanel = ui.MsgPanel;
        select.Lock = Obj("FemaleLock", menu.transform);
        select.FemaleCost = Obj("FemaleCost", menu.transform);
        Label("FemaleCostText", select.FemaleCost.transform);
        GameObject selectionCamera = Obj("SelectionCamera", menu.transform, new Vector3(0, 1.5f, -4));
        Add<Camera>(selectionCamera);
        Add<MovementCamera>(selectionCamera).target = select.Male;
        select.SelectionCamera = selectionCamera;
        Fill(select, menu.transform);                           // the panels, Cashtxt, PlayButton, UnlockButton
        Under(select.CharacterSelectionPanel.transform, select.PlayButton.transform, select.UnlockButton.transform);
        Add<Image>(select.PlayButton);
        Add<Button>(select.PlayButton);
        Add<Image>(select.UnlockButton);
        Add<Button>(select.UnlockButton);
        Hide(select.CharacterSelectionPanel, menu);
    }

    static GameObject SelectionModel(string name)
    {
        GameObject model = Obj(name, null, new Vector3(name == "MaleModel" ? -1 : 1, 0, 0));
        Add<Animator>(model);
        SkinnedMeshRenderer mesh = Add<SkinnedMeshRenderer>(Obj(name + "Mesh", model.transform));
        mesh.materials = new[] { Mat() };
        model.SetActive(false);
        return model;
    }
}
