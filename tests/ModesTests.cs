// Start-up and menus, the Transporter, the arena and the race.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test begins with Play.Start, which clears objects and PlayerPrefs. It then drives the game
/// with Play.Do commands and asserts on the text they return, which has the form "Name: active,
/// text \"...\"".
/// </summary>
public class ModesTests
{
    /// <summary>
    /// The Player is looked up again on every read, so the value follows whichever Player exists
    /// after a scene load or move. The distance checks below allow 2 units of slack around the
    /// expected spots.
    /// </summary>
    static Vector3 PlayerAt { get { return GameObject.Find("Player").transform.position; } }

    [Fact]
    public void SplashCountsWhileGamePlayLoadsThenTheFirstLoadShowsTheMenu()
    {
        // Start already runs 0.04 s, so the loading text reads 33% at once. One more second is
        // enough for GamePlay to become the active scene.
        Play.Start("Splash");
        Assert.Equal("LoadingText: active, text \"33%\"", Play.Do("show LoadingText"));
        Play.Do("wait 1");
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        Assert.StartsWith("MainMenuCanvas: active", Play.Do("show MainMenuCanvas"));
        // With prefs cleared, the first load opens on the main menu and records IsMainMenu as 1.
        Assert.Equal("prefs IsMainMenu = 1", Play.Do("show prefs IsMainMenu"));
    }

