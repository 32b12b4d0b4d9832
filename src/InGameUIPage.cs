/*
 * Drives the in-game HUD. On enable it shows the countdown, locks the pause button, caches the
 * shared UI data component and refreshes coins, speed, timer, distance and mission text. In each
 * LateUpdate it refreshes the shared data, looks up the tagged player again when that object
 * changes, and redraws speed; the timer, distance and coin labels redraw only when a 0.12-second
 * countdown on the master time source expires. Button and pointer input goes to the player's
 * components by SendMessage, and coin rewards are added straight to the gameplay singleton's coin
 * count. The pause panel pauses and resumes the master time source.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Linq;
using System.Globalization;

/// <summary>
/// Single instance - window is shown only once and all data is dynamic.
/// Purpose: singles out all the methods and fields for showing the ingame frontend.
/// Updates UI values, and handles other operations.
/// </summary>
public class InGameUIPage : MonoBehaviour
{
    /// <summary>
    /// Index 0 holds the controls for ordinary cars and index 1 the controls for the tank;
    /// EnableDisableUIButtons shows exactly one of them.
    /// </summary>
    public GameObject[] tankNonTankBtn;

    public Text coinsText;

    public Text timeText;
    public Text mileStoneDistance;
    public Text nitroCountText;
    public Text speedText;
    public GameObject saveMePanel, pausePanel, countDownPanel, tickTockBar;
    public Image checkBarFill, timerBarFill, nitroBarIndicator,SpeedBar;
    public Button pauseButton, nitroBtn, hornBtn, dipperBtn;
    public Scrollbar mileStoneBar;
    public Animator nitroAnim;

    public GameObject missionObjectParent;
    public GameObject missionCompleteSymbol;
    public Text missionTitle, missionDetail, missionProgress;
    protected GameObject player;
    /// <summary>
    /// Resolved in LateUpdate from the object tagged Player; the input and speed methods need it to
    /// be set before they run.
    /// </summary>
    protected PlayerDynamics playerKinematics;

    protected DataForUI uiSharedData;

    /// <summary>
    /// Delay between queries into uiSharedData
    /// </summary>
    protected float updateTimer = 0.1f;

    /// <summary>
    /// Assigned in Start, so it stays null until this page's first Start has run.
    /// </summary>
    public static InGameUIPage Instance;

    /// <summary>
    /// One label per digit of the six-digit odometer, collected from tickTockBar's children in
    /// Awake.
    /// </summary>
    private Text[] meterTextItem;
    public GameObject NitroBar;

    void Start()
    {
        Instance = this;
        // The nitro bar starts hidden until OnNitroActive shows it.
        Instance.NitroBar.SetActive(false);
    }

    void Awake()
    {
        // Awake runs once per component, so enabling the page again does not add these handlers a
        // second time.
        pauseButton.onClick.AddListener(PauseClicked);
        nitroBtn.onClick.AddListener(ActivateNitro);
        hornBtn.onClick.AddListener(OnClickHorn);
        dipperBtn.onClick.AddListener(OnClickActivateDipper);

        // SetTickTockBar writes digit i into label i, so at least six labels are needed, and their
        // order sets the digit order.
        meterTextItem = tickTockBar.GetComponentsInChildren<Text>();
    }

    public void OnClickFireTank()
    {
        // SendMessage calls FireTank on every component of the player's GameObject that defines
        // it.
        playerKinematics.SendMessage("FireTank");
    }

    public void EnableDisableUIButtons(bool isTank)
    {
        tankNonTankBtn[0].SetActive(!isTank);
        tankNonTankBtn[1].SetActive(isTank);
    }

    void OnEnable()
    {
        countDownPanel.SetActive(true);
        saveMePanel.SetActive(false);
        Singleton<UIManager>.Instance.inGamePage.pauseButton.interactable = false;

        // Passing false also resumes the master time source if it is still paused.
        ActivatePausePanel(false);
        // This must be assigned before UpdateDistanceTime below, which reads checkpoint and
        // odometer values from it.
        uiSharedData = Singleton<UIManager>.Instance.GetComponent<DataForUI>();

        //prepares / refreshes some values
        Singleton<GamePlay>.Instance.SendMessage("OnInitGameplayTime");
        UpdateIngameCoinsText();
        // true resets the speed text and bar to zero without touching playerKinematics, which may
        // not be resolved yet.
        SetSpeedData(true);
        UpdateDistanceTime();
        UpdateMissionPanelData();
    }

    protected void UpdateDistanceTime()
    {
        // Only the seconds within the minute of GameplayTime are shown (see FormatSeconds).
        timeText.text = FormatSeconds(Singleton<GamePlay>.Instance.GameplayTime);

        // This is skipped when the initial time is zero or less, which avoids a division by zero;
        // the bar then keeps its last fill.
        if (Singleton<GamePlay>.Instance.InitGameplayTime > 0f)
        {
            // For example, 30 of 60 seconds gives a fill of 0.5, and any value above the initial
            // time clamps to 1.
            float timeFill = Mathf.Clamp01(Singleton<GamePlay>.Instance.GameplayTime / Singleton<GamePlay>.Instance.InitGameplayTime);

            timerBarFill.fillAmount = timeFill;
        }
        // The checkpoint distance is scaled by ObraNor.GameUtils.ToCarMeters and truncated toward
        // zero for display.
        mileStoneDistance.text = ((int)(uiSharedData. CheckpointDistance * ObraNor.GameUtils.ToCarMeters)).ToString();

        float fillVal = 1f;
        // With no base distance the bars show full; otherwise the fill is the part already
        // covered, so 250 left of 1000 gives 0.75.
        if (uiSharedData.BaseCheckPointDistance != 0f)
        {
            fillVal = 1f - (uiSharedData.CheckpointDistance / uiSharedData.BaseCheckPointDistance);
        }
        checkBarFill.fillAmount = fillVal;
        mileStoneBar.value = fillVal;
        SetTickTockBar(uiSharedData.InterfaceDistance);
    }

    public static string FormatSeconds(float time)
    {
        // Negative time shows as 00, and only the seconds within the minute are kept, so 125.7
        // becomes 05.
        time = Mathf.Max(time, 0f);
        int seconds = Mathf.FloorToInt(time) % 60;
        return string.Format(CultureInfo.InvariantCulture, "{0:D2}", seconds);
    }

    void LateUpdate()
    {
        // The shared data is refreshed every frame, before the throttled update below reads it.
        uiSharedData.UpdateSharedData();
        // This counts down with the master time source's DeltaTime; when it drops below zero, the
        // labels refresh and the countdown restarts at 0.12 seconds.
        updateTimer -= Singleton<TimeManager>.Instance.MasterSource.DeltaTime;
        if (updateTimer < 0f)
        {
            updateTimer = 0.12f;
            UpdateDistanceTime();
            UpdateIngameCoinsText();
        }

        // FindGameObjectWithTag runs every frame for this comparison, but the PlayerDynamics
        // component is fetched again only when the tagged object changes.
        if (player != GameObject.FindGameObjectWithTag("Player"))
        {
            player = GameObject.FindGameObjectWithTag("Player");
            playerKinematics = player.GetComponent<PlayerDynamics>();
        }
        // This runs every frame, but the display changes only when speed moves by more than 1 (see
        // SetSpeedData).
        SetSpeedData(false);
    }

    void OnSetAlphaOnCombo(float _currAlpha)
    {
        float alpha = Mathf.Clamp01(_currAlpha);
    }

    public void UpdateIngameCoinsText()
    {
        coinsText.text = Singleton<GamePlay>.Instance.CoinsCollected.ToString();
    }

    void OnScoreForCollision(Vector3 worldPos)
    {
        // The bonus is the collision score times the distance multiplier, so 10 and 3 add 30
        // coins; worldPos is not used.
        int bonusPoints = (uiSharedData.scoreForCollision * uiSharedData.ScoreDistanceMultiplier);

        Singleton<GamePlay>.Instance.CoinsCollected += bonusPoints;
    }

    public void OnCoinsForCollision(Vector3 worldPos, int howManyCoins, bool waterfallEffect = false)
    {
        // Scaled by the gameplay money multiplier, so 5 coins at multiplier 2 add 10; worldPos and
        // waterfallEffect do not change the result.
        howManyCoins = howManyCoins * Singleton<GamePlay>.Instance.MoneyMultiplier;
        Singleton<GamePlay>.Instance.CoinsCollected += howManyCoins;
    }

    void OnPoliceDestroyed()
    {
        // A flat 100-coin reward, not scaled by the money multiplier.
        Singleton<GamePlay>.Instance.CoinsCollected += 100;
    }

    public void ActivatePausePanel(bool activate)
    {
        pausePanel.SetActive(activate);
        // Resume is called only when the source reports that it is paused, so hiding the panel
        // when nothing is paused leaves the time source untouched.
        if (activate)
        {
            Singleton<TimeManager>.Instance.MasterSource.Pause();
        }
        else
        {
            if (Singleton<TimeManager>.Instance.MasterSource.IsPaused)
            {
                Singleton<TimeManager>.Instance.MasterSource.Resume();
            }
        }
    }

    public void UpdateMissionPanelData()
    {
        // The current mission is read on each call, and the complete symbol follows isDone, so it
        // is hidden again for an unfinished mission.
        MissionMan.Mission mission = Singleton<MissionMan>.Instance.currentMission;
        missionTitle.text = mission.title;
        missionDetail.text = mission.detail;
        // Shown as progress/target, for example 3/10.
        missionProgress.text = mission.progress + "/" + mission.target;
        missionCompleteSymbol.SetActive(mission.isDone);
    }

    public void SetProgressBarVisibility(bool visible)
    {
        mileStoneBar.gameObject.SetActive(visible);
    }

    void PauseClicked()
    {
        AllAdsScript.Instance.ShowAllAdsFunc(GoogleMobileAds.Api.AdPosition.Bottom,false,false,true,false,false,false);
        // The click sound plays at once, and the change to Paused and the time pause are deferred
        // to the end of the current frame.
        StartCoroutine(PauseGameTask());
    }

    IEnumerator PauseGameTask()
    {
        Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Click);
        yield return new WaitForEndOfFrame();
        Singleton<GamePlay>.Instance.ChangeState(GamePlay.GameplayStates.Paused);
        ActivatePausePanel(true);
    }

    void ActivateNitro()
    {
        Singleton<GamePlay>.Instance.ActivateNitroBooster();
    }
    /// <summary>
    /// OnNitroActive sets this to true; nothing in this class sets it back to false.
    /// </summary>
    public bool nitroBarShown;
    void OnClickHorn()
    {
        playerKinematics.SendMessage("ActivateHorn");
    }

    void OnClickActivateDipper()
    {
        playerKinematics.SendMessage("ActivateDipper");
    }

    public void OnNitroActive(bool active)
    {
        // The indicator follows active, but the outer bar is shown either way; only HideNitro
        // hides it again.
        nitroBarIndicator.gameObject.SetActive(active);
        Instance.NitroBar.SetActive(true);
        nitroBarShown = true;
    }

    /// <summary>
    /// Holds the last raw ratio passed to OnNitroBarUpdate, stored before clamping.
    /// </summary>
    public float currentWidth;

    /// <summary>
    /// Holds the speed last written to the HUD; SetSpeedData compares against it to skip small
    /// changes.
    /// </summary>
    private float prevVal;

    public void OnNitroBarUpdate(float ratio)
    {
        currentWidth = ratio;
        // Ratios outside 0 to 1 are clamped for the fill only, so 1.3 fills fully while
        // currentWidth keeps 1.3.
        nitroBarIndicator.fillAmount = Mathf.Clamp(currentWidth, 0f, 1f);
        // Every call restarts the timer, so the bar hides seven seconds after the last call.
        StopCoroutine("HideNitro");
        StartCoroutine("HideNitro");
    }

    /// <summary>
    /// WaitForSeconds uses Unity's scaled time, not the master time source, so pausing the master
    /// source does not delay the hiding.
    /// </summary>
    IEnumerator HideNitro()
    {
        yield return new WaitForSeconds(7);
        Instance.NitroBar.SetActive(false);
    }

    public void MissionCompleted()
    {
        // This plays the sound and shows the symbol but leaves the title and progress text
        // unchanged; UpdateMissionPanelData refreshes those.
        Singleton<SoundsMan>.Instance.PlayGeneralGameSound(SoundsMan.GeneralGameSounds.MissionCompleted);
        missionCompleteSymbol.SetActive(true);
    }
    private void SetTickTockBar(int val)
    {
        // Pads the value to six digits, so 4321 becomes 004321 and each label gets one character;
        // longer numbers show only their first six characters.
        string s = string.Format("{0:000000}",val);
        for (int i = 0; i < 6; i++)
        {
            meterTextItem[i].text = s[i].ToString();
        }
    }

    /// <summary>
    /// A press call sends the Down message and a release call sends the Up message to every
    /// component on the player object that defines it.
    /// </summary>
    public void OnLeftPointer(bool down)
    {
        playerKinematics.SendMessage(down ? "OnLeftInputDown" : "OnLeftInputUp");
    }

    public void OnRightPointer(bool down)
    {
        playerKinematics.SendMessage(down ? "OnRightInputDown" : "OnRightInputUp");
    }

    void OnTimeEnded()
    {
        // Opens the save-me panel and shows an ad.
        saveMePanel.SetActive(true);
        AllAdsScript.Instance.ShowAllAdsFunc(GoogleMobileAds.Api.AdPosition.Bottom, false, false, true, false, false, false);
    }
    private void SetSpeedData(bool first = false)
    {
        if (first)
        {
            speedText.text = "0";
            SpeedBar.fillAmount = 0;
        }
        else
        {
            // The label and bar change only after speed moves more than 1 from the last shown
            // value, so a change from 50 to 50.8 leaves 50 on screen.
            float cVal = Mathf.Abs(playerKinematics.Speed - prevVal);
            if (cVal > 1)
            {
                prevVal = playerKinematics.Speed;
                speedText.text = (int)prevVal + "";

                // The fill is speed divided by maxSpeedMin, so 60 of 120 gives 0.5; fillAmount
                // clamps anything above 1.
                SpeedBar.fillAmount = (prevVal / playerKinematics.maxSpeedMin);
            }
        }
    }
}
