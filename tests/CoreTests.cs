// The "GamePlay" core: mode and character, player form, on foot, combat, progression, ads, store, skins, tutorial, screens and cameras, with the money and store rules.
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test starts the game through Play.Start, sometimes with a callback that seeds PlayerPrefs.
/// It then drives play with Play.Do commands ("call", "click", "input", "wait", "goto", "touch",
/// "show") and checks objects, prefs, the Play.Log lines and component fields.
/// </summary>
public class CoreTests
{
    /// <summary>
    /// Takes the first object from Host.AllObjects with exactly this name. LINQ's First throws
    /// InvalidOperationException when nothing matches, so asking for an absent object fails the
    /// test instead of giving null.
    /// </summary>
    static GameObject Go(string name) { return Host.AllObjects().First(o => o.name == name); }
    /// <summary>
    /// Uses activeInHierarchy, so an object whose own flag is on still counts as inactive when a
    /// parent is off.
    /// </summary>
    static bool Active(string name) { return Go(name).activeInHierarchy; }
    /// <summary>
    /// Returns the command's reply, which the assertions match in forms such as "Name: active, text
    /// \"...\"", "Name: inactive, value 1" or "no object Name".
    /// </summary>
    static string Show(string what) { return Play.Do("show " + what); }
    /// <summary>
    /// The assertions treat a key that was never written as 0, for example the unlock and skill
    /// prefs checked after a refused purchase.
    /// </summary>
    static int Pref(string key) { return PlayerPrefs.GetInt(key); }
    /// <summary>
    /// Looked up again on every access, so after a scene restart these follow the new GameManager's
    /// player rather than the destroyed one.
    /// </summary>
    static GameObject Player { get { return GameManager.Instance.Player; } }
    static States PlayerStates { get { return Player.GetComponent<States>(); } }

    /// <summary>
    /// Holds the button at 1 for 0.02 s of play time and then sets it back to 0, giving one press
    /// and release instead of a held button.
    /// </summary>
    static void Press(string button)
    {
        Play.Do("input " + button + " 1");
        Play.Do("wait 0.02");
        Play.Do("input " + button + " 0");
    }

    /// <summary>A copy of the enemy prefab at pos, facing the player at the origin; a calm one does not hit back.</summary>
    static States Enemy(Vector3 pos, bool calm = false)
    {
        // Euler(0, 180, 0) turns the clone's forward to -z. Every caller places it on the +z side
        // of the player, so it faces back toward them.
        GameObject e = Object.Instantiate(ArenaModeManager.Instance.AI.gameObject, pos, Quaternion.Euler(0, 180, 0));
        e.GetComponent<EnemyAI>().Calm = calm;
        return e.GetComponent<States>();
    }

    [Fact]
    public void ModeAndCharacter_FemaleBoughtThenPlayed()
    {
        // Seeding 3000 and finding $500 after the unlock means the female character costs 2500.
        Play.Start("GamePlay", () => PlayerPrefs.SetInt("Money", 3000));
        Play.Do("call CharacterSelection.ModeSelect 1");
        Assert.StartsWith("CharacterSelectionPanel: active", Show("CharacterSelectionPanel"));
        Play.Do("call CharacterSelection.FemaleSelect");
        Assert.StartsWith("UnlockButton: active", Show("UnlockButton"));
        Play.Do("call CharacterSelection.FemaleUnlock");
        Assert.Equal("MsgText: active, text \"Congratulations You Unlock New Character\"", Show("MsgText"));
        Assert.Equal(2, Pref("Character"));
        Assert.Equal("Cashtxt: active, text \"$500\"", Show("Cashtxt"));
        Play.Do("call CharacterSelection.Back");
        Assert.StartsWith("ModeSelectionPanel: active", Show("ModeSelectionPanel"));
        Play.Do("call CharacterSelection.ModeSelect 1");
        Play.Do("call CharacterSelection.GameStart");
        // GameStart switches models with a delay. At 1.9 s the player is human but not yet female;
        // by 2.1 s the female model is active.
        Play.Do("wait 1.9");
        Assert.True(GameManager.Instance.isHuman && !GameManager.Instance.isFemale);
        Play.Do("wait 0.2");
        Assert.True(GameManager.Instance.isFemale && Active("Female"));
        // The selection scene's model is gone once play has started.
        Assert.Equal("no object MaleModel", Show("MaleModel"));
        Play.Do("wait 2.5");
        Assert.False(Fading.Instance.FadeImage.enabled);    // faded back in
    }