    [Fact]
    public void MainMenuOpensItsAddressesQuitsOnEscapeAndPlayLoadsTheGame()
    {
        Play.Start("MainMenu");
        // Both RateApp and the Escape quit are checked through Play.Log, where Start sends the
        // game's output. The 0.04 s wait lets the held Escape be read before the log is checked.
        Play.Do("call MainMenu.RateApp");
        Play.Do("input Escape 1");
        Play.Do("wait 0.04");
        Assert.Contains("Application.OpenURL https://example.com/rate", Play.Log);
        Assert.Contains("Application.Quit", Play.Log);
        // Play shows LoadingPanel at once and takes under a second to switch the active scene.
        Play.Do("call MainMenu.Play");
        Assert.StartsWith("LoadingPanel: active", Play.Do("show LoadingPanel"));
        Play.Do("wait 1");
        Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TransporterCarriesThePlayerToItsMissionSceneAndBack()
    {
        Play.Start();
        Play.Do("goto Transporter");
        // Five seconds cover the trip. Afterwards the player stands near (-600, 0, 0) and the
        // Transporter itself is hidden.
        Play.Do("wait 5");
        Assert.Equal("GameManager.Transported = True", Play.Do("show GameManager.Transported"));
        Assert.True(Vector3.Distance(PlayerAt, new Vector3(-600, 0, 0)) < 2);
        Assert.StartsWith("Transporter: inactive", Play.Do("show Transporter"));
        // While the player is transported, the pause menu keeps CityButton hidden. ResumeGame
        // follows each PauseGame so that later steps run unpaused.
        Play.Do("call UIManager.PauseGame");
        Assert.Equal("CityButton: inactive", Play.Do("show CityButton"));
        Play.Do("call UIManager.ResumeGame");
        Play.Do("goto TransporterBack");
        Play.Do("wait 5");
        Assert.Equal("GameManager.Transported = False", Play.Do("show GameManager.Transported"));
        Play.Do("call UIManager.PauseGame");                  // the mode buttons are back in the pause menu
        Assert.Equal("CityButton: active", Play.Do("show CityButton"));
        Play.Do("call UIManager.ResumeGame");
        // The return puts the player near (30, 0, -24) and removes TransporterBack entirely. The
        // Transporter only reappears after a further 60 s.
        Assert.True(Vector3.Distance(PlayerAt, new Vector3(30, 0, -24)) < 2);
        Assert.Equal("no object TransporterBack", Play.Do("show TransporterBack"));
        Play.Do("wait 60");
        Assert.StartsWith("Transporter: active", Play.Do("show Transporter"));
    }

    static States PlayerStates { get { return GameObject.Find("Player").GetComponent<States>(); } }

    // Enters the arena in hero form and counts down to the fight, which the opponent waits for;
    // a saved Strength or Health sets the odds.
    static void Arena(System.Action saved)
    {
        // The saved action runs before the scene loads, so its Strength or Health is in prefs when
        // the game starts. SuitUpToggle comes before EnterArena so the arena is entered in hero
        // form.
        Play.Start("GamePlay", saved);
        Play.Do("call GameManager.SuitUpToggle");
        Play.Do("call ArenaModeManager.EnterArena");
        Play.Do("wait 6");
        Assert.True(Vector3.Distance(PlayerAt, new Vector3(0, 0, 596)) < 2);
        Assert.Equal("ArenaFloor: active", Play.Do("show ArenaFloor"));
        // StartFight false begins a countdown that shows 3, reads Fight..!! at 4.5 s with the
        // player still at maxHealth, and hides the timer 0.5 s later.
        Play.Do("call ArenaModeManager.StartFight false");
        Assert.Equal("ArenaTimer: active, text \"3\"", Play.Do("show ArenaTimer"));
        Play.Do("wait 4.5");
        Assert.Equal("ArenaTimer: active, text \"Fight..!!\"", Play.Do("show ArenaTimer"));
        Assert.Equal(PlayerStates.maxHealth, PlayerStates.Health);
        Play.Do("wait 0.5");
        Assert.Equal("ArenaTimer: inactive, text \"Fight..!!\"", Play.Do("show ArenaTimer"));
        Assert.StartsWith("GamePlayPanel: active", Play.Do("show GamePlayPanel"));
    }

    [Fact]
    public void ArenaFightWonReportsAndPaysThenBackToTheCity()
    {
        // With Strength 100 and Attack held, the fight is expected to end within 10 s as a win
        // worth 1000 Money. Retry then closes the panel and leaves the timer hidden.
        Arena(() => PlayerPrefs.SetInt("Strength", 100));
        Play.Do("input Attack 1");
        Play.Do("wait 10");
        Assert.Equal("BattleReporttxt: active, text \"You Win\"", Play.Do("show BattleReporttxt"));
        Assert.Equal("prefs Money = 1000", Play.Do("show prefs Money"));
        Play.Do("call ArenaModeManager.Retry");
        Play.Do("wait 5");
        Assert.StartsWith("BattleCompletePanel: inactive", Play.Do("show BattleCompletePanel"));
        Assert.Equal("ArenaTimer: inactive, text \"Fight..!!\"", Play.Do("show ArenaTimer"));
        // BackToCity removes the arena floor, puts the player near the origin and re-offers the
        // tutorial.
        Play.Do("call ArenaModeManager.BackToCity");
        Play.Do("wait 3");
        Assert.Equal("no object ArenaFloor", Play.Do("show ArenaFloor"));
        Assert.True(Vector3.Distance(PlayerAt, Vector3.zero) < 2);
        Assert.StartsWith("SwingButton: active", Play.Do("show SwingButton"));
        Assert.Equal("TutorialMsg: active, text \"Move with the joystick\"", Play.Do("show TutorialMsg"));
        Play.Do("click TutorialButton");                      // the re-offered tutorial: one step a press
        Assert.Equal("TutorialMsg: active, text \"Tap to jump\"", Play.Do("show TutorialMsg"));
    }

    [Fact]
    public void Arena_FightLostPaysTenThenTheHealedPlayerFightsTheRetryToAReport()
    {
        // With Health 20 and no attack input, the fight is expected to be lost within 15 s, which
        // pays 10 Money.
        Arena(() => PlayerPrefs.SetInt("Health", 20));
        Play.Do("wait 15");
        Assert.Equal("BattleReporttxt: active, text \"You Loose\"", Play.Do("show BattleReporttxt"));
        Assert.Equal("prefs Money = 10", Play.Do("show prefs Money"));
        // RewardedVideoCapsules must run between the two RegainHealth calls; only the second call
        // leaves the player alive.
        Play.Do("call StatesManager.RegainHealth");          // no capsule left: the panel's ad
        Play.Do("call AdsReward.RewardedVideoCapsules");
        Play.Do("call StatesManager.RegainHealth");
        Assert.False(PlayerStates.IsDead);
        // Retry closes the panel at once and runs a fresh countdown. The second loss adds another
        // 10, taking Money from 10 to 20.
        Play.Do("call ArenaModeManager.Retry");
        Assert.StartsWith("BattleCompletePanel: inactive", Play.Do("show BattleCompletePanel"));
        Play.Do("wait 4.5");                                  // the countdown: the opponent that won is gone
        Assert.Equal(PlayerStates.maxHealth, PlayerStates.Health);
        Play.Do("wait 10.5");
        Assert.Equal("BattleReporttxt: active, text \"You Loose\"", Play.Do("show BattleReporttxt"));
        Assert.Equal("prefs Money = 20", Play.Do("show prefs Money"));
    }

    // Enters the track in hero form and counts down to the start.
    static void Race()
    {
        Play.Start();
        Play.Do("call GameManager.SuitUpToggle");
        Play.Do("call RaceModeManager.EnterRaceTrack");
        Play.Do("wait 4");
        Play.Do("call RaceModeManager.StartRace false");
        Play.Do("wait 5.5");
        Assert.StartsWith("PositionPanel: active", Play.Do("show PositionPanel"));
    }

    static bool Shown(string popUp)
    {
        // True when any FloatingText present shows exactly the given text.
        return Object.FindObjectsOfType<FloatingText>().Any(t => t.FloatText.text == popUp);
    }

    [Fact]
    public void RaceRunsItsLapsShowsStandingsPaysTheFinishOnceAndReturns()
    {
        Race();
        // The lap count is read from PositionManager rather than fixed, so the loop follows the
        // track's setting. Each lap reads lap/laps at its start, visits Checkpoint1 to 4 in order,
        // and expects RaceCar1 in first place after Checkpoint1.
        int laps = PositionManager.Instance.TotalLaps;
        for (int lap = 1; lap <= laps; lap++)
        {
            Assert.Equal("Laps: active, text \"" + lap + "/" + laps + "\"", Play.Do("show Laps"));
            Play.Do("goto Checkpoint1");
            Assert.Equal("Position1: active, text \"RaceCar1\"", Play.Do("show Position1"));
            for (int i = 2; i <= 4; i++) Play.Do("goto Checkpoint" + i);
        }
        Play.Do("wait 2");
        Assert.Equal("Standing1: active, text \"RaceCar1\"", Play.Do("show Standing1"));
        // Finishing first pays 2000, and after ResetRace the lap counter starts again at 1.
        Assert.Equal("prefs Money = 2000", Play.Do("show prefs Money"));
        Play.Do("call RaceModeManager.ResetRace");
        Play.Do("wait 5.5");
        Assert.StartsWith("RaceCompletePanel: inactive", Play.Do("show RaceCompletePanel"));
        Assert.StartsWith("Laps: active, text \"1/", Play.Do("show Laps"));
        // Starting at i = 4 makes the first target 4 % 4 + 1 = 1. With TotalLaps 3, i runs from 4
        // to 12 and visits 1,2,3,4,1,2,3,4,1, ending at the start of the last lap, where the Final
        // Lap pop-up is expected.
        for (int i = 4; i <= PositionManager.Instance.TotalLaps * 4; i++) Play.Do("goto Checkpoint" + (i % 4 + 1));
        Assert.True(Shown("Final Lap"));
        // BackToCity removes the race car, reactivates Player and puts the main camera back at
        // local (0, -0.5, -3.5).
        Play.Do("call RaceModeManager.BackToCity");
        Play.Do("wait 2");
        Assert.Equal("no object RaceCar1", Play.Do("show RaceCar1"));
        Assert.StartsWith("Player: active", Play.Do("show Player"));
        Assert.Equal(new Vector3(0, -0.5f, -3.5f), Camera.main.transform.localPosition);
        Assert.StartsWith("SwingButton: active", Play.Do("show SwingButton"));
    }

    [Fact]
    public void Race_AiCarsAreCreditedWithTheirCheckpoints()
    {
        Race();
        Play.Do("wait 14");                                 // the AI cars pass three corners
        Play.Do("goto Checkpoint1");
        Play.Do("goto Checkpoint2");
        // Two checkpoints reached after the AI cars' 14 s are not enough for first place, which
        // shows the cars' own checkpoints were counted.
        Assert.NotEqual("Position1: active, text \"RaceCar1\"", Play.Do("show Position1"));
    }
}
