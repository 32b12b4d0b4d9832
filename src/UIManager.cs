/*
 * A persistent UI singleton that switches between the map, garage, booster, in-game and daily
 * bonus pages, opens purchase panels, and relays race events (checkpoints, race start, reward) to
 * gameplay objects through SendMessage. The currPage value set by ShowPage is what OnClickBackBtn
 * uses to pick the page to return to. GetReferences caches the player object and its
 * PlayerDynamics on demand, and OnChangePlayerCar refreshes them outright.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class UIManager: Singleton<UIManager>
{
  static public  float changePageDelay = 0.1f;
 public Button backBtn;
  protected GameObject        player;
  protected PlayerDynamics    playerKinematics;
 public BoosterManager       getBoosterPage;
 
  public TopBar         topBar;
  public MapPage        mapPage;
  public UIGaragePage   garagePage;
  public InGameUIPage   inGamePage;
  public PopupsMan      popupsMan;
  public UIDailyBonusPage dailyBonusPage;

  private UIPages currPage;                       //holds current page value 
  public static float delayFactor; 

  
  public GameObject MOreBtn;

  /// <summary>
  /// Records the page for the back button, then toggles only the pages each case names, and the
  /// rest keep their state. For example, BuyBooster leaves the top bar and map alone, and
  /// DailyBonus opens over whatever is showing. Values with no case change only currPage.
  /// </summary>
  public void ShowPage(UIPages newPage)
  {
    this.currPage = newPage;

    switch(this.currPage)
    {
      case UIPages.Map:
        this.BackButton = false;
         garagePage.gameObject.SetActive(false);
         inGamePage.gameObject.SetActive(false);
         popupsMan.gameObject.SetActive(false);
         mapPage.gameObject.SetActive(true);
         mapPage.CheckForWorldUnlocked();
         topBar.gameObject.SetActive(true);
         MOreBtn.SetActive(true);
        break;
      
      case UIPages.Garage:
      
        this.BackButton = true;
         garagePage.gameObject.SetActive(true);
         inGamePage.gameObject.SetActive(false);
         mapPage.gameObject.SetActive(false);
         getBoosterPage.gameObject.SetActive(false);

         topBar.gameObject.SetActive(true);
         AllAdsScript.Instance.ShowAllAdsFunc(AdPosition.Bottom, false, false, true, false, false, false); 
          MOreBtn.SetActive(false);
        break;

        case UIPages.BuyBooster:
        this.BackButton = true;
         garagePage.gameObject.SetActive(false);
         getBoosterPage.gameObject.SetActive(true);
          MOreBtn.SetActive(false);
        break;
      case UIPages.InGame:
         garagePage.gameObject.SetActive(false);
         topBar.gameObject.SetActive(false);
         mapPage.gameObject.SetActive(false);
         getBoosterPage.gameObject.SetActive(false);
         inGamePage.gameObject.SetActive(true);
        
         MOreBtn.SetActive(false);
        break;
      
      case UIPages.DailyBonus:
         dailyBonusPage.gameObject.SetActive(true);
          MOreBtn.SetActive(false);
        break;
    }
  }

  /// <summary>
  /// Reads activeInHierarchy, so it returns false while any parent is inactive, even after being
  /// set true.
  /// </summary>
  public bool BackButton
  {
    get
    {
      return this.backBtn.gameObject.activeInHierarchy;
    }

    set
    {
      this.backBtn.gameObject.SetActive(value);
    }
  }

  

  /// <summary>
  /// Panel 3 is ignored; any other ID opens that purchase panel with the top bar shown.
  /// </summary>
  public void OnClickTopBarButton(int panelID)
  {
    if(panelID == 3)
    {
      return;
    }

    this.ShowPurchaseScreen(panelID);
  }

  public void ShowPurchaseScreen(int panelID = 2, bool showTopBar = true)
  {
    topBar.gameObject.SetActive(showTopBar);
    popupsMan.SetPanelActive(panelID);
  }

  #region RewardSequence

  private void OnTimeOutEnded()
  {
    GoToRewardSequence();
  }

  /// <summary>
  /// Started by name so that StopGoingRewardIfNecessary can cancel it by name. A stop during the
  /// 1.2 second wait means OnFinalCameraEvent is never sent.
  /// </summary>
  public void GoToRewardSequence()
  {
    StartCoroutine("DelaySequence");
  }

  public void StopGoingRewardIfNecessary()
  {
    StopCoroutine("DelaySequence");
  }

  IEnumerator DelaySequence()
  {
    yield return new WaitForSeconds(1.2f);
    Debug.LogWarning("Sequence Delayed");
    Singleton<GamePlay>.Instance.MainCamera.SendMessage("OnFinalCameraEvent");
  }

  #endregion

  #region Checkpoint Sequence

  private void OnCheckpointEnded()
  {
    GetReferences();

    Singleton<SoundsMan>.Instance.PlayMetersOk();
  }

  /// <summary>
  /// References are fetched first because playerKinematics is messaged and read below. The nitro
  /// mission counts only if nitro is active at the moment of entry.
  /// </summary>
  public void OnCheckpointEnter()
  {
      GetReferences();
    gameObject.GetComponent <DataForUI>().IncMileStoneDistance();
    Singleton<GamePlay>.Instance.gameObject.SendMessage("OnChangeVehicleSpawnData");
    Singleton<GamePlay>.Instance.SendMessage("OnUpdateGameplayTime", false);
    playerKinematics.SendMessage("OnCheckpointEnter");
    Singleton<MissionMan>.Instance.RegisterMissionEvent(MissionType.ReachCheckpoint);
    
    if(playerKinematics.NitroActive)
    {
      Singleton<MissionMan>.Instance.RegisterMissionEvent(MissionType.CheckPointWithNitro);
    }
    
    Singleton<SoundsMan>.Instance.PlayCheckpointSound();
    Singleton<SoundsMan>.Instance.StopEndingTimeSound();
  }

  /// <summary>
  /// Unlike GetReferences, which only fills null fields, this always searches again, so it is what
  /// picks up a replaced player car.
  /// </summary>
  public void OnChangePlayerCar()
  {
    player = GameObject.FindGameObjectWithTag("Player");
    playerKinematics = player.GetComponent<PlayerDynamics>();
  }
  #endregion

  #region May Be

  private void Awake()
  {
    DontDestroyOnLoad(this.transform.gameObject);
    this.transform.localPosition = Vector3.zero;
    this.transform.localRotation = Quaternion.identity;
  
    this.GetReferences();

    // The listener is added once, in Awake.
    this.backBtn.onClick.AddListener(this.OnClickBackBtn);
  }

  private void Start()
  {
    this.ShowPage(UIPages.Map);
  }

  #endregion

  /// <summary>
  /// Has to be started as a coroutine: after 3 seconds the Go sound plays, and 0.5 seconds later
  /// music starts if it is not already playing and RaceStarted goes out. RestoreMaxSpeed is sent
  /// without DontRequireReceiver, so Unity logs an error if the player has no handler.
  /// </summary>
  public  IEnumerator OnReadyEnded()
  {
    yield return new WaitForSeconds(3f);
    this.GetReferences();

    Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Go);

    yield return new WaitForSeconds(.5f);
    this.GetReferences();

    if(!Singleton<SoundsMan>.Instance.IsInGameMusicPlaying())
    {
      Singleton<SoundsMan>.Instance.PlayInGameMusic();
    }

    player.SendMessage("RaceStarted", SendMessageOptions.DontRequireReceiver);
    Singleton<GamePlay>.Instance.SendMessage(
      "RaceStarted", SendMessageOptions.DontRequireReceiver);
    player.SendMessage("RestoreMaxSpeed");
  }

  /// <summary>
  /// Unity's null check is also true for destroyed objects, so a player destroyed since the last
  /// call is looked up again.
  /// </summary>
  private void GetReferences()
  {
    if(this.player == null)
    {
      this.player = GameObject.FindGameObjectWithTag("Player");
    }

    if(this.playerKinematics == null)
    {
      this.playerKinematics = player.GetComponent<PlayerDynamics>();
    }
  }

  #region Buttons

  

  public void OnClickRestart()
  {
    RestartFromGame();
  }

  //For Quit Button...
  public void QuitFromGame()
  {
        // Gameplay is set to Offgame first, the pending reward is cancelled and the map shown, and
        // the environment is reset last.
        Singleton<GamePlay>.Instance.ChangeState(GamePlay.GameplayStates.Offgame);
      StopGoingRewardIfNecessary();
        ShowPage(UIPages.Map);
        Singleton<GamePlay>.Instance.ResetEnvironment();
  }

  /// <summary>
  /// Without fuel the game quits to the map; with fuel the pending reward sequence is cancelled, a
  /// click plays and a new race starts as from the booster page, countdown and fresh clock included.
  /// </summary>
  public void RestartFromGame()
  {
    if (FuelMan.Instance.Fuel <= 0)
    {
      StopGoingRewardIfNecessary();

       QuitFromGame();
       

    }
    else
    {

      Singleton<UIManager>.Instance.StopGoingRewardIfNecessary();
      Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Click);
      // Hidden first, so showing it again runs its OnEnable: countdown panel and fresh clock.
      inGamePage.gameObject.SetActive(false);
      Singleton<GameCore>.Instance.StartGame();
    }
  }

  /// <summary>
  /// Only Garage (back to Map) and BuyBooster (back to Garage) have a back target; on other pages
  /// the button does nothing.
  /// </summary>
  public void OnClickBackBtn()
  {
    switch(this.currPage)
    {
      case UIPages.Garage:
        this.ShowPage(UIPages.Map);
        break;

      case UIPages.BuyBooster:
       
        this.ShowPage(UIPages.Garage);
       
        break;
    }
  }

  #endregion
}
