/*
 * Runs the save-me screen. Enabling it counts one more use, pauses the master time source, and
 * disables the button once uses exceed the number of save-me prices; disabling it resumes time.
 * Saving costs 5 fuel and calls GamePlay's helping-hand handler with 10, or opens the fuel shop
 * when fuel is short. Quitting, or saving after the mission is done, converts distance to
 * experience, banks the collected coins and leaves the game.
 */
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class SaveMePage : MonoBehaviour
{
    public Text saveMeText;
    public Button saveMeBtn;

    void OnEnable()
    {
        // The counter rises until it passes the number of save-me prices, which disables the button.
        if (Singleton<GamePlay>.Instance.SaveMeCounter <= GameSetup.Instance.saveMeFuelPrices.Length)
        {
            // The label always reads 5, the fuel cost that OnClickSaveMe charges.
            saveMeText.text = 5.ToString();
            Singleton<GamePlay>.Instance.SaveMeCounter++;
        }
        // With 3 prices, a counter of 3 moves to 4 and the button is disabled; later openings
        // leave the counter at 4.
        saveMeBtn.interactable = (Singleton<GamePlay>.Instance.SaveMeCounter <= GameSetup.Instance.saveMeFuelPrices.Length);

        Singleton<TimeManager>.Instance.MasterSource.Pause();
    }

    void OnDisable()
    {
        // The null check lets this run when no TimeManager instance exists.
        if (Singleton<TimeManager>.Instance != null && Singleton<TimeManager>.Instance.MasterSource.IsPaused)
        {
            Singleton<TimeManager>.Instance.MasterSource.Resume();
        }
    }
    public void OnClickSaveMe()
    {
        // A finished mission makes the save button act as quit.
        if (Singleton<MissionMan>.Instance.currentMission.isDone)
        {
            OnClickQuit();
        }
        else
        {
            if (FuelMan.Instance.Fuel >= 5)
            {
                // Fuel is taken only when at least 5 is available; the page then hides itself,
                // which resumes time through OnDisable.
                FuelMan.Instance.Fuel -= 5;
                Singleton<GamePlay>.Instance.OnSaveMeHelpingHandPressed(10);
                gameObject.SetActive(false);

            }
            else
            {
                Singleton<UIManager>.Instance.ShowPurchaseScreen((int)PopupsMan.PurchaseItemType.Fuel, false);
            }
        }
    }

    public void OnClickQuit()
    {
        //POST GAME PLAY

        //Level Moderator
        PlayerDataPersistant.Instance.UpdateExperiencePoints(Singleton<UIManager>.Instance.GetComponent<DataForUI>().InterfaceDistance / 100);

        //Coin Management
        PlayerDataPersistant.Instance.Coins += Singleton<GamePlay>.Instance.CoinsCollected;
        
        // This runs after experience and coins are banked; experience is InterfaceDistance / 100,
        // so 2550 gives 25.
        Singleton<UIManager>.Instance.QuitFromGame();
    }
}