    [Fact]
    public void SuitUpSwapsModelJumpButtonsAndSkins()
    {
        Play.Start();
        // SuitUpToggle flips between forms: the first call gives the hero model, hero skin, swing
        // button and jump power 15, and the second call goes back to the plain Male model with
        // power 8.
        Play.Do("call GameManager.SuitUpToggle");
        Assert.True(Active("SpiderMan") && !Active("Male") && Active("MaleHeroSkin") && Active("SwingButton"));
        Assert.Equal("ThirdPersonCharacterController.m_JumpPower = 15", Show("ThirdPersonCharacterController.m_JumpPower"));
        Assert.Equal(GameManager.Instance.HeroSprite, UIManager.Instance.StatesImage.sprite);
        Assert.Equal("SpiderManAvatar", Player.GetComponent<Animator>().avatar.name);
        // The suit-up spawns a SmallExplosion clone; the camera test finds it gone 2.1 s after a
        // suit-up.
        Assert.StartsWith("SmallExplosion(Clone): active", Show("SmallExplosion(Clone)"));
        Play.Do("call GameManager.SuitUpToggle");
        Assert.True(Active("Male") && !Active("SpiderMan") && !Active("SwingButton"));
        Assert.Equal(8, Player.GetComponent<ThirdPersonCharacterController>().m_JumpPower);
    }

    [Fact]
    public void WalkJumpDoubleJumpSwingAndWebCage()
    {
        // Both skills are granted through prefs before the scene is built, so no purchase is
        // needed to test them.
        Play.Start("GamePlay", () => { PlayerPrefs.SetInt("CanDoubleJump", 1); PlayerPrefs.SetInt("CanWebShoots", 1); });
        Rigidbody body = Player.GetComponent<Rigidbody>();
        Play.Do("input Vertical 1");
        Play.Do("wait 1");
        Play.Do("input Vertical 0");
        // One second of forward input carries the player more than 4 units along +z from the
        // start.
        Assert.True(Player.transform.position.z > 4);
        Press("Jump");
        Play.Do("wait 0.3");
        // At 0.3 s the player is airborne and the rise has slowed below 7, so a second jump can be
        // told apart by upward speed back above 7.
        Assert.True(Player.transform.position.y > 1 && body.velocity.y < 7);
        Press("Jump");
        Assert.True(body.velocity.y > 7 && GameManager.Instance.DoubleJumpEffect.isPlaying);
        Play.Do("wait 0.3");
        Press("Jump");
        Assert.True(body.velocity.y < 7);                    // once per air time
        Play.Do("wait 3");

        Play.Do("call GameManager.SuitUpToggle");
        // As the hero, Swing pressed 0.2 s after a jump lifts upward speed above 13, well over the
        // double jump's 7.
        Press("Jump");
        Play.Do("wait 0.2");
        Press("Swing");
        Assert.True(body.velocity.y > 13);
        Play.Do("wait 0.2");
        Press("Swing");
        Assert.True(body.velocity.y < 13);                   // tier 0: one swing per air time
        Play.Do("wait 4");

        // Not calm, 6 units ahead along +z, the direction walked earlier, so the web shot forward
        // can reach it.
        States enemy = Enemy(Player.transform.position + new Vector3(0, 0, 6));
        Press("Web");
        Play.Do("wait 0.3");
        Assert.True(enemy.GetComponent<EnemyAI>().WebHit);
        // The web cage is attached as the enemy's newest child, so it is the last one.
        Assert.Equal("WebCage(Clone)", enemy.transform.GetChild(enemy.transform.childCount - 1).name);
        Play.Do("wait 5");
        // By 5 s the web has worn off: both flags are clear and the collider and field of view are
        // enabled again.
        Assert.False(enemy.GetComponent<EnemyAI>().WebHit || enemy.GetComponent<Animator>().GetBool("WebHit"));
        Assert.True(enemy.GetComponent<BoxCollider>().enabled && enemy.GetComponent<FieldOfView>().enabled);
        Play.Do("wait 2");
        Assert.False(enemy.GetComponent<EnemyAI>().WebHit);   // one press, one web
    }

