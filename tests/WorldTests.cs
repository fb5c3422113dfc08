// The "GamePlay" world: enemies, story, the side missions, cars and the map, and the mission rules they rest on.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Inactive objects must be found through Host.AllObjects, since tests assert that objects are
/// inactive; Go throws when no object has the name.
/// </summary>
public class WorldTests
{
    static GameObject Go(string name) { return Host.AllObjects().First(o => o.name == name); }
    static bool Active(string name) { return Go(name).activeInHierarchy; }
    /// <summary>
    /// Start clears prefs, so Money counts from 0 in each test and each paid mission here adds 500.
    /// </summary>
    static int Money { get { return PlayerPrefs.GetInt("Money"); } }
    /// <summary>
    /// Duplicate texts are kept, so repeated pop-ups can be counted.
    /// </summary>
    static string[] Pops() { return Object.FindObjectsOfType<FloatingText>().Select(f => f.FloatText.text).ToArray(); }

    /// <summary>The game with the story done up to `mission` saved; in hero form when hero.</summary>
    static void Resume(int mission, bool hero = true)
    {
        Play.Start();
        // Mission is written after Start's first load, so GamePlay is loaded again to pick up the
        // saved progress, and 0.1 s passes before anything else runs.
        PlayerPrefs.SetInt("Mission", mission);
        SceneManager.LoadScene("GamePlay");
        Host.Run(0.1f);
        if (hero) Play.Do("call GameManager.SuitUpToggle");
    }

    /// <summary>Steps into a side mission's trigger and takes it.</summary>
    static void Take(string mission)
    {
        Play.Do("goto " + mission);
        Play.Do("click MissionStartButton");
    }

    [Fact]
    public void EnemySeesChasesAndIsLockedOn_SpawnerAdds_BossIntroRoars()
    {
        Play.Start();
        // Enemy1 is taken before the player moves, so the same object is tracked throughout. Two
        // seconds near EnemySpot are enough for it to lock on and come within 3 units.
        GameObject enemy = Go("Enemy1");
        Play.Do("goto EnemySpot");
        Host.Run(2);
        Assert.True(enemy.GetComponent<EnemyAI>().LockOn.activeSelf);
        Assert.True(Vector3.Distance(enemy.transform.position, Go("Player").transform.position) < 3);
        // Nine seconds later the spawner holds exactly one minion, and Crowd1 animates with a
        // Style from 1 to 6.
        Host.Run(9);
        GameObject minion = Assert.Single(Go("MinionsSpawner").GetComponent<MinionsSpawner>().Spawns);
        Assert.Equal(0, minion.transform.position.y, 0.01f);  // on the ground
        Assert.InRange(Go("Crowd1").GetComponent<Animator>().GetInteger("Style"), 1, 6);
        // After 31 s at Crowd1, the enemy must get more than 2 units closer to (0, 0, 70) within
        // one more second.
        Play.Do("goto Crowd1");
        Host.Run(31);
        float far = Vector3.Distance(enemy.transform.position, new Vector3(0, 0, 70));
        Host.Run(1);
        Assert.True(Vector3.Distance(enemy.transform.position, new Vector3(0, 0, 70)) < far - 2);

        // HelpButton starts the story mission, so StoryPoint plays the boss intro: the boss roars,
        // its line pops up and the game camera is switched off.
        Play.Do("click HelpButton");
        Play.Do("goto StoryPoint");
        Host.Run(2);
        Assert.True(Go("Boss").GetComponent<EnemyAI>().RoarEffect);
        Assert.Contains("Nobody stops me!", Pops());
        Assert.False(GameManager.Instance.Cam.enabled);
        // The log is cleared so that only lines from the added BossAnimation's first 0.1 s are
        // checked for exceptions.
        Play.Log.Clear();
        Go("Enemy1").AddComponent<BossAnimation>();           // enabled while this intro runs: no intro of its own
        Host.Run(0.1f);
        Assert.DoesNotContain(Play.Log, l => l.Contains("Exception"));
    }

