/*
 * Shows the player's coins, XP, rank, XP bar fill and fuel from PlayerDataPersistant and FuelMan;
 * it refreshes on enable and whenever other code calls UpdateData after a change.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopBar : MonoBehaviour
{
	public Text fuelTimerText, fuelText, coinsText, expText, levelText;
	public Image fuelImg, expBar;

	public static TopBar Instance;

	
    void Start()
    {
        Instance = this;

    }
    void OnEnable()
    {
        UpdateData();
    }
    
	public void UpdateData() {
		coinsText.text = PlayerDataPersistant.Instance.Coins.ToString();
		expText.text = PlayerDataPersistant.Instance.XP.ToString();
		levelText.text = PlayerDataPersistant.Instance.Rank.ToString();
		expBar.fillAmount = PlayerDataPersistant.Instance.CurrentXPPerc;
		fuelText.text = FuelMan.Instance.Fuel.ToString();
        
	}
}