    [Fact]
    public void AttackPopsDamage_SpecialAttack_DeathOfEnemyAndPlayer()
    {
        Play.Start();
        // A calm enemy 1.5 units ahead takes hits without striking back, so the player's numbers
        // change only through the player's own actions.
        States enemy = Enemy(new Vector3(0, 0, 1.5f), true);
        Press("Attack");
        // One attack takes 10 of the enemy's 100 health, pops a "10" text and costs 5 of the
        // player's 100 stamina.
        Assert.Equal(90, enemy.Health);
        Assert.Contains("10", Object.FindObjectsOfType<FloatingText>().Select(f => f.FloatText.text));
        Assert.Equal(95, PlayerStates.Stamina);
        Play.Do("wait 0.7");
        // The special attack button appears within 0.7 s of the first hit.
        Assert.StartsWith("SpecialAttackButton: active", Show("SpecialAttackButton"));
        Play.Do("call GameManager.SpecialAttack");
        // The special attack deals 50: health goes from 90 to 40, and straight afterwards the
        // button reports it is not interactable.
        Assert.Equal(40, enemy.Health);
        Assert.Equal("SpecialAttackButton is not interactable", Play.Do("click SpecialAttackButton"));
        Play.Do("wait 1.1");
        Assert.StartsWith("Explosion(Clone): active", Show("Explosion(Clone)"));
        // Within 1.1 s an Explosion clone exists and the enemy's animator is in FlyingBack.
        Assert.Equal("FlyingBack", enemy.GetComponent<Animator>().currentState);
        Play.Do("wait 1");
        // Health 5 makes the next 10-damage attack lethal.
        enemy.Health = 5;
        Press("Attack");
        Play.Do("wait 0.5");                                 // Hit, then Death
        Assert.Equal("Death", enemy.GetComponent<Animator>().currentState);
        Play.Do("wait 1.9");
        // IsDead turns true between 1.9 s and 2.1 s after the 0.5 s wait, so about 2.4 to 2.6 s
        // after the press.
        Assert.False(enemy.IsDead);
        Play.Do("wait 0.2");
        Assert.True(enemy.IsDead);

        // Kept to detect the restart: a destroyed engine object converts to false, so !first
        // becomes true once the old instance is gone.
        GameManager first = GameManager.Instance;
        // 1000 damage is far above the player's health, killing them; within 4.5 s the scene
        // reloads with a live player.
        PlayerStates.Damage(1000, null);
        Assert.True(PlayerStates.IsDead);
        Play.Do("wait 4.5");
        Assert.True(!first && !PlayerStates.IsDead);         // the scene restarted
    }

    [Fact]
    public void Combat_KnockedBackEnemyDoesNotStrikeDuringFlyingBack()
    {
        Play.Start();
        // This enemy is not calm, so it may strike; the check is that it does not while knocked
        // back.
        States enemy = Enemy(new Vector3(0, 0, 1.5f));
        Press("Attack");
        Play.Do("wait 0.7");
        Play.Do("call GameManager.SpecialAttack");
        Play.Do("wait 1.1");
        Assert.Equal("FlyingBack", enemy.GetComponent<Animator>().currentState);
        // Health taken at the start of FlyingBack must be unchanged 1.3 s later, while the enemy
        // is still in that state.
        int health = PlayerStates.Health;
        Play.Do("wait 1.3");
        Assert.Equal("FlyingBack", enemy.GetComponent<Animator>().currentState);
        Assert.Equal(health, PlayerStates.Health);
    }

