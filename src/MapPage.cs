/*
 * Shows a lock over each world above the player's rank. A click on an unlocked world makes it
 * GameCore's current world and opens the garage.
 */
using UnityEngine;

public class MapPage : MonoBehaviour
{
    /// <summary>
    /// One lock a world, in the order of GameCore's worlds.
    /// </summary>
    public GameObject[] worldLocks;

    public void CheckForWorldUnlocked()
    {
        for (int i = 0; i < worldLocks.Length; i++)
        {
            worldLocks[i].SetActive(IsLocked(i));
        }
    }

    public void OnClickWorld(int i)
    {
        if (IsLocked(i))
        {
            return;
        }
        Singleton<GameCore>.Instance.CurrentWorldInfo = Singleton<GameCore>.Instance.worlds[i];
        Singleton<UIManager>.Instance.ShowPage(UIPages.Garage);
    }

    bool IsLocked(int world)
    {
        // At rank 1, Valley (rank 2) and Highway (rank 3) are locked, while Farm is open.
        return PlayerDataPersistant.Instance.Rank < Singleton<GameCore>.Instance.worlds[world].rank;
    }
}
