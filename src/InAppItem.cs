/*
 * Holds the icon, quantity label, price label and buy button of one shop entry; SetValues fills
 * the three visuals, and the caller attaches the button listener.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Represents each IAP item button
/// </summary>
public class InAppItem : MonoBehaviour
{
    public Image iconImg;
    public Text quantityText;
    public Text priceText;
    public Button purchaseButton;

    public void SetValues(String quantity, String price, Sprite img)
    {
        quantityText.text = quantity;
        priceText.text = price;
        iconImg.sprite = img;
    }
}