    [Fact]
    public void MoneyPointsUpgradesCapsulesSkills()
    {
        Play.Start();
        // With no points yet, the health upgrade button is hidden.
        Assert.False(Active("UpgradeHealth"));
        // Adding 1500 money also brings 1 point, shown on the gameplay points text.
        Play.Do("call StatesManager.Money 1500");
        Assert.Equal("Moneytxt: active, text \"$1500\"", Show("Moneytxt"));
        Assert.Equal("PointstxtOnGameplay: active, text \"1\"", Show("PointstxtOnGameplay"));
        // UpdateStates is what makes the upgrade button appear for the new point.
        Play.Do("call StatesManager.UpdateStates");
        Assert.True(Active("UpgradeHealth"));
        // Spending the point raises Health from 100 to 110, in both the pref and the bar, and
        // shows level 1.
        Play.Do("call StatesManager.UpdateHealth");
        Assert.Equal(110, Pref("Health"));
        Assert.Equal(110, UIManager.Instance.PlayerHealthBar.value);
        Assert.Equal("Healthtxt: active, text \"1\"", Show("Healthtxt"));
        Assert.False(Active("UpgradeHealth"));               // no points left

        // Before any capsules are bought, RegainHealth opens the capsule panel and pauses with
        // timeScale 0.
        Play.Do("call StatesManager.RegainHealth");
        Assert.True(Active("CapuslesPanel") && Time.timeScale == 0);
        // Capsules cost 200 (1500 to 1300); buying closes the panel and resumes time.
        Play.Do("call StatesManager.BuyCapsules");
        Assert.True(!Active("CapuslesPanel") && Time.timeScale == 1);
        Assert.Equal(1300, Pref("Money"));
        // After 60 damage (110 to 50), one capsule restores the full 110 and leaves 2.
        PlayerStates.Damage(60, null);
        Play.Do("call StatesManager.RegainHealth");
        Assert.Equal(110, PlayerStates.Health);
        Assert.Equal("HealthCapsules: active, text \"2\"", Show("HealthCapsules"));

        Play.Do("call StatesManager.BuyDoubeJump");
        Assert.Equal(1, Pref("CanDoubleJump"));
        Assert.Equal("DoubleJumpBuyButtonText: active, text \"Learned\"", Show("DoubleJumpBuyButtonText"));
        // Money is topped up by 1000 before swinging is bought.
        Play.Do("call StatesManager.Money 1000");
        Play.Do("call StatesManager.BuySwinging");
        Assert.Equal(1, Pref("Swinging"));
        Assert.Equal("SwingCostTxt: active, text \"$2000\"", Show("SwingCostTxt"));

        // Draining all 100 stamina sets the input controller's Drained flag; RefillCheat clears it
        // and fills the bar to 100.
        PlayerStates.StaminaDrain(100);
        Assert.True(Player.GetComponent<ThirdPersonInputController>().Drained);
        Play.Do("call StatesManager.RefillCheat");
        Assert.False(Player.GetComponent<ThirdPersonInputController>().Drained);
        Assert.Equal(100, UIManager.Instance.PlayerStaminaBar.value);
    }

    [Fact]
    public void AdsRefillPayDoubleAndLoadingBar()
    {
        Play.Start();
        // The rewards stack: 3 capsules, then 1000 money, then the double reward takes it to 2000.
        Play.Do("call AdsReward.RewardedVideoCapsules");
        Assert.Equal("HealthCapsules: active, text \"3\"", Show("HealthCapsules"));
        Play.Do("call AdsReward.RewardedVideoMoney");
        Assert.Equal(1000, Pref("Money"));
        Play.Do("call AdsReward.RewardedVideoMoneyDouble");
        Assert.Equal(2000, Pref("Money"));
        // MissionComplete shows the $2000 reward, logs a video ad load and shows Loading until the
        // bar reaches 1 within 2.5 s.
        Play.Do("call UIManager.MissionComplete");
        Assert.Equal("RewardMoneytxt: active, text \"$2000\"", Show("RewardMoneytxt"));
        Assert.Contains("Advertisement.Load: video", Play.Log);
        Assert.True(Active("Loading"));
        Play.Do("wait 2.5");
        Assert.Equal("AdLoadingBar: inactive, value 1", Show("AdLoadingBar"));
        Assert.False(Active("Loading"));
        Play.Do("click MissionCloseButton");
        Assert.False(Active("MissionCompletePanel"));
        Play.Do("call UIManager.MissionComplete");             // the next completion loads its ad again
        // Counting the log lines shows one load for each of the two completions.
        Assert.Equal(2, Play.Log.Count(l => l == "Advertisement.Load: video"));
        Assert.True(Active("Loading"));
    }

