/*
 * Runs the car selection screen. Start spawns one hidden preview per entry in
 * GameSetup.Instance.GameCars, and each way of choosing a car (MoveLeftRightGarage or Tracktor1 to
 * Tracktor5) sets CurrCarID and ends in ChangeSelectedCar, which shows that car's preview, stat
 * bars, price and name and picks Play or Purchase. Stats, prices and names live in parallel
 * nine-entry arrays indexed by CurrCarID. Ownership comes from two sources: the PlayerPrefs flags
 * Car02 to Car05 for cars 1 to 4, read by Start, the Tracktor methods, Buy_Animal and FixedUpdate,
 * and the PlayerDataPersistant records used by ChangeSelectedCar and OnClickBuy. While the page is
 * enabled, the main camera's FiniteStateMachine is switched off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIGaragePage: MonoBehaviour
{

  /// <summary>
  /// Every place in this class that sets one of playBtn and purchaseBtn also sets the other to the
  /// opposite state.
  /// </summary>
  public Button          playBtn;
  public Button          purchaseBtn;

  //native design properties.
  private GarageCarPowerData[] barData;

  public Text            priceTxt;
  public Text            carTitleTxt;
  /// <summary>
  /// Display names indexed by CurrCarID, with nine entries to match the stat and cost arrays below.
  /// </summary>
  public static string[] carNames =
                           new string[]
                           {
                             "HCV LIM", "SAN DUAVA", "EMPERO XV",
                             "HARVESTER", "US TRACTOR",
                             "Shira poya",
                             "Lica Para",
                             "Famcy Shira",
                             "Pipo pikapo"};

  public GameObject      parentBarData;
  public GameObject      askUserPanel;

  /// <summary>
  /// Filled by Start in GameCars order, so list index i is the preview for car i.
  /// </summary>
  private List<GameObject> carPreview = new List<GameObject>();

  public Transform parentCarPreview;
  // data array
  int[] accValues   = new int[] { 4, 5, 8, 9, 6, 8, 5, 6, 7 };
  /// <summary>
  /// Bar values per car, indexed like accValues; car 8, for example, shows 7, 10, 7 and 10 for
  /// acceleration, top speed, resistance and nitro.
  /// </summary>
  int[] maxSpeed    = new int[] { 7, 8, 5, 6, 3, 5, 8, 9, 10 };
  int[] resistance  = new int[] { 4, 5, 5, 6, 3, 5, 5, 6, 7 };
  int[] nitroSpeed  = new int[] { 5, 7, 7, 8, 4, 7, 7, 8, 10 };
  /// <summary>
  /// Prices by car index. Car 0's price of 0 makes ChangeSelectedCar treat it as owned, and
  /// Buy_Animal and OnClickBuy both charge from this table.
  /// </summary>
  int[] carCost     = new int[] { 0, 3000, 5000, 7000, 10000, 5000,250000,310000,500000 };

  // extra animation

  iTween.EaseType AllEaseType = iTween.EaseType.easeOutExpo;  
  float ItweenTime = 0.75f;
  public float speed = 3;
  /// <summary>
  /// Looked up again from the main camera on each OnEnable; when it is null, the enable and disable
  /// toggling is simply skipped.
  /// </summary>
  protected FiniteStateMachine fsmManager;

  /// <summary>
  /// The index into GameCars and every per-car array. The setter clamps to 0..GameCars.Length-1, so
  /// with 9 cars writing 12 stores 8; ++ and -- also go through this clamp.
  /// </summary>
  public int CurrCarID
  {
    get
    {
      return _currentCarIndex;
    }

    set
    {
      _currentCarIndex =
        Mathf.Clamp(value, 0, GameSetup.Instance.GameCars.Length - 1);
      
    }
  }

  void Awake()
  {
    DontDestroyOnLoad(this);

  }
  
  /// <summary>
  /// Jumps MoveObj by DistanceX and/or DistanceY, waits TimeVal seconds, then tweens it back over
  /// one second to the x and y it had on entry. Xpos and Ypos only switch an axis on when nonzero;
  /// the amount always comes from the Distance arguments.
  /// </summary>
  IEnumerator MoveXYPosFunc(GameObject MoveObj,float Xpos,float Ypos,float DistanceX,float DistanceY,float TimeVal)
  {
    float currposX = MoveObj.transform.position.x;
    float currposY = MoveObj.transform.position.y;
    if(Xpos!=0)
    {
      MoveObj.transform.position = new Vector3(MoveObj.transform.position.x + DistanceX, MoveObj.transform.position.y, MoveObj.transform.position.z);
    }
    if(Ypos!=0)
    {
      MoveObj.transform.position = new Vector3(MoveObj.transform.position.x , MoveObj.transform.position.y+DistanceY, MoveObj.transform.position.z);
    }
    yield return new WaitForSeconds(TimeVal);

    iTween.MoveTo(MoveObj.gameObject, iTween.Hash("x", currposX, "y", currposY, "time", 1f, "easetype", iTween.EaseType.easeOutExpo));
  }
  
  public void Start()
  {
    this.carPreview.Clear();

    foreach(GameSetup.CarData carInfo in GameSetup.Instance.GameCars)
    {
      GameObject preview =
        Instantiate(carInfo.garagePreview, parentCarPreview);

      // Every preview sits at the parent's origin, so only visibility decides which one is seen.
      preview.transform.localPosition = Vector2.zero;
      this.carPreview.Add(preview);
    }

    // All previews start hidden; ChangeSelectedCar at the end of Start turns on only the selected
    // one.
    foreach(GameObject preview in carPreview)
    {
      preview.SetActive(false);
    }

    // Bars come in the child order under parentBarData. ChangeSelectedCar needs at least four of
    // them, in the order acceleration, top speed, resistance, nitro, so this must run before it.
    this.barData = parentBarData.GetComponentsInChildren<GarageCarPowerData>();

    if(CurrCarID == 0)
    {
      ObjectPatii01.SetActive(true);
      ObjectPatii02.SetActive(false);
      ObjectPatii03.SetActive(false);
      ObjectPatii04.SetActive(false);
      ObjectPatii05.SetActive(false);
     
      playBtn.gameObject.SetActive(true);
      purchaseBtn.gameObject.SetActive(false);
      Lock_Panther.SetActive(false);
      Lock_Cheetah.SetActive(false);
      Lock_Lion.SetActive(false);
      Lock_Tiger.SetActive(false);
    }
    // Each block sets one car's lock from its flag (Car02 Lion, Car03 Tiger, Car04 Cheetah, Car05
    // Panther) and also sets the buttons, so later blocks override earlier button states.
    // ChangeSelectedCar below sets the buttons again, which leaves the locks as the lasting
    // result. An unset key reads 0 and counts as not bought; a value other than 0 or 1 changes
    // nothing.
    if(PlayerPrefs.GetInt("Car02")==1)
    {
      purchaseBtn.gameObject.SetActive(false);
      playBtn.gameObject.SetActive(true);
      Lock_Lion.SetActive(false);
    }
    else if(PlayerPrefs.GetInt("Car02")==0)
    {
      purchaseBtn.gameObject.SetActive(true);
      playBtn.gameObject.SetActive(false);
      Lock_Lion.SetActive(true);
    }
    if(PlayerPrefs.GetInt("Car03")==1)
    {
      purchaseBtn.gameObject.SetActive(false);
      playBtn.gameObject.SetActive(true);
      Lock_Tiger.SetActive(false);
    }
    else if(PlayerPrefs.GetInt("Car03")==0)
    {
      purchaseBtn.gameObject.SetActive(true);
      playBtn.gameObject.SetActive(false);
      Lock_Tiger.SetActive(true);
    }
    if(PlayerPrefs.GetInt("Car04")==1)
    {
      purchaseBtn.gameObject.SetActive(false);
      playBtn.gameObject.SetActive(true);
      Lock_Cheetah.SetActive(false);
    }
    else if(PlayerPrefs.GetInt("Car04")==0)
    {
      purchaseBtn.gameObject.SetActive(true);
      playBtn.gameObject.SetActive(false);
      Lock_Cheetah.SetActive(true);
    }
    if(PlayerPrefs.GetInt("Car05")==1)
    {
      purchaseBtn.gameObject.SetActive(false);
      playBtn.gameObject.SetActive(true);
      Lock_Panther.SetActive(false);
    }
    else if(PlayerPrefs.GetInt("Car05")==0)
    {
      purchaseBtn.gameObject.SetActive(true);
      playBtn.gameObject.SetActive(false);
      Lock_Panther.SetActive(true);
    }

    ChangeSelectedCar();
  }
  
  /// <summary>
  /// Steps with wrap-around: with 9 cars, next from 8 gives 0 and previous from 0 gives 8. The
  /// explicit bound checks produce the wrap, because the clamping setter alone would stop at the
  /// ends.
  /// </summary>
  public void MoveLeftRightGarage(bool isNext)
  {
    if(isNext)
    {
      if(CurrCarID + 1 >= GameSetup.Instance.GameCars.Length)
      {
        CurrCarID = 0;
      }
      else
      {
        CurrCarID++;
      }
    }
    else
    {
      if(CurrCarID - 1 < 0)
      {
        CurrCarID = GameSetup.Instance.GameCars.Length - 1;
      }
      else
      {
        CurrCarID--;
      }
    }

    ChangeSelectedCar();
  }

  /// <summary>
  /// Shows only the selected preview, fills the four bars, price and title, and plays a click. It
  /// then reads the car's PlayerDataPersistant record by the carId on its PlayerDynamics to choose
  /// Play or Purchase. The arrays are indexed directly, so GameCars must not hold more than nine
  /// cars.
  /// </summary>
  public void ChangeSelectedCar()
  {
    for(int i = 0; i < carPreview.Count; i++)
    {
      carPreview[i].SetActive(i == CurrCarID);
    }

    this.barData[0].SetProgress(accValues[CurrCarID]);
    this.barData[1].SetProgress(maxSpeed[CurrCarID]);
    this.barData[2].SetProgress(resistance[CurrCarID]);
    this.barData[3].SetProgress(nitroSpeed[CurrCarID]);

    priceTxt.text = carCost[CurrCarID].ToString();
    carTitleTxt.text = carNames[CurrCarID];

    Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Click);

    PlayerDataPersistant.PlayerData data =
      PlayerDataPersistant.Instance.GetPlayerData(
        GameSetup.Instance.GameCars[CurrCarID].car.
          GetComponent<PlayerDynamics>().carId);

    // A zero price counts as owned, so car 0 always shows Play whatever its record says.
    data.owned = data.owned || carCost[CurrCarID] == 0;
    playBtn.gameObject.SetActive(data.owned);
    purchaseBtn.gameObject.SetActive(!data.owned);
  }

  private void InitializePage()
  {
    this.fsmManager = Camera.main.GetComponent<FiniteStateMachine>(); 
  }

  /// <summary>
  /// The traffic-direction panel appears only when the current world leaves the choice to the user,
  /// and SetTrafficDirection stores the answer.
  /// </summary>
  private void OnEnable()
  {
    askUserPanel.SetActive(
      Singleton<GameCore>.Instance.CurrentWorldInfo.
        trafficDirection == TrafficDirection.AskUser);

    this.InitializePage();

    if(this.fsmManager != null)
    {
      this.fsmManager.enabled = false;
    }
  }

  private void OnDisable()
  {
    if(this.fsmManager != null)
    {
      this.fsmManager.enabled = true;
    }
  }

  public GameObject Lock_Lion;
  public GameObject Lock_Tiger;
  public GameObject Lock_Cheetah;
  public GameObject Lock_Panther;

  /// <summary>
  /// On every fixed step this refreshes the top bar and, for cars 0 to 4, reapplies Play or
  /// Purchase and that car's lock from the PlayerPrefs flags. This is how a Buy_Animal purchase
  /// becomes visible, and for those cars it overrides what ChangeSelectedCar chose. Cars 5 and
  /// above are left to ChangeSelectedCar.
  /// </summary>
  private void FixedUpdate()
  {
    Singleton<UIManager>.Instance.topBar.UpdateData();
    if(CurrCarID == 0)
    {
      playBtn.gameObject.SetActive(true);
      purchaseBtn.gameObject.SetActive(false);
      Lock_Panther.SetActive(false);
      Lock_Cheetah.SetActive(false);
      Lock_Lion.SetActive(false);
      Lock_Tiger.SetActive(false);
    }
    if(CurrCarID==1)
    {
      if(PlayerPrefs.GetInt("Car02")==1)
      {
        purchaseBtn.gameObject.SetActive(false);
        playBtn.gameObject.SetActive(true);
        Lock_Lion.SetActive(false);
      }
      else if(PlayerPrefs.GetInt("Car02")==0)
      {
        purchaseBtn.gameObject.SetActive(true);
        playBtn.gameObject.SetActive(false);
        Lock_Lion.SetActive(true);
      }
    }
    if(CurrCarID==2)
    {
      if(PlayerPrefs.GetInt("Car03")==1)
      {
        purchaseBtn.gameObject.SetActive(false);
        playBtn.gameObject.SetActive(true);
        Lock_Tiger.SetActive(false);
      }
      else if(PlayerPrefs.GetInt("Car03")==0)
      {
        purchaseBtn.gameObject.SetActive(true);
        playBtn.gameObject.SetActive(false);
        Lock_Tiger.SetActive(true);
      }
    }
    if(CurrCarID==3)
    {
      if(PlayerPrefs.GetInt("Car04")==1)
      {
        purchaseBtn.gameObject.SetActive(false);
        playBtn.gameObject.SetActive(true);
        Lock_Cheetah.SetActive(false);
      }
      else if(PlayerPrefs.GetInt("Car04")==0)
      {
        purchaseBtn.gameObject.SetActive(true);
        playBtn.gameObject.SetActive(false);
        Lock_Cheetah.SetActive(true);
      }
    }
    if(CurrCarID==4)
    {
      if(PlayerPrefs.GetInt("Car05")==1)
      {
        purchaseBtn.gameObject.SetActive(false);
        playBtn.gameObject.SetActive(true);
        Lock_Panther.SetActive(false);
      }
      else if(PlayerPrefs.GetInt("Car05")==0)
      {
        purchaseBtn.gameObject.SetActive(true);
        playBtn.gameObject.SetActive(false);
        Lock_Panther.SetActive(true);
      }
    }
  }
  
  private int _currentCarIndex = 0;

  /// <summary>
  /// Tracktor1 to Tracktor5 each show one of these highlights, in matching order, and hide the
  /// other four.
  /// </summary>
  public GameObject ObjectPatii01;
  public GameObject ObjectPatii02;
  public GameObject ObjectPatii03;
  public GameObject ObjectPatii04;
  public GameObject ObjectPatii05;

  /// <summary>
  /// Leaves the locks as they are; FixedUpdate hides all of them on the next step because CurrCarID
  /// is 0.
  /// </summary>
  public void Tracktor1()
  {
    ObjectPatii01.SetActive(true);
    ObjectPatii02.SetActive(false);
    ObjectPatii03.SetActive(false);
    ObjectPatii04.SetActive(false);
    ObjectPatii05.SetActive(false);
    CurrCarID = 0;
    ChangeSelectedCar();
  }

  /// <summary>
  /// Hides the other cars' locks, then sets Lock_Lion and the buttons from Car02. Tracktor3 to
  /// Tracktor5 repeat this pattern with Car03/Tiger, Car04/Cheetah and Car05/Panther.
  /// </summary>
  public void Tracktor2()
  {
    ObjectPatii01.SetActive(false);
    ObjectPatii02.SetActive(true);
    ObjectPatii03.SetActive(false);
    ObjectPatii04.SetActive(false);
    ObjectPatii05.SetActive(false);
    CurrCarID = 1;
    Lock_Panther.SetActive(false);
    Lock_Cheetah.SetActive(false);
    Lock_Tiger.SetActive(false);
    if(PlayerPrefs.GetInt("Car02")==1)
    {
      purchaseBtn.gameObject.SetActive(false);
      playBtn.gameObject.SetActive(true);
      Lock_Lion.SetActive(false);
    }
    else if(PlayerPrefs.GetInt("Car02")==0)
    {
      purchaseBtn.gameObject.SetActive(true);
      playBtn.gameObject.SetActive(false);
      Lock_Lion.SetActive(true);
    }
    // Runs last, so the persistent record decides the buttons until FixedUpdate applies the flag
    // again.
    ChangeSelectedCar();
  }

  public void Tracktor3()
  {
    ObjectPatii01.SetActive(false);
    ObjectPatii02.SetActive(false);
    ObjectPatii03.SetActive(true);
    ObjectPatii04.SetActive(false);
    ObjectPatii05.SetActive(false);
    CurrCarID = 2;
    Lock_Panther.SetActive(false);
    Lock_Cheetah.SetActive(false);
    Lock_Lion.SetActive(false);
    if(PlayerPrefs.GetInt("Car03")==1)
    {
      purchaseBtn.gameObject.SetActive(false);
      playBtn.gameObject.SetActive(true);
      Lock_Tiger.SetActive(false);
    }
    else if(PlayerPrefs.GetInt("Car03")==0)
    {
      purchaseBtn.gameObject.SetActive(true);
      playBtn.gameObject.SetActive(false);
      Lock_Tiger.SetActive(true);
    }
    ChangeSelectedCar();
  }

  public void Tracktor4()
  {
    ObjectPatii01.SetActive(false);
    ObjectPatii02.SetActive(false);
    ObjectPatii03.SetActive(false);
    ObjectPatii04.SetActive(true);
    ObjectPatii05.SetActive(false);
    CurrCarID = 3;
    Lock_Panther.SetActive(false);
    Lock_Lion.SetActive(false);
    Lock_Tiger.SetActive(false);
    if(PlayerPrefs.GetInt("Car04")==1)
    {
      purchaseBtn.gameObject.SetActive(false);
      playBtn.gameObject.SetActive(true);
      Lock_Cheetah.SetActive(false);
    }
    else if(PlayerPrefs.GetInt("Car04")==0)
    {
      purchaseBtn.gameObject.SetActive(true);
      playBtn.gameObject.SetActive(false);
      Lock_Cheetah.SetActive(true);
    }
    ChangeSelectedCar();
  }

  public void Tracktor5()
  {
    ObjectPatii01.SetActive(false);
    ObjectPatii02.SetActive(false);
    ObjectPatii03.SetActive(false);
    ObjectPatii04.SetActive(false);
    ObjectPatii05.SetActive(true);
    CurrCarID = 4;
    Lock_Cheetah.SetActive(false);
    Lock_Lion.SetActive(false);
    Lock_Tiger.SetActive(false);
    if(PlayerPrefs.GetInt("Car05")==1)
    {
      purchaseBtn.gameObject.SetActive(false);
      playBtn.gameObject.SetActive(true);
      Lock_Panther.SetActive(false);
    }
    else if(PlayerPrefs.GetInt("Car05")==0)
    {
      purchaseBtn.gameObject.SetActive(true);
      playBtn.gameObject.SetActive(false);
      Lock_Panther.SetActive(true);
    }
    ChangeSelectedCar();
  }

  /// <summary>
  /// Buys car 1 to 4 with the PlayerPrefs coin count. When the coins cover carCost, it sets the
  /// flag named after the car ID plus one (ID 3 writes Car04), swaps Purchase for Play, lowers the
  /// coins and refreshes the top bar; otherwise it opens the coin pack panel. Car 0 and IDs above 4
  /// do nothing here.
  /// </summary>
  public void Buy_Animal()
  {
    if(CurrCarID==1)
    {
      // The check reads the PlayerPrefs coin count; Coins stores that key too, so the deduction
      // below lowers both once.
      if((PlayerPrefs.GetInt("coins")) >= carCost[1])
      {
        print("Purchased");
        PlayerPrefs.SetInt("Car02",1);
        purchaseBtn.gameObject.SetActive(false);
        playBtn.gameObject.SetActive(true);
        PlayerDataPersistant.Instance.Coins -= carCost[1];
        TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.Coins.ToString();
        TopBar.Instance.coinsText.text = PlayerPrefs.GetInt("coins").ToString();
        TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.coins.ToString();
        Singleton<UIManager>.Instance.topBar.UpdateData();
        
      }
      else
      {
        print("Not Purchased");
        Singleton<UIManager>.Instance.ShowPurchaseScreen(2,showTopBar: true);//just for open coin pack
        Singleton<UIManager>.Instance.popupsMan.SetPanelActive(2);
      }
    }
    if(CurrCarID==2)
    {
      if((PlayerPrefs.GetInt("coins")) >= carCost[2])
      {
        print("Purchased");
        PlayerPrefs.SetInt("Car03",1);
        purchaseBtn.gameObject.SetActive(false);
        playBtn.gameObject.SetActive(true);
        PlayerPrefs.SetInt("coins",PlayerPrefs.GetInt("coins")-carCost[2]);
        TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.Coins.ToString();
        TopBar.Instance.coinsText.text = PlayerPrefs.GetInt("coins").ToString();
        TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.coins.ToString();
        Singleton<UIManager>.Instance.topBar.UpdateData();
        PlayerDataPersistant.Instance.Coins -= carCost[2];
      }
      else
      {
        Singleton<UIManager>.Instance.ShowPurchaseScreen(2,showTopBar: true);//just for open coin pack
        Singleton<UIManager>.Instance.popupsMan.SetPanelActive(2);
      }
    }
    if(CurrCarID==3)
    {
      if((PlayerPrefs.GetInt("coins")) >= carCost[3])
      {
        print("Purchased");
        PlayerPrefs.SetInt("Car04",1);
        purchaseBtn.gameObject.SetActive(false);
        playBtn.gameObject.SetActive(true);
        PlayerDataPersistant.Instance.Coins -= carCost[3];
        TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.Coins.ToString();
        TopBar.Instance.coinsText.text = PlayerPrefs.GetInt("coins").ToString();
        TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.coins.ToString();
        Singleton<UIManager>.Instance.topBar.UpdateData();
      }
      else
      {
        Singleton<UIManager>.Instance.ShowPurchaseScreen(2,showTopBar: true);//just for open coin pack
        Singleton<UIManager>.Instance.popupsMan.SetPanelActive(2);
      }
    }
    if(CurrCarID==4)
    {
      if((PlayerPrefs.GetInt("coins")) >= carCost[4])
      {
        print("Purchased");
        PlayerPrefs.SetInt("Car05",1);
        purchaseBtn.gameObject.SetActive(false);
        playBtn.gameObject.SetActive(true);
        PlayerDataPersistant.Instance.Coins -= carCost[4];
        TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.Coins.ToString();
        TopBar.Instance.coinsText.text = PlayerPrefs.GetInt("coins").ToString();
        TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.coins.ToString();
        Singleton<UIManager>.Instance.topBar.UpdateData();
      }
      else
      {
        Singleton<UIManager>.Instance.ShowPurchaseScreen(2,showTopBar: true);//just for open coin pack
        Singleton<UIManager>.Instance.popupsMan.SetPanelActive(2);
      }
    }
  }

  #region buttons

  /// <summary>
  /// Saves car data and hands GameCore the chosen car's prefab, reading the index through
  /// UIManager's garagePage reference.
  /// </summary>
  public void OnClickPlay()
  {
    PlayerDataPersistant.Instance.SaveCars();
    Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Click);

    Singleton<GameCore>.Instance.selectedCar =
      GameSetup.Instance.GameCars[Singleton<UIManager>.Instance.garagePage.
        CurrCarID].car;

     // With fuel left the booster page opens next; with none the fuel purchase panel is shown
     // instead.
     if(FuelMan.Instance.Fuel >0) {
       Singleton<UIManager>.Instance.ShowPage(UIPages.BuyBooster);
     }
   else{
    Singleton<UIManager>.Instance.ShowPurchaseScreen((int)PopupsMan.PurchaseItemType.Fuel, showTopBar: true);
   }
  }

  /// <summary>
  /// Buys through PlayerDataPersistant instead of the PlayerPrefs flags. After CanAfford and
  /// BuyItem, it copies the car's max stats from its PlayerGameData into the CarList entry, marks
  /// the car bought, saves, and lets ChangeSelectedCar swap Purchase for Play. Otherwise coin panel
  /// 2 opens.
  /// </summary>
  public void OnClickBuy()
  {
    if(
      PlayerDataPersistant.Instance.CanAfford(carCost[CurrCarID]))
    {
      PlayerDataPersistant.Instance.BuyItem(carCost[CurrCarID]);
      PlayerDynamics.PlayerGameData playerGData =
        GameSetup.Instance.GameCars[CurrCarID].car.
          GetComponent<PlayerDynamics>().playerGData;

      GamePlay.CarId carId =
        GameSetup.Instance.GameCars[CurrCarID].car.
          GetComponent<PlayerDynamics>().carId;

      PlayerDataPersistant.Instance.CarList[carId].acceleration =
        playerGData.maxAcceleration;

      PlayerDataPersistant.Instance.CarList[carId].maxSpeed =
        playerGData.maxMaxSpeed;

      PlayerDataPersistant.Instance.CarList[carId].resistance =
        playerGData.maxResistance;

      PlayerDataPersistant.Instance.CarList[carId].nitroSpeed =
        playerGData.maxNitroSpeed;

      PlayerDataPersistant.Instance.GetPlayerData(carId).BuyCar();
      PlayerDataPersistant.Instance.Save();
      ChangeSelectedCar();
    }
    else
    {
      Singleton<UIManager>.Instance.ShowPurchaseScreen(2,
                                                       showTopBar: true);
  }
  }

  #endregion
  #region OtherGame Functions

  /// <summary>
  /// Takes a 1-based car number: j = 1 reads index 0 and j = 9 reads index 8, while j outside 1..9
  /// throws IndexOutOfRangeException.
  /// </summary>
  public PlayerDataPersistant.PlayerData GetCarData(int j)
  {
    int i = j - 1;
    return new PlayerDataPersistant.PlayerData(accValues[i], maxSpeed[i], resistance[i], nitroSpeed[i], carCost[i]);
  }

  #endregion

  // trafic direction
  public void SetTrafficDirection(int i)
  {
    // Any value other than 0 maps to Opposite.
    Singleton<GameCore>.Instance.AskUserDir =
      i == 0 ? TrafficDirection.Forward : TrafficDirection.Opposite;
  }
}
