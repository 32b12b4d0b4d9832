using UnityEngine;

/// <summary>
/// The run: its state, race clock, save-mes and run coins.
/// </summary>
public class GamePlay : Singleton<GamePlay>
{
    public enum GameplayStates
    {
        Offgame,
        Racing,
        Paused,
        TimeOut,
    }

    public enum CarId
    {
        Car01,
        Car02,
        Car03,
        Car04,
        Car05,
    }

    public float StartTime = 30f;
    public float CheckpointBonusTime = 15f;
    public GameObject MainCamera;
    public int SaveMeCounter;
    public int CoinsCollected;
    public int MoneyMultiplier = 1;
    public float GameplayTime;
    public float InitGameplayTime;
    public int TrafficLevel;

    public GameplayStates State { get; private set; }

    public void ChangeState(GameplayStates state)
    {
        State = state;
    }

    void OnInitGameplayTime()
    {
        InitGameplayTime = StartTime;
        GameplayTime = StartTime;
    }

    /// <summary>
    /// While racing the clock falls; at 0 the in-game page is told once and the state is TimeOut.
    /// </summary>
    void Update()
    {
        if (State != GameplayStates.Racing)
        {
            return;
        }
        GameplayTime -= Singleton<TimeManager>.Instance.MasterSource.DeltaTime;
        if (GameplayTime <= 0f)
        {
            GameplayTime = 0f;
            ChangeState(GameplayStates.TimeOut);
            Singleton<UIManager>.Instance.inGamePage.SendMessage("OnTimeEnded");
        }
    }

    /// <summary>
    /// A checkpoint's bonus; the flag that comes with the message doesn't change it.
    /// </summary>
    void OnUpdateGameplayTime(bool flag)
    {
        GameplayTime += CheckpointBonusTime;
    }

    public void OnSaveMeHelpingHandPressed(float seconds)
    {
        GameplayTime += seconds;
        ChangeState(GameplayStates.Racing);
    }

    void RaceStarted()
    {
        ChangeState(GameplayStates.Racing);
        Singleton<UIManager>.Instance.inGamePage.countDownPanel.SetActive(false);
        Singleton<UIManager>.Instance.inGamePage.pauseButton.interactable = true;
    }

    /// <summary>
    /// The next stretch gets more traffic.
    /// </summary>
    void OnChangeVehicleSpawnData()
    {
        TrafficLevel++;
    }

    public void ActivateNitroBooster()
    {
        GameObject.FindGameObjectWithTag("Player").SendMessage("ActivateNitro");
    }

    public void ResetEnvironment()
    {
        CoinsCollected = 0;
        SaveMeCounter = 0;
        TrafficLevel = 0;
        Singleton<UIManager>.Instance.GetComponent<DataForUI>().ResetDistances();
        PlayerDynamics car = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerDynamics>();
        car.transform.position = Vector3.zero;
        car.Speed = 0f;
        ChangeState(GameplayStates.Offgame);
    }
}