    [Fact]
    public void StoreInitialisesAnswersUnpaidAndGrantsApprovedGoods()
    {
        Play.Start();
        // The controller sits in a private static field, which is why reflection is used to read
        // and clear it.
        var controller = typeof(PurchasingScript).GetField("m_StoreController", System.Reflection.BindingFlags.NonPublic
            | System.Reflection.BindingFlags.Static);
        controller.SetValue(null, null);                     // kept by an earlier test's store
        Play.Do("call PurchasingScript.InitializePurchasing");
        Assert.Contains("OnInitialized: PASS", Play.Log);
        // 13 products come back; since AddProduct replaces a repeated id, these are 13 distinct
        // ids.
        Assert.Equal(13, ((IStoreController)controller.GetValue(null)).products.all.Length);
        // The normal purchase path always answers PaymentDeclined for a configured product, and no
        // money is granted.
        Play.Do("call PurchasingScript.BuyMyProduct6");
        Assert.Contains("OnPurchaseFailed: FAIL. Product: '15000_pack', PurchaseFailureReason: PaymentDeclined", Play.Log);
        Assert.Equal(0, Pref("Money"));
        // With the store panel open, an approved 15000_pack adds 15000 money and closes the panel.
        Play.Do("call SkinManager.IAP");
        UnityPurchasing.ApprovePurchase("15000_pack");
        Assert.Equal(15000, Pref("Money"));
        Assert.False(Active("IAP"));
        // noads_pack sets isAdsoff to 1, after which MissionComplete loads no video ad.
        UnityPurchasing.ApprovePurchase("noads_pack");
        Assert.Equal(1, Pref("isAdsoff"));
        Play.Do("call UIManager.MissionComplete");
        Assert.DoesNotContain("Advertisement.Load: video", Play.Log);
    }

    [Fact]
    public void SkinsBrowseBuyUse()
    {
        // 1200 money covers the first paid skin at 1000 but not the second at 1500.
        Play.Start("GamePlay", () => PlayerPrefs.SetInt("Money", 1200));
        Play.Do("call GameManager.SuitUpToggle");
        Play.Do("call SkinManager.UpdateSkinManager");
        // The skin in use shows Current; Right moves to skin 1, which is locked and priced 1000.
        Assert.Equal("SkinBuyButton: active, text \"Current\"", Show("SkinBuyButton"));
        Play.Do("call SkinManager.Right");
        Assert.Equal("Skintxt: active, text \"1000\"", Show("Skintxt"));
        Assert.True(Active("Lock"));
        // Clicking buys it: the unlock pref is set, money drops from 1200 to 200 and the button
        // offers Use.
        Play.Do("click SkinBuyButton");
        Assert.Equal(1, Pref("UnlockSkinMaleHeroSkin1"));
        Assert.Equal(200, Pref("Money"));
        Assert.Equal("SkinBuyButton: active, text \"Use\"", Show("SkinBuyButton"));
        // Using it saves index 1 for the male hero skin and puts the MaleHeroSkin1 texture on that
        // skin's material.
        Play.Do("click SkinBuyButton");
        Assert.Equal(1, Pref("SkinMaleHeroSkin"));
        Assert.Equal("SkinBuyButton: active, text \"Current\"", Show("SkinBuyButton"));
        Assert.Equal("MaleHeroSkin1", Go("MaleHeroSkin").GetComponent<Skins>().SpiderSkin.mainTexture.name);
        Play.Do("call SkinManager.Right");
        Assert.Equal("Skintxt: active, text \"1500\"", Show("Skintxt"));
        Play.Do("click SkinBuyButton");                      // short of money: the store
        Assert.True(Active("IAP"));
        Assert.Equal(0, Pref("UnlockSkinMaleHeroSkin2"));
    }

