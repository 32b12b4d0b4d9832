using UnityEngine;

public class FuelMan : Singleton<FuelMan>
{
    /// <summary>
    /// A new player starts with this much fuel.
    /// </summary>
    public const int StartFuel = 10;

    public int Fuel
    {
        get { return PlayerPrefs.GetInt("fuel", StartFuel); }
        set { PlayerPrefs.SetInt("fuel", value); }
    }
}
