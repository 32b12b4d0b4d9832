using UnityEngine;

public class GameCore : Singleton<GameCore>
{
    [System.Serializable]
    public class WorldInfo
    {
        public string name;
        /// <summary>
        /// The rank that unlocks the world.
        /// </summary>
        public int rank;
        public TrafficDirection trafficDirection;
    }

    public WorldInfo[] worlds = new WorldInfo[]
    {
        new WorldInfo { name = "Farm", rank = 1, trafficDirection = TrafficDirection.Forward },
        new WorldInfo { name = "Valley", rank = 2, trafficDirection = TrafficDirection.Opposite },
        new WorldInfo { name = "Highway", rank = 3, trafficDirection = TrafficDirection.AskUser },
    };

    public WorldInfo CurrentWorldInfo;
    public TrafficDirection AskUserDir;
    public GameObject selectedCar;

    void Awake()
    {
        CurrentWorldInfo = worlds[0];
    }

    /// <summary>
    /// Takes a fuel, resets the run, puts a copy of the selected car on the road and runs the countdown.
    /// </summary>
    public void StartGame()
    {
        FuelMan.Instance.Fuel--;
        Singleton<GamePlay>.Instance.ResetEnvironment();

        Destroy(GameObject.FindGameObjectWithTag("Player"));
        GameObject car = Instantiate(selectedCar);
        car.tag = "Player";
        car.SetActive(true);
        Singleton<UIManager>.Instance.OnChangePlayerCar();

        Singleton<MissionMan>.Instance.StartNextMission();
        Singleton<UIManager>.Instance.ShowPage(UIPages.InGame);
        Singleton<UIManager>.Instance.StartCoroutine(Singleton<UIManager>.Instance.OnReadyEnded());
    }
}