    [Fact]
    public void TutorialStepsSkipAndArenaSkip()
    {
        Play.Start();
        // A fresh start opens the tutorial at its first step, with the move focus mark on.
        Assert.Equal("TutorialMsg: active, text \"Move with the joystick\"", Show("TutorialMsg"));
        Assert.True(Active("FocusMove"));
        // The button moves on one step, and the step is saved as 1.
        Play.Do("click TutorialButton");
        Assert.Equal("TutorialMsg: active, text \"Tap to jump\"", Show("TutorialMsg"));
        Assert.True(Active("FocusJump") && !Active("FocusMove"));
        Assert.Equal(1, Pref("Tutorial"));
        Play.Do("call TutorialManager.ArenaSkip");           // entering the arena: panels and marks off
        Assert.False(Active("TutorialPanel"));
        Assert.DoesNotContain(Go("TutorialManager").GetComponent<TutorialManager>().TutorialFocus, f => f.activeSelf);
        // ArenaSkip also resets the saved step to 0.
        Assert.Equal(0, Pref("Tutorial"));
        Play.Do("call TutorialManager.Start");               // offered again, as back in the city
        Assert.True(Active("FocusMove"));
        // Skip closes the tutorial, saves step 4 and opens the story mission panel.
        Play.Do("call TutorialManager.Skip");
        Assert.False(Active("TutorialPanel") || Active("FocusMove"));
        Assert.Equal(4, Pref("Tutorial"));
        Assert.StartsWith("StoryyMissionPanel: active", Show("StoryyMissionPanel"));

        System.Console.SetIn(new System.IO.StringReader(""));
        Program.Main(new[] { "step-tutorial" });             // the step-by-step mode: steps on game events
        // The finally clears StepTutorial even when Play.Start throws, so later tests do not run
        // in step-by-step mode.
        try { Play.Start("GamePlay", () => PlayerPrefs.SetInt("Mission", 5)); } finally { Scenes.StepTutorial = false; }
        Assert.Same(Go("TutorialManager").GetComponent<TutorialManager>(), TutorialManager.Instance);
        // In step-by-step mode the skip button stays hidden.
        Assert.False(Active("TutorialSkipButton"));
        Play.Do("click TutorialButton");
        Assert.Equal("TutorialMsg: active, text \"Tap to jump\"", Show("TutorialMsg"));
        Play.Do("click TutorialButton");                     // the button's one step is used up
        Assert.Equal("TutorialMsg: active, text \"Tap to jump\"", Show("TutorialMsg"));
        Play.Do("goto FreeCar");                             // the first car reached is a step
        Assert.Equal("TutorialMsg: active, text \"Tap to attack\"", Show("TutorialMsg"));
    }

