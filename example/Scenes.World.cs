// The world of the "GamePlay" scene: story and side missions, hospitals, cars, water and enemies.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public static partial class Scenes
{
    static void BuildWorld(Transform canvas)
    {
        Transform world = Obj("World").transform;

        // Story: MissionManager starts StoryMissionParent's children in order, one line each, and
        // after the last shows the final line and the side missions. The suit-up is the fifth, as
        // MissionManager shows the suit toggle from saved progress 5 on.
        MissionManager mm = Add<MissionManager>(Obj("MissionManager"));
        mm.StoryMissionParent = Obj("StoryMissions", world);
        mm.Dailoge = Label("Dailoge", canvas);
        mm.Dailogues = new[] { "Meet your contact at the marked point", "Visit the stall", "Take the car",
            "Go to the lookout", "Suit up at the marked point", "The city is yours: help its people" };
        Transform story = mm.StoryMissionParent.transform;
        Add<StorySmallMissions>(Zone("StoryPoint", story, new Vector3(-20, 0, -20), 4)).Story = true;
        Add<Stall>(Zone("Stall", story, new Vector3(-40, 0, -20), 4));        // the shop, which closes its mission
        GameObject carMission = Obj("CarMission", story, new Vector3(-20, 0, -40));
        Add<MapMarker>(carMission);
        Car("MissionCar", carMission.transform, Vector3.zero);
        Add<StorySmallMissions>(Zone("Lookout", story, new Vector3(20, 0, -40), 4));
        Add<StorySmallMissions>(Zone("SuitUpPoint", story, new Vector3(0, 0, -20), 4)).Suit = true;
        for (int i = 0; i < story.childCount; i++) story.GetChild(i).gameObject.SetActive(false);

        // What the first story mission brings in (GameManager.Story): a boss with its intro and roar.
        GameObject storyWorld = Obj("StoryWorld", world);
        gm.Story = storyWorld;
        GameObject boss = Enemy("Boss", storyWorld.transform, new Vector3(30, 0, 55), 180);
        boss.GetComponent<EnemyAI>().Boss = true;
        // Its intro plays the enemy's "Shout", whose event roars (AnimationSoundHandler.MonsterRoar).
        Add<BossAnimation>(boss).Dailogue = "Nobody stops me!";
        storyWorld.SetActive(false);

        // Enemies about the city, a minions spawner and a crowd member.
        Enemy("Enemy1", world, new Vector3(0, 0, 70), 180);
        Obj("EnemySpot", world, new Vector3(0, 0, 64));
        GameObject spawner = Obj("MinionsSpawner", world, new Vector3(-55, 0, 55));
        Add<NavMeshAgent>(spawner);
        MinionsSpawner ms = Add<MinionsSpawner>(spawner);
        ms.SpawnAI = enemyAI;
        ms.SpawnRadius = 5;
        ms.SpawnTime = 10;
        ms.Spawns = new List<GameObject>();
        GameObject crowd = Obj("Crowd1", world, new Vector3(10, 0, -55));
        Add<Animator>(crowd);
        Add<Crowd>(crowd);

        // Water restarts the scene; hospitals show while an injured civilian is carried.
        Add<WaterHandler>(Box("Water", world, new Vector3(-60, -1, -60), new Vector3(10, 2, 10), true));
        gm.Hospital = Obj("Hospitals", world);
        for (int i = 1; i <= 2; i++)
        {
            GameObject h = Zone("Hospital" + i, gm.Hospital.transform, new Vector3(40, 0, -20 * i), 4);
            Add<Hospital>(h);
            h.SetActive(false);
        }

        // Side missions, one group per kind, under the optimizer; shown when the story is over.
        GameObject side = Obj("SideMissions", world);
        gm.OtherMission = side;
        Add<MissionOptimizer>(side);

        BombDefuse bomb = Add<BombDefuse>(Mission("Bomb1", Obj("BombMissions", side.transform).transform, new Vector3(20, 0, 20)));
        bomb.MissionInfo = "Defuse the bomb before it blows";
        bomb.TimeCount = 30;
        bomb.ReactiveTime = 20;
        GameObject point = Zone("BombPoint1", bomb.transform, new Vector3(15, 0, 15), 3);
        bomb.Bomb = Add<BombDefusePoint>(point);
        point.SetActive(false);

        HelpInjured help = Add<HelpInjured>(Mission("Help1", Obj("HelpMissions", side.transform).transform, new Vector3(-20, 0, 20)));
        help.MissionInfo = "Carry the injured to a hospital";
        help.TimeCount = 30;
        help.ReactiveTime = 20;
        help.Civilian = Person("Injured1", help.transform, Vector3.zero);
        Add<Rigidbody>(help.Civilian).constraints = RigidbodyConstraints.FreezeRotation;

        gm.ThugHunterMissionsParent = Obj("ThugMissions", side.transform);
        ThugHunt hunt = Add<ThugHunt>(Mission("Thugs1", gm.ThugHunterMissionsParent.transform, new Vector3(60, 0, 30)));
        hunt.MissionInfo = "Beat up the thugs";
        hunt.MissionRadiusArea = 25;
        hunt.ReactiveTime = 20;
        hunt.Thugs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            hunt.Thugs[i] = Enemy("Thug" + (i + 1), hunt.transform, new Vector3(3 * i - 3, 0, 4), 180);
            hunt.Thugs[i].GetComponent<States>().Health = hunt.Thugs[i].GetComponent<States>().maxHealth = 10;
            hunt.Thugs[i].SetActive(false);
        }

        FireRescue fire = Add<FireRescue>(Mission("Fire1", Obj("FireMissions", side.transform).transform, new Vector3(-50, 0, 10)));
        fire.MissionInfo = "Put out the fire and save the civilian";
        fire.ReactiveTime = 20;
        GameObject flames = Box("Flames1", fire.transform, new Vector3(0, 0, 7), new Vector3(2, 4, 2));
        Add<ExtinguishableFire>(flames);
        Add<ParticleSystem>(Obj("Flame", flames.transform));
        GameObject civilian = Person("Civilian1", fire.transform, new Vector3(8, 0, 0));
        Add<SphereCollider>(civilian).isTrigger = true;
        Add<Rigidbody>(civilian).isKinematic = true;
        FireRescueCivilian rescued = Add<FireRescueCivilian>(civilian);
        rescued.SafePoint = Obj("SafePoint1", fire.transform, new Vector3(-12, 0, -12));
        Add<MapMarker>(rescued.SafePoint);
        // The hose under the player: its particles put fires out through ParticleCollision.
        GameObject hose = Obj("Hose", player.transform, new Vector3(0, 1, 0.5f));
        Add<ParticleSystem>(hose).playOnAwake = false;
        Add<ParticleCollision>(hose);

        // Plain objects the optimizer switches by distance: the free car, and a far billboard in
        // the last group.
        Car("FreeCar", Obj("Cars", side.transform).transform, new Vector3(-40, 0, -40));
        Add<MapMarker>(Obj("Billboard", Obj("Props", side.transform).transform, new Vector3(400, 0, 400)));
        side.SetActive(false);
    }

    /// <summary>An object with a trigger box of the given size and a map marker.</summary>
    static GameObject Zone(string name, Transform parent, Vector3 pos, float size)
    {
        GameObject go = Box(name, parent, pos, new Vector3(size, 4, size), true);
        Add<MapMarker>(go);
        return go;
    }

    /// <summary>A side mission's trigger zone, with the beacon particles its script stops.</summary>
    static GameObject Mission(string name, Transform parent, Vector3 pos)
    {
        GameObject go = Zone(name, parent, pos, 4);
        Add<ParticleSystem>(go);
        return go;
    }

    /// <summary>A civilian who can stand on the ground and be picked up.</summary>
    static GameObject Person(string name, Transform parent, Vector3 pos)
    {
        GameObject go = Box(name, parent, pos, new Vector3(0.5f, 2, 0.5f));
        go.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        Add<Animator>(go);
        return go;
    }

    /// <summary>A drivable car with its driver model, tagged "Car".</summary>
    static GameObject Car(string name, Transform parent, Vector3 pos)
    {
        GameObject car = Box(name, parent, pos, new Vector3(2, 1.5f, 4));
        car.GetComponent<BoxCollider>().center = new Vector3(0, 0.75f, 0);
        car.tag = "Car";
        BoxCollider reach = Add<BoxCollider>(car);
        reach.isTrigger = true;
        reach.size = new Vector3(5, 3, 6);
        Add<Rigidbody>(car);
        Add<RCC_CarControllerV3>(car);
        Add<MapMarker>(car);
        Add<CarHandler>(car);
        Add<CollisionHandler>(car);
        Add<Animator>(Obj("Driver", car.transform));
        return car;
    }

    /// <summary>A copy of the enemy prefab, facing yaw degrees.</summary>
    static GameObject Enemy(string name, Transform parent, Vector3 pos, float yaw)
    {
        GameObject e = Object.Instantiate(enemyPrefab);
        e.name = name;
        e.transform.SetParent(parent, false);
        e.transform.localPosition = pos;
        e.transform.localRotation = Quaternion.Euler(0, yaw, 0);
        e.GetComponent<EnemyAI>().PatrollingOrigin = e.transform.position;
        return e;
    }
}
