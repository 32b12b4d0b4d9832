/*
 * Shows a stat as a bar filled in tenths, so value 7 fills 0.7.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageCarPowerData : MonoBehaviour
{
    public Text titleTxt;
    public Image barImg;

    public void SetProgress(int value)
    {
        barImg.fillAmount = (value/10.0f);
    }
}