    [Fact]
    public void PauseResumeMainMenuControlsFloatingTextFade()
    {
        Play.Start();
        Play.Do("call UIManager.PauseGame");
        Assert.True(Active("PausePanel") && Time.timeScale == 0);
        Play.Do("call UIManager.ResumeGame");
        Assert.True(!Active("PausePanel") && Time.timeScale == 1);
        // CarToPlayer false shows the car controls and hides attack and the joystick image; true
        // brings them back.
        Play.Do("call UIManager.CarToPlayer false");
        Assert.True(Active("CarControls") && !Active("Attack") && !Go("Joystick").GetComponent<UnityEngine.UI.Image>().enabled);
        Play.Do("call UIManager.CarToPlayer true");
        Assert.True(!Active("CarControls") && Active("Attack") && Go("Knob").GetComponent<UnityEngine.UI.Image>().enabled);
        // The popup clone is gone within 1.1 s.
        UIManager.Instance.POP_Text2("Hello", Player.transform, Color.white);
        Assert.Equal("PopUpText2(Clone): active, text \"Hello\"", Show("PopUpText2(Clone)"));
        Play.Do("wait 1.1");
        Assert.Equal("no object PopUpText2(Clone)", Show("PopUpText2(Clone)"));
        // Alpha near 0.5 after 0.5 s means the fade toward 1 takes about a second.
        Fading.Instance.BeginFade(1);
        Play.Do("wait 0.5");
        Assert.InRange(Fading.Instance.FadeImage.color.a, 0.4f, 0.6f);
        // MainMenu shows the loading panel, and within 1 s MainMenu is the active scene.
        Play.Do("call UIManager.MainMenu");
        Assert.True(Active("LoadingPanel"));
        Play.Do("wait 1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CameraStatesOrbitsBobbingLightLookAtDemoButtonsAndCleanUp()
    {
        Play.Start("GamePlay", () => { PlayerPrefs.SetInt("Mission", 5); PlayerPrefs.SetInt("Car", 1); });
        Play.Do("goto FreeCar");
        Play.Do("wait 0.1");
        // EnterCar toggles: the first call enters the car and enables the car camera, and the
        // second leaves it.
        Play.Do("call GameManager.EnterCar");
        Assert.True(GameManager.Instance.Car && Go("FreeLookCam").GetComponent<RCC_Camera>().enabled);
        Play.Do("wait 0.5");
        Play.Do("call GameManager.EnterCar");                 // out again: the camera is back behind the player
        Assert.Equal(new Vector3(0, -0.5f, -3.5f), Camera.main.transform.localPosition);
        Assert.True(!Go("FreeLookCam").GetComponent<RCC_Camera>().enabled && GameManager.Instance.Cam.enabled);
        // After 2 s in Aim the field of view is near 40, the pivot sits about 2 units back and
        // FreeLookCam is exactly on the player.
        Play.Do("call CameraManager.ChangeState Aim");
        Play.Do("wait 2");
        Assert.Equal("CameraManager.activeStateID = \"Aim\"", Show("CameraManager.activeStateID"));
        Assert.InRange(Camera.main.fieldOfView, 39, 41);
        Assert.InRange(Go("Pivot").transform.localPosition.z, -2.1f, -1.9f);
        Assert.Equal(Go("Player").transform.position, Go("FreeLookCam").transform.position);
        float yaw = Go("CameraManager").transform.eulerAngles.y;
        Play.Do("touch 20 0");                                // a drag on the right half turns the view
        Play.Do("wait 0.5");
        Assert.NotEqual(yaw, Go("CameraManager").transform.eulerAngles.y);
        // The yaw is sampled only after a 1 s wait and must then stay within 0.01 degrees over 0.5
        // s, so any turn left over from the earlier drag has time to end first.
        Input.SetTouches(new Touch { position = new Vector2(100, 540), deltaPosition = new Vector2(20, 0), phase = TouchPhase.Moved });
        Play.Do("wait 1");                                    // the finger on the left half turns nothing
        yaw = Go("CameraManager").transform.eulerAngles.y;
        Play.Do("wait 0.5");
        Assert.Equal(yaw, Go("CameraManager").transform.eulerAngles.y, 0.01f);
        // A touch with no movement also leaves the yaw steady.
        Play.Do("touch 0 0");
        Play.Do("wait 1");
        yaw = Go("CameraManager").transform.eulerAngles.y;
        Play.Do("wait 0.5");
        Assert.Equal(yaw, Go("CameraManager").transform.eulerAngles.y, 0.01f);
        // The main camera's first child sits 10 units from it.
        Assert.InRange(Vector3.Distance(Camera.main.transform.GetChild(0).position, Camera.main.transform.position), 9.9f, 10.1f);
        Assert.Contains(Mathf.Round(Go("Directional Light").transform.eulerAngles.y), new[] { 330f, 120f });
        Assert.InRange(Go("Bird").transform.localPosition.z, -2f, 2f);
        Assert.NotEqual(2f, Go("Bird").transform.localPosition.z);
        Play.Do("call GameManager.SuitUpToggle");
        // 2.1 s after the suit-up the SmallExplosion clone has been removed.
        Play.Do("wait 2.1");
        Assert.Equal("no object SmallExplosion(Clone)", Show("SmallExplosion(Clone)"));

        Play.Do("call CharacterSelection.ModeSelect 1");
        // Scaling y to 0 flattens positions onto the ground plane, so the angle measures only the
        // selection camera's orbit around the model: about 20 degrees in 1 s.
        Vector3 flat = new Vector3(1, 0, 1), before = Vector3.Scale(Go("SelectionCamera").transform.position, flat);
        Play.Do("wait 1");
        Assert.InRange(Vector3.Angle(before - Go("MaleModel").transform.position,
            Vector3.Scale(Go("SelectionCamera").transform.position, flat) - Go("MaleModel").transform.position), 19, 21);
        Play.Do("call ButtonFunction.Walk");
        Assert.True(Go("MaleModel").GetComponent<Animator>().GetBool("Walk"));

        GameObject music = Go("Music");
        // Outside a frame the load runs at once, and a Single load destroys root objects only in
        // scenes on the loaded list, which the DontDestroyOnLoad scene is not on. Music staying
        // active therefore shows it is kept outside GamePlay.
        SceneManager.LoadScene("MainMenu");
        Assert.True(music.activeInHierarchy);
    }

    [Fact]
    public void MoneyChecksRefuseWhenShort()
    {
        Play.Start("GamePlay", () => PlayerPrefs.SetInt("Money", 150));
        Play.Do("call CharacterSelection.ModeSelect 1");
        // With 150 money the unlock is refused with a message and CharacterUnlock stays 0.
        Play.Do("call CharacterSelection.FemaleUnlock");
        Assert.Equal("MsgText: active, text \"Not Enough Money\"", Show("MsgText"));
        Assert.Equal(0, Pref("CharacterUnlock"));
        // Capsules cost 200, more than 150, so none are bought.
        Play.Do("call StatesManager.BuyCapsules");
        Assert.Equal(0, Pref("HealthCap"));
        Play.Do("call StatesManager.BuyRefill");              // 100 is enough for the refill
        Assert.Equal(50, Pref("Money"));
        foreach (string skill in new[] { "BuyDoubeJump", "BuyWebShoots", "BuySwinging" })
        {
            Play.Do("call SkinManager.okbtnfunction");
            Play.Do("call StatesManager." + skill);
            Assert.True(Active("IAP"));
        }
        // No skill is learned and money stays at the 50 left after the refill.
        Assert.Equal(0, Pref("CanDoubleJump") + Pref("CanWebShoots") + Pref("Swinging"));
        Assert.Equal(50, Pref("Money"));
    }

    [Fact]
    public void StoreGrantsEachApprovedProduct_UnlimitedStaminaHolds()
    {
        Play.Start();
        Play.Do("call SkinManager.IAP");
        UnityPurchasing.ApprovePurchase("10_xp");
        // 10_xp grants 10 points.
        Assert.Equal(10, Pref("Point"));
        Play.Do("call SkinManager.IAP");
        UnityPurchasing.ApprovePurchase("special_offer");
        Assert.Equal(5000, Pref("Money"));
        Assert.Equal(10 + 19 + 1, Pref("Point"));            // the money's reward point too
        // The product is multiplied, so both prefs must be 1.
        Assert.Equal(1, Pref("isAdsoff") * Pref("UnlimitedStamina"));
        // With UnlimitedStamina the attack still deals its 10 damage but stamina stays at 100,
        // where the attack test sees 95.
        States enemy = Enemy(new Vector3(0, 0, 1.5f));
        Press("Attack");
        Assert.Equal(90, enemy.Health);
        Assert.Equal(100, PlayerStates.Stamina);
    }

    [Fact]
    public void SavedCharacterPlays_HerSkinsSwitch()
    {
        // Character 2 saved before the build starts play as the female.
        Play.Start("GamePlay", () => PlayerPrefs.SetInt("Character", 2));
        Assert.True(Active("Female") && !Active("Male") && GameManager.Instance.isFemale);
        Play.Do("call GameManager.SuitUpToggle");
        // Suiting up as her shows her hero skin and hides her plain skin, while the male hero skin
        // stays off.
        Assert.True(Active("FemaleHeroSkin") && !Go("FemaleSkin").activeSelf && !Go("MaleHeroSkin").activeSelf);
    }

    [Fact]
    public void RestartReloadsGamePlay()
    {
        Play.Start();
        GameManager first = GameManager.Instance;
        Play.Do("call UIManager.Restart");
        Play.Do("wait 1");
        // The old GameManager is destroyed, and a new one runs in a reloaded GamePlay.
        Assert.False(first);
        Assert.True(GameManager.Instance && SceneManager.GetActiveScene().name == "GamePlay");
    }

    [Fact]
    public void UnlockAllUnlocksEveryHeroSkin()
    {
        Play.Start();
        UnityPurchasing.ApprovePurchase("unlockall_pack");
        // Each index 0 to 6 adds 1 only when both the male and female unlock prefs are 1, so 7
        // means all 14 are set.
        Assert.Equal(7, Enumerable.Range(0, 7).Sum(i => Pref("UnlockSkinMaleHeroSkin" + i) * Pref("UnlockSkinFemaleHeroSkin" + i)));
        Play.Do("call GameManager.SuitUpToggle");
        // Right lands on a skin that is owned but not in use, so the button offers Use.
        Play.Do("call SkinManager.Right");
        Assert.Equal("SkinBuyButton: active, text \"Use\"", Show("SkinBuyButton"));
    }

    [Fact]
    public void SavedSkinShowsAsCurrent()
    {
        // Skin index 2 is saved as in use and unlocked before the build.
        Play.Start("GamePlay", () => { PlayerPrefs.SetInt("SkinMaleHeroSkin", 2); PlayerPrefs.SetInt("UnlockSkinMaleHeroSkin2", 1); });
        Play.Do("call GameManager.SuitUpToggle");
        Play.Do("call SkinManager.UpdateSkinManager");
        Assert.Equal("SkinBuyButton: active, text \"Current\"", Show("SkinBuyButton"));
        Play.Do("call SkinManager.Left");
        // Left from skin 2 reaches skin 1, priced 1000, as in the browse test.
        Assert.Equal("Skintxt: active, text \"1000\"", Show("Skintxt"));
    }
}
