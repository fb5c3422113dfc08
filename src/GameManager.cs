/*
 * Keeps scene-wide game state behind a static Instance and drives the player character, vehicles,
 * missions and effects. OnEnable activates the environment and claims Instance. Start then clears
 * flags, decides whether to show the main menu, and calls PlayerSelect. PlayerSelect picks the
 * male or female models, sprites, skins and pick-up point from the saved "Character" value and
 * binds the map, minimap follow and camera to the shared Player object. SuitUpToggle flips that
 * player between civilian and hero forms, and EnterCar moves control, map tracking and the camera
 * between the on-foot player and CurrentCar. Other methods spawn short-lived effects, hand an
 * injured civilian to the hospitals, re-activate mission objects on a timer and load scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Utility;



public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameManager to be enabled; any later instance only logs and leaves it
    /// pointing at the first one.
    /// </summary>
    public static GameManager Instance;
    public Vector3 PlayerDefultPosition;

    public GameObject Environment;
    public GameObject Player, Male,Female,SpiderMan, SpiderWoman, Human, SuperHero;
    public Sprite HumanSprite, HeroSprite;
    public  Sprite MaleSprite, MaleHeroSprite,FemaleSprite, FemaleHeroSprite;
    public GameObject ThugHunterMissionsParent;
    public GameObject PickUpPoint,MalePickPoint, FemalePickPoint;

    public GameObject Hospital;
    public GameObject Story;
    public GameObject OtherMission;
    public GameObject Bomb, MaleBag, FemaleBag;
    public GameObject SmallExplosion, Explosion, ExplosionBig;
    private Vector3 PlayerPositionTrack;
    public MapCanvasController Map;

    public bool InArena;

    /// <summary>
    /// 1 selects the male character and 2 the female; PlayerSelect overwrites it from PlayerPrefs.
    /// </summary>
    public int Char = 1;
    /// <summary>
    /// Jump powers that SuitUpToggle writes to the character controller for civilian and hero form.
    /// </summary>
    public int HumanJump = 8, SuperHeroJump = 15;

    [HideInInspector]
    public bool isHuman = true;
    [HideInInspector]
    public bool Helping;
    [HideInInspector]
    public bool Water;
    /// <summary>
    /// 0 in civilian form and 1 in hero form; it starts at 0, which matches the human model that
    /// PlayerSelect activates.
    /// </summary>
    int suit;
    public FreeLookCam Cam;


    [HideInInspector]
    public FireRescueCivilian FireCivilian;
    [HideInInspector]
    public GameObject CarriedCivilian;

    [HideInInspector]
    public GameObject CarEnterPlayer;

    [HideInInspector]
    public bool Car;

    [HideInInspector]
    public RCC_CarControllerV3 CurrentCar;

    [HideInInspector]
    public Transform focusTarget;

    [HideInInspector]
    public int DoubleMoney;

    public SmoothFollow MapFollow;

    public ParticleSystem WrapEffect, DoubleJumpEffect;

    [HideInInspector]
    public bool isFemale;

    public GameObject WebShoot, MonsterRoar, Detect, PunchEffect, ReviveEffect;

   [HideInInspector]
    public bool Animating;

    public GameObject MaleSkin, FemaleSkin, MaleHeroSkin, FemaleHeroSkin;

    [HideInInspector]
    public ThirdPersonInputController Controller;

    [HideInInspector]
    public bool Transported, InRaceTrack;

    public RCC_DashboardInputs CarsInputs;
    public RCC_MobileButtons CarsButton;

    public GameObject mainMenuCanvas;

    private void OnEnable()
    {
        Environment.SetActive(true);

        if (Instance != null)
        {
            Debug.Log("Multiple Instance");
        }
        else
        {
            Instance = this;
        }
        // Time.timeScale persists across scene loads, so this undoes any value left by
        // GamePlayTimeScale in a previous scene.
        Time.timeScale = 1;
    }
    void Start()
    {

        // RestartAuto sets this flag to 1 just before it reloads the scene; the flag is reset here
        // once the new scene starts.
        PlayerPrefs.SetInt("RestartAuto", 0);

        // IsMainMenu reads 0 while it is unset, so the menu canvas opens only the first time;
        // storing 1 stops later loads from opening it again.
        if(PlayerPrefs.GetInt("IsMainMenu") == 0)
        {
            mainMenuCanvas.SetActive(true);
            PlayerPrefs.SetInt("IsMainMenu", 1);
        }

        
        Water = false;  
        Helping = false;
        Car = false;

        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android the vehicle kit is switched to its mobile controller type.
            RCC_Settings.instance.controllerType = RCC_Settings.ControllerType.Mobile;
        }



        PlayerSelect();
    }
    public void DetectEffect(GameObject Canvas, float DestroyTime)
    {
        // Assigning transform.parent keeps the world pose, so local position, rotation and scale
        // are reset afterwards to place the effect at the canvas origin with no rotation and unit
        // scale.
        GameObject Effect = Instantiate(Detect);
        Effect.transform.parent = Canvas.transform;
        Effect.transform.localPosition = Vector2.zero;

        Effect.transform.localRotation = Quaternion.Euler(Vector2.zero);
        Effect.transform.localScale = new Vector3(1, 1, 1);

        Destroy(Effect, DestroyTime);
    }

    /// <summary>
    /// Plays the character saved as "Character" (1 male, 2 female), 1 when none is saved.
    /// </summary>
    public void PlayerSelect()
    {
        // Any value other than 1 or 2 takes neither branch, leaving Human, SuperHero, the sprites
        // and the skins as assigned in the Inspector.
        Char = PlayerPrefs.GetInt("Character", 1);

        if (Char  == 1)
        {
            Human = Male;
            SuperHero = SpiderMan;
            PickUpPoint = MalePickPoint;
            Bomb = MaleBag;
            isFemale = false;
            HumanSprite = MaleSprite;
            HeroSprite = MaleHeroSprite;
            UIManager.Instance.StatesImage.sprite = HumanSprite;
            MaleSkin.SetActive(true);
            FemaleSkin.SetActive(false);
            MaleHeroSkin.SetActive(false);
            FemaleHeroSkin.SetActive(false);

        }
        else if (Char == 2)
        {
            
            isFemale = true;
            Human = Female;
            SuperHero = SpiderWoman;
            PickUpPoint = FemalePickPoint;
            Bomb = FemaleBag;
            HumanSprite = FemaleSprite;
            HeroSprite = FemaleHeroSprite;
            UIManager.Instance.StatesImage.sprite = HumanSprite;
            MaleSkin.SetActive(false);
            FemaleSkin.SetActive(true);
            MaleHeroSkin.SetActive(false);
            FemaleHeroSkin.SetActive(false);

        }

        // The single Player rig takes the avatar of the chosen human model so its animations fit
        // that body.
        Player.GetComponent<Animator>().avatar = Human.GetComponent<Animator>().avatar;

        Player.SetActive(true);
        Human.SetActive(true);


        Map.playerTransform = Player.transform;
        MapFollow.target = Player.transform;
        Cam.SetTarget(Player.transform);

        UIManager.Instance.SwingButton.SetActive(false);
        UIManager.Instance.WebshootButton.SetActive(false);
        SkinManager.Instance.CharacterSet();
        // Destroys the object named RCCInstance after 0.2 seconds.
        StartCoroutine(RCCInstance());
        UIManager.Instance.ModeAnimation();
        Controller = Player.GetComponent<ThirdPersonInputController>();
        Controller.ControlsCheck();

        GoogleAnalytic("GamePlay");
    }

    public void GoogleAnalytic(string Msg)
    {
        // An exception from the analytics call, such as a null instance, is caught and only
        // logged, so the setup that calls this still finishes.
        try
        {
            Debug.Log(Msg);
            GoogleAnalyticsV4.instance.LogScreen(Msg);

        }
        catch
        {
            Debug.Log("Analytic Error");
        }

    }

    IEnumerator RCCInstance()
    {
        yield return new WaitForSeconds(0.2f);
        Destroy(UnityEngine.GameObject.Find("RCCInstance"));
    }

    /// <summary>
    /// Every delay seconds, while on foot and grounded, saves the tagged Player's position to
    /// PlayerPrefs as PX, PY and PZ.
    /// </summary>
    IEnumerator PlayerPosition(float delay)
    {
        while (true)
        {
            yield return new WaitForSeconds(delay);
            if (!Car)
            {
                if (GameObject.FindGameObjectWithTag("Player").gameObject.GetComponent<ThirdPersonCharacterController>().m_IsGrounded)
                {
                    if (Water)
                    {
                        // yield break ends the whole coroutine, not just this pass, so no position
                        // is saved after the player is first found grounded while Water is set.
                        yield break;
                    }
                    PlayerPositionTrack = GameObject.FindGameObjectWithTag("Player").gameObject.transform.position;


                    PlayerPrefs.SetFloat("PX", PlayerPositionTrack.x);
                    PlayerPrefs.SetFloat("PY", PlayerPositionTrack.y);
                    PlayerPrefs.SetFloat("PZ", PlayerPositionTrack.z);
                }
            }
        }
    }

    /// <summary>
    /// suit 0 is civilian and suit 1 is hero; each call flips between them and swaps the avatar,
    /// jump power, visible model, HUD sprite, swing or web buttons and the chosen character's
    /// skins.
    /// </summary>
    public void SuitUpToggle()
    {
        // With suit 0 this branch applies the hero settings, for example jump power 15 with the
        // default SuperHeroJump, and sets suit to 1, so the next call takes the branch below.
        if (suit == 0)
        {
          

            Player.GetComponent<Animator>().avatar = SuperHero.GetComponent<Animator>().avatar;

            Player.GetComponent<ThirdPersonCharacterController>().m_JumpPower = SuperHeroJump;
            Human.SetActive(false);
            SuperHero.SetActive(true);
            isHuman = false;

            UIManager.Instance.StatesImage.sprite = HeroSprite;

            UIManager.Instance.SwingButton.SetActive(true);

            // The web-shoot button appears only when CanWebShoots is stored as 1.
            if (PlayerPrefs.GetInt("CanWebShoots") == 1)
            {
                UIManager.Instance.WebshootButton.SetActive(true);
            }


            (isFemale ? FemaleSkin : MaleSkin).SetActive(false);
            (isFemale ? FemaleHeroSkin : MaleHeroSkin).SetActive(true);
            suit = 1;
        }

        else if (suit == 1)
        {


            Player.GetComponent<Animator>().avatar = Human.GetComponent<Animator>().avatar;

            Player.GetComponent<ThirdPersonCharacterController>().m_JumpPower = HumanJump;
            SuperHero.SetActive(false);
            Human.SetActive(true);
            isHuman = true;


            UIManager.Instance.StatesImage.sprite = HumanSprite;
            UIManager.Instance.SwingButton.SetActive(false);
            UIManager.Instance.WebshootButton.SetActive(false);
            (isFemale ? FemaleSkin : MaleSkin).SetActive(true);
            (isFemale ? FemaleHeroSkin : MaleHeroSkin).SetActive(false);
            suit = 0;
        }

        // Each switch, in either direction, plays a small explosion at the player's position using
        // the prefab's own rotation.
        Instantiate(SmallExplosion, Player.transform.position, SmallExplosion.transform.rotation);

    }

    public void SpecialAttack()
    {
        // After the animation starts, the special-attack button is disabled; this method never
        // re-enables it.
        GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().Play("SpecialAttack");
        UIManager.Instance.SpecialAttackButton.GetComponent<Button>().interactable = false;
    }

    /// <summary>
    /// Waits 3 seconds, fades out, waits FadeSpeed seconds, sets the RestartAuto flag and reloads
    /// GamePlay. SceneManager.LoadScene finishes on a later frame, so the fade-in call after it
    /// still runs.
    /// </summary>
    public IEnumerator RestartAuto()
    {
        yield return new WaitForSeconds(3f);
        Fading.Instance.BeginFade(1);
        yield return new WaitForSeconds(Fading.Instance.FadeSpeed);
        PlayerPrefs.SetInt("RestartAuto", 1);
        SceneManager.LoadScene("GamePlay");
        Fading.Instance.BeginFade(-1);
    }

    /// <summary>
    /// Shows or hides every child of Hospital. Each child must carry a Hospital component, and in
    /// the clearing branch a MapMarker as well.
    /// </summary>
    public void HospitalsHandler(bool State, HelpInjured help)
    {
        for (int i = 0; i < Hospital.transform.childCount; i++)
		{

            Hospital.transform.GetChild(i).gameObject.SetActive(State);
            // Unity's object test also treats a destroyed HelpInjured as absent, which sends the
            // call to the clearing branch.
            if (help)
            {

                Hospital.transform.GetChild(i).GetComponent<Hospital>().Civilian = help.Civilian;
                Hospital.transform.GetChild(i).GetComponent<Hospital>().CivilianPos = help.Civilian.transform.position;
                Hospital.transform.GetChild(i).GetComponent<Hospital>().Injured = help;

            }
            else
            {
                // With no injured civilian, each child's marker is hidden and its civilian,
                // position and source are reset to null and the origin.
                Hospital.transform.GetChild(i).GetComponent<MapMarker>().NeedToHide();
                Hospital.transform.GetChild(i).GetComponent<Hospital>().Civilian = null;
                Hospital.transform.GetChild(i).GetComponent<Hospital>().CivilianPos = new Vector3(0, 0, 0);
                Hospital.transform.GetChild(i).GetComponent<Hospital>().Injured = null;
            }

        }

    }


    public void MissionReactiveFunc(float timer,GameObject obj)
	{
        // Any exception from StartCoroutine is caught and logged, so the caller is not
        // interrupted.
        try
        {
            StartCoroutine(MissionReactive(timer, obj));
            Debug.Log("Mission Reactive Call");
        }
        catch
		{
            Debug.Log("Exit PlayMode");        
		}
    }

    IEnumerator MissionReactive(float timer,GameObject obj)
    {
        // The loop has no exit; it runs until this component's coroutines are stopped and calls
        // SetActive(true) every timer seconds, even when obj is already active.
        while(true)
        {
            yield return new WaitForSeconds(timer);
            obj.gameObject.SetActive(true);
           
        }
    }

    public void Rescue()
    {
        // Replaces the civilian near the fire with a copy carried at PickUpPoint and hides the
        // original.
        if (FireCivilian)
        {
            CarriedCivilian = Instantiate(FireCivilian.gameObject, FireCivilian.transform.position, FireCivilian.transform.rotation);
            CarriedCivilian.transform.parent = PickUpPoint.transform;
            CarriedCivilian.GetComponent<Animator>().SetBool("Picked", true);
            // With its colliders and rigidbody removed, the copy follows its parent without
            // physics interfering.
            Destroy(CarriedCivilian.GetComponent<SphereCollider>());
            Destroy(CarriedCivilian.GetComponent<BoxCollider>());
            Destroy(CarriedCivilian.GetComponent<Rigidbody>());
            UIManager.Instance.RescueButton.gameObject.SetActive(false);
            FireCivilian.gameObject.SetActive(false);
            // Parenting keeps the world pose, so zeroing local position and rotation snaps the
            // copy onto the pick-up point.
            CarriedCivilian.transform.localPosition = new Vector3(0, 0, 0);
            CarriedCivilian.transform.localRotation = Quaternion.Euler(0, 0, 0);
            FireCivilian.SafePoint.gameObject.SetActive(true);
            FindObjectOfType<ThirdPersonCharacterController>().CivilianPicked = true;
            
            // Repeats the same snap 0.5 seconds later.
            StartCoroutine(PickUp(CarriedCivilian));

            // Clearing FireCivilian makes further calls do nothing until another civilian is
            // assigned.
            FireCivilian = null;
            
        }
    }
    IEnumerator PickUp(GameObject obj)
    {
        yield return new WaitForSeconds(0.5f);
        obj.transform.localPosition = new Vector3(0, 0, 0);
        obj.transform.localRotation = Quaternion.Euler(0, 0, 0);

    }
    public void EnterCar()
    {

        // Taking this branch needs a car in range while on foot. The branch hands car control, map
        // tracking and the vehicle camera to the car.
        if (CurrentCar && Car == false)
        {
            
            CurrentCar.canControl = true;
            if (CarEnterPlayer)
            {
                CarEnterPlayer.SetActive(false);
            }
            Map.playerTransform = CurrentCar.transform;
            // Parenting the hidden on-foot player to the car makes it travel with the car, so it
            // reappears where the car stops.
            CarEnterPlayer.transform.parent = CurrentCar.transform;
            UIManager.Instance.SuitToggleButton.interactable = false;
            
            Cam.enabled = false;
            Cam.GetComponent<RCC_Camera>().enabled = true;
            Cam.GetComponent<RCC_Camera>().SetPlayerCar(CurrentCar.gameObject);
            Car = true;
            UIManager.Instance.DriveButton.gameObject.SetActive(true);
                  UIManager.Instance.CarToPlayer(false);
          
            
            if (CurrentCar.GetComponent<CarHandler>().Player)
            {
                CurrentCar.GetComponent<CarHandler>().Player.SetActive(true);
            }

        }
        else if (Car)
        {
            
            CurrentCar.canControl = false;
            // Zeroing the velocity stops the car from rolling on once control is removed.
            CurrentCar.GetComponent<Rigidbody>().velocity = Vector3.zero;

            if (CarEnterPlayer)
            {
                CarEnterPlayer.SetActive(true);
            }
            Map.playerTransform = CarEnterPlayer.transform;
            CarEnterPlayer.transform.parent = null;
            UIManager.Instance.SuitToggleButton.interactable = true;
            Cam.GetComponent<RCC_Camera>().enabled = false;
            // Places the camera's parent 2 units up and the camera 0.5 down and 3.5 back in local
            // space before the free-look camera is turned back on.
            Camera.main.gameObject.transform.parent.transform.localPosition = new Vector3(0, 2, 0);
            Camera.main.gameObject.transform.localPosition = new Vector3(0, -0.5f, -3.5f);
            Cam.enabled = true;
            Car = false;
            
            if (CurrentCar.GetComponent<CarHandler>().Player)
            {
                CurrentCar.GetComponent<CarHandler>().Player.SetActive(false);
            }
            CurrentCar = null;
            UIManager.Instance.DriveButton.gameObject.SetActive(true);
            UIManager.Instance.CarToPlayer(true);

            
        }

        // While the stored Car flag is 0, this pays 500, shows the mission-complete panel, hides
        // the marker on the car's parent and advances the mission. Storing 1 keeps it from running
        // again.
        if (PlayerPrefs.GetInt("Car") == 0)
        {
            StatesManager.Instance.Money(500);
            UIManager.Instance.MissionCompletePanel.SetActive(true);
            CurrentCar.transform.parent.gameObject.GetComponent<MapMarker>().NeedToHide();
            GameObject carParent = CurrentCar.transform.parent.gameObject;
            // The car is unparented first so that deactivating its parent does not also deactivate
            // the car.
            CurrentCar.transform.parent = null;
            carParent.SetActive(false);
            MissionManager.Instance.NextMission();
            PlayerPrefs.SetInt("Car", 1);
        }
        

    }


    public void MapFocus(MapMarker Marker, bool focus)
    {
        // With focus, every map marker except Marker is made inactive and Marker keeps its current
        // state. Without focus, all markers are made active, Marker included.
        MapMarker[] allObjects = FindObjectsOfType<MapMarker>();

        for (int i = 0; i < allObjects.Length; i++)
        {
            if (focus)
            {
                if (allObjects[i] != Marker)
                {
                    allObjects[i].isActive = false;
                }
            }
            else
            {
                allObjects[i].isActive = true;
            }
        }

    }

    public void EnemyDeathAI(States s)
    {
        StartCoroutine(EnemyDeath(s));

    }

    IEnumerator EnemyDeath(States s)
    {
        // After 2.5 seconds the enemy is marked dead and the camera is turned toward its own focus
        // target.
        yield return new WaitForSeconds(2.5f);
        s.IsDead = true;
        Cam.transform.LookAt(Cam.focusTarget);
    }

    public void Roar(GameObject Monster)
    {
        GameObject Effect = Instantiate(MonsterRoar);
        // Stores the effect on the monster's EnemyAI, then parents it 2 units above the monster
        // and destroys it after 3 seconds.
        Monster.GetComponent<EnemyAI>().RoarEffect = Effect;
        Effect.transform.parent = Monster.transform;
        Effect.transform.localPosition = new Vector3(0, 2, 0);
        Effect.transform.localRotation = Quaternion.Euler(Vector3.zero);
        Destroy(Effect, 3);
    }

    public void HealPlayer()
    {
        GameObject Effect = Instantiate(ReviveEffect);

        // The revive effect is parented to the player at its origin, so it follows the player for
        // 10 seconds.
        Effect.transform.parent = Player.transform;
        Effect.transform.localPosition = Vector3.zero;

        Destroy(Effect, 10);
    }

    public void GamePlayTimeScale(float time)
    {
        // 0 pauses the game and 1 runs it at normal speed; OnEnable sets it back to 1.
        Time.timeScale = time;

    }

    public void etcfunction()
    {
        // Loads the MainMenu scene, replacing the current one.
        SceneManager.LoadScene("MainMenu");
    }

}