    [Fact]
    public void StoryMissionStartsCompletesSavesAndRearms()
    {
        Play.Start();
        Play.Do("click HelpButton");
        Assert.Equal("Meet your contact at the marked point", Go("Dailoge").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Equal("no active object Stall", Play.Do("goto Stall"));  // the stall opens with its mission
        // Reaching StoryPoint completes mission 1 at once: progress is saved as 1, 500 is paid and
        // the point is hidden. The next HelpButton opens the stall with its mission text.
        Play.Do("goto StoryPoint");
        Assert.Equal(1, PlayerPrefs.GetInt("Mission"));
        Assert.Equal(500, Money);
        Assert.False(Active("StoryPoint"));
        Play.Do("click HelpButton");
        Assert.True(Active("Stall"));
        Assert.Equal("Visit the stall", Go("StoryMissionInfotxt").GetComponent<TMPro.TextMeshProUGUI>().text);
    }

    [Fact]
    public void Story_TheFifthSuitsUp_FinalLineSideMissionsAndTheToggleAfterAReload()
    {
        // Before the fifth mission, neither the side missions nor the suit toggle are shown, and
        // reaching SuitUpPoint switches to hero form.
        Resume(4, false);
        Assert.False(Active("SideMissions") || Active("SuitToggleButton"));
        Play.Do("click HelpButton");
        Play.Do("goto SuitUpPoint");
        Assert.False(GameManager.Instance.isHuman);
        Play.Do("click HelpButton");
        Assert.Equal("The city is yours: help its people", Go("Dailoge").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.True(Active("SideMissions"));
        // Restart and a 1 s wait reload the game, and both the side missions and the toggle must
        // come back from the saved progress.
        Play.Do("call UIManager.Restart");
        Play.Do("wait 1");
        Assert.True(Active("SideMissions") && Active("SuitToggleButton"));
    }

    [Fact]
    public void StallVisitCompletesItsStoryMission()
    {
        // With mission 1 saved, reaching the stall completes mission 2: it opens BuyPanel, saves
        // progress as 2, hides the stall and shows the completion panel.
        Resume(1, false);
        Play.Do("click HelpButton");
        Play.Do("goto Stall");
        Assert.True(Active("BuyPanel"));
        Assert.Equal(2, PlayerPrefs.GetInt("Mission"));
        Assert.False(Active("Stall"));
        Assert.True(Active("MissionCompletePanel"));
    }

    [Fact]
    public void BombDefuse_CountsDownPaysAndComesBack()
    {
        Resume(5);
        Take("Bomb1");
        Assert.True(Active("BombPoint1"));
        // One second in, the timer reads 0:29, so the countdown starts at 30 s. Defusing pays 500
        // and clears Helping, and the bomb returns after 21 s.
        Host.Run(1);
        Assert.Equal("0:29", Go("TimerTxt").GetComponent<TMPro.TextMeshProUGUI>().text);
        Play.Do("goto BombPoint1");
        Assert.Equal(500, Money);
        Assert.False(Active("Bomb1"));
        Assert.False(GameManager.Instance.Helping);
        Host.Run(21);
        Assert.True(Active("Bomb1"));
    }

    [Fact]
    public void Missions_RefusedInCivilianFormAndWhileBusy()
    {
        // In civilian form a trigger only shows the suit-up pop-up. The player is then moved to
        // the origin before suiting up and taking Help1.
        Resume(5, false);
        Play.Do("goto Bomb1");
        Assert.False(Active("MissionPanel"));
        Assert.Contains("Suit UP to Start The Mission", Pops());
        GameManager.Instance.Player.transform.position = Vector3.zero;
        Play.Do("call GameManager.SuitUpToggle");
        Take("Help1");
        // While Help1 is in progress, both other triggers refuse, so exactly two busy pop-ups
        // appear.
        foreach (string other in new[] { "Bomb1", "Fire1" })
        {
            Play.Do("goto " + other);
            Assert.False(Active("MissionPanel"));
        }
        Assert.Equal(2, Pops().Count(p => p == "Can't Take 2 At Same Time"));
    }

    [Fact]
    public void BombTimeUpBlowsUpThePlayerOnce()
    {
        Resume(5);
        Take("Bomb1");
        // Letting 31 s pass on the 30 s timer spawns one explosion, kills the player, and hides
        // both the bomb and the timer panel.
        Host.Run(31);
        Assert.Equal(1, Host.AllObjects().Count(o => o.name == "Explosion(Clone)"));
        Assert.True(GameManager.Instance.Player.GetComponent<States>().IsDead);
        Assert.False(Active("Bomb1"));
        Assert.False(Active("TimerPanel"));
    }

    [Fact]
    public void HelpInjured_CarriesToHospitalAndPays()
    {
        Resume(5);
        Take("Help1");
        // Taking Help1 shows both hospitals and parents Injured1 to the player's PickUpPoint.
        // Reaching Hospital2 pays and puts the civilian back under Help1.
        Assert.True(Active("Hospital1") && Active("Hospital2"));
        Assert.Equal(GameManager.Instance.PickUpPoint.transform, Go("Injured1").transform.parent);
        Play.Do("goto Hospital2");
        Assert.Equal(500, Money);
        Assert.False(Active("Help1") || Active("Hospital1"));
        Assert.Equal(Go("Help1").transform, Go("Injured1").transform.parent);
    }

    [Fact]
    public void HelpInjured_TimeUpDropsTheCivilian()
    {
        Resume(5);
        Take("Help1");
        // When the 30 s run out, the civilian returns under Help1 and every carry flag is reset,
        // with nothing paid.
        Host.Run(31);
        Assert.Equal(Go("Help1").transform, Go("Injured1").transform.parent);
        Assert.False(Active("Hospital1") || Active("Help1") || GameManager.Instance.Helping);
        Assert.False(Go("Player").GetComponent<ThirdPersonCharacterController>().CivilianPicked);
        Assert.False(Go("Injured1").GetComponent<Animator>().GetBool("Picked"));
        Assert.Equal(0, Money);
    }

    [Fact]
    public void ThugHunt_KillingAllPaysAndTheReturnedHuntAgain()
    {
        Resume(5);
        // The first hunt pays 500 and hides Thugs1. After 20 s the hunt is back, and a second run
        // brings Money to 1000.
        Hunt();
        Assert.Equal(500, Money);
        Assert.False(Active("Thugs1"));
        Host.Run(20);
        Hunt();
        Assert.Equal(1000, Money);
    }

    /// <summary>Beats up the thugs; when leave, walks out of the area once the completion shows.</summary>
    static void Hunt(bool leave = false)
    {
        Host.Run(1);                                         // a shown hunt hides its thugs 1 s later
        Take("Thugs1");
        // Each thug is reached and hit with Attack held for 0.3 s, then 0.5 s later its Health
        // must be 0. With leave, the loop stops once the completion panel shows, and the player
        // goes to Bomb1, outside the area.
        for (int i = 1; i <= 3; i++)
        {
            Play.Do("goto Thug" + i);
            Play.Do("input Attack 1");
            Host.Run(0.3f);
            Play.Do("input Attack 0");
            Host.Run(0.5f);
            Assert.True(Go("Thug" + i).GetComponent<States>().Health == 0);
            if (leave && Active("MissionCompletePanel"))
            {
                Play.Do("goto Bomb1");
                break;
            }
        }
        // Callers check Money only after these 3 s.
        Host.Run(3);
    }

    [Fact]
    public void ThugHunt_LeavingTheAreaRestartsIt()
    {
        Resume(5);
        Take("Thugs1");
        // Leaving for Bomb1 mid-hunt hides Thugs1 and pops Out Of Mission Area. After 21 s the
        // hunt is offered again with Thug1 not yet shown.
        Play.Do("goto Bomb1");
        Host.Run(0.1f);
        Assert.False(Active("Thugs1"));
        Assert.Contains("Out Of Mission Area", Pops());
        Host.Run(21);
        Assert.True(Active("Thugs1"));
        Assert.False(Active("Thug1"));
        Hunt(true);                                          // leaving once all are beaten still pays
        Assert.Equal(500, Money);
    }

    [Fact]
    public void FireRescue_HoseRescueAndSafePoint()
    {
        Resume(5);
        Take("Fire1");
        // The flame is not playing 0.1 s after the mission is taken. Next to Civilian1 the
        // RescueButton shows, and Rescue followed by SafePoint1 pays 500, hides Fire1 and stops
        // the hose.
        Host.Run(0.1f);
        Assert.False(Go("Flame").GetComponent<ParticleSystem>().isPlaying);
        Play.Do("goto Civilian1");
        Assert.True(Active("RescueButton"));
        Play.Do("call GameManager.Rescue");
        Play.Do("goto SafePoint1");
        Assert.Equal(500, Money);
        Assert.False(Active("Fire1"));
        Assert.False(Go("Hose").GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void Cars_DriveButtonEnterPaysOnceLeave()
    {
        Resume(2, false);
        Play.Do("click HelpButton");
        Play.Do("goto MissionCar");
        Play.Do("wait 0.1");
        // With mission 2 saved and HelpButton pressed, the DriveButton shows within 0.1 s beside
        // MissionCar. Entering the car saves mission 3 and pays 500.
        Assert.True(Active("DriveButton"));
        Play.Do("call GameManager.EnterCar");
        Assert.Equal(500, Money);
        Assert.Equal(3, PlayerPrefs.GetInt("Mission"));
        Assert.False(Active("Player"));
        Vector3 start = Go("MissionCar").transform.position;
        Play.Do("input Vertical 1");
        Host.Run(2);
        Assert.True(Vector3.Distance(start, Go("MissionCar").transform.position) > 2);
        Play.Do("input Vertical 0");
        Host.Run(0.5f);
        // EnterCar toggles, so this second call gets out. After 4.6 s the player stands at height
        // 0, and the third call adds no money.
        Play.Do("call GameManager.EnterCar");
        Assert.True(Active("Player"));
        Host.Run(4.6f);
        Assert.Equal(0, Go("Player").transform.position.y, 0.01f);   // on the ground, not through it
        Play.Do("call GameManager.EnterCar");
        Assert.Equal(500, Money);
    }

    [Fact]
    public void Cars_FastCarKnocksEnemyBack_WaterRestarts()
    {
        Resume(2, false);
        Play.Do("click HelpButton");
        Play.Do("goto MissionCar");
        Play.Do("wait 0.1");
        Play.Do("call GameManager.EnterCar");
        Play.Do("input Vertical 1");
        Host.Run(1);
        Play.Do("goto EnemySpot");
        Host.Run(0.5f);
        // Driving for a second with Vertical held sends Enemy1 into FlyingBack at EnemySpot.
        // Driving into Water then yields a new GameManager.Instance within 5 s.
        Assert.Equal("FlyingBack", Go("Enemy1").GetComponent<Animator>().currentState);
        GameManager first = GameManager.Instance;
        Play.Do("goto Water");
        Host.Run(5);
        Assert.NotSame(first, GameManager.Instance);
    }

    [Fact]
    public void MapMarkersFollowAndFocus()
    {
        Resume(5);
        Host.Run(0.1f);
        Transform icon = Go("Bomb1Marker").transform;
        Assert.True(icon.gameObject.activeSelf);
        // Bomb1Marker sits at local (40, 40, 0) once markers update. Taking Help1 hides it and
        // shows the hospital marker.
        Assert.Equal(new Vector3(40, 40, 0), icon.localPosition);
        Take("Help1");
        Host.Run(0.1f);
        Assert.False(icon.gameObject.activeSelf);
        Assert.True(Go("Hospital1Marker").activeSelf);
    }

    [Fact]
    public void OptimizerChecksEveryGroupByRadius()
    {
        Resume(5);
        Host.Run(1.1f);
        // After 1.1 s at the start, Billboard is off and FreeCar on. Moving to (400, 0, 400) flips
        // both within a second and also turns off Bomb1.
        Assert.False(Active("Billboard"));
        Assert.True(Active("FreeCar"));
        GameManager.Instance.Player.transform.position = new Vector3(400, 0, 400);
        Host.Run(1);
        Assert.True(Active("Billboard"));
        Assert.False(Active("FreeCar") || Active("Bomb1"));
    }

    [Fact]
    public void CarSwitchedOffHidesItsMarker()
    {
        Resume(5);
        Host.Run(0.1f);
        MapMarker marker = Go("FreeCar").GetComponent<MapMarker>();
        GameManager.Instance.Player.transform.position = new Vector3(400, 0, 400);
        Host.Run(1.1f);
        // The MapMarker sits on FreeCar itself, so switching the car off by distance leaves its
        // object inactive, and Hidden is set too.
        Assert.False(marker.gameObject.activeSelf);
        Assert.True(marker.Hidden);
    }
}
