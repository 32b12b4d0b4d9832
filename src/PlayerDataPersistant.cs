/*
 * Holds the player's coins, experience and per-car stats and ownership, and writes them to
 * PlayerPrefs. Awake reads the saved values over defaults taken from the garage page. Coins are
 * written as they change, while XP and cars are written by Save or SaveCars. Rank and progress
 * toward the next rank are derived from XP.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's coins, experience and cars, kept in PlayerPrefs and loaded at Awake.
/// </summary>
public class PlayerDataPersistant : Singleton<PlayerDataPersistant>
{
    /// <summary>
    /// One car's upgrade levels, price and whether the player owns it.
    /// </summary>
    [System.Serializable]
    public class PlayerData
    {
        public int acceleration, maxSpeed, resistance, nitroSpeed, cost;
        public bool owned;

        public PlayerData(int acceleration, int maxSpeed, int resistance, int nitroSpeed, int cost)
        {
            this.acceleration = acceleration;
            this.maxSpeed = maxSpeed;
            this.resistance = resistance;
            this.nitroSpeed = nitroSpeed;
            this.cost = cost;
        }

        /// <summary>
        /// Only sets the flag. It is stored by the next SaveCars.
        /// </summary>
        public void BuyCar()
        {
            owned = true;
        }
    }

    /// <summary>
    /// Experience points that each rank takes.
    /// </summary>
    public const int XPPerRank = 100;

    /// <summary>
    /// Writing this field directly skips PlayerPrefs, while the Coins property writes through.
    /// </summary>
    public int coins;
    public int XP;
    public Dictionary<GamePlay.CarId, PlayerData> CarList = new Dictionary<GamePlay.CarId, PlayerData>();

    /// <summary>
    /// Every set also stores the coins under "coins", the key UIGaragePage.Buy_Animal reads.
    /// </summary>
    public int Coins
    {
        get { return coins; }
        set
        {
            coins = value;
            PlayerPrefs.SetInt("coins", value);
        }
    }

    public int Rank
    {
        // Rank starts at 1 and rises every 100 XP: XP 0 is rank 1, and 250 is rank 3.
        get { return 1 + XP / XPPerRank; }
    }

    /// <summary>
    /// The 0 to 1 share of the way to the next rank.
    /// </summary>
    public float CurrentXPPerc
    {
        // The remainder within the current rank: XP 250 gives 50/100 = 0.5.
        get { return (XP % XPPerRank) / (float)XPPerRank; }
    }

    /// <summary>
    /// UIManager's garage page must exist before this runs, since each car's base stats come from
    /// it.
    /// </summary>
    void Awake()
    {
        coins = PlayerPrefs.GetInt("coins");
        XP = PlayerPrefs.GetInt("xp");
        foreach (GamePlay.CarId carId in System.Enum.GetValues(typeof(GamePlay.CarId)))
        {
            // Each car starts from the garage's stats; saved values replace them.
            PlayerData data = Singleton<UIManager>.Instance.garagePage.GetCarData((int)carId + 1);
            // Car01 is saved under keys starting "car0", through "car4" for Car05.
            string key = "car" + (int)carId;
            data.acceleration = PlayerPrefs.GetInt(key + "acc", data.acceleration);
            data.maxSpeed = PlayerPrefs.GetInt(key + "speed", data.maxSpeed);
            data.resistance = PlayerPrefs.GetInt(key + "res", data.resistance);
            data.nitroSpeed = PlayerPrefs.GetInt(key + "nitro", data.nitroSpeed);
            // A missing key reads as 0, so a new player owns no car.
            data.owned = PlayerPrefs.GetInt(key + "owned") == 1;
            CarList[carId] = data;
        }
    }

    public PlayerData GetPlayerData(GamePlay.CarId carId)
    {
        // Awake fills an entry for every CarId, so any enum value is found.
        return CarList[carId];
    }

    public bool CanAfford(int price)
    {
        // A price equal to the balance is affordable.
        return coins >= price;
    }

    public void BuyItem(int price)
    {
        // Setting Coins stores the coins, and Save stores XP and every car.
        Coins -= price;
        Save();
    }

    public void UpdateExperiencePoints(int points)
    {
        XP += points;
        Save();
    }

    public void Save()
    {
        // Coins are not written here, because the Coins setter already stores them.
        PlayerPrefs.SetInt("xp", XP);
        SaveCars();
    }

    public void SaveCars()
    {
        foreach (KeyValuePair<GamePlay.CarId, PlayerData> car in CarList)
        {
            string key = "car" + (int)car.Key;
            PlayerPrefs.SetInt(key + "acc", car.Value.acceleration);
            PlayerPrefs.SetInt(key + "speed", car.Value.maxSpeed);
            PlayerPrefs.SetInt(key + "res", car.Value.resistance);
            PlayerPrefs.SetInt(key + "nitro", car.Value.nitroSpeed);
            PlayerPrefs.SetInt(key + "owned", car.Value.owned ? 1 : 0);
        }
    }
}
