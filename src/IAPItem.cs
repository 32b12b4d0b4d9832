/*
 * Serializable record for one coin pack: its store identifiers, icon, coin reward and displayed
 * USD price.
 */
using UnityEngine;

[System.Serializable]
public class IAPItem
{
    public string iapItemName;
    public Sprite iapSprite;
    public string iapItemId;
    public string iapAppleID;
    public string iapAndroidID;
    public string iapAmazonID;
    public int coinsCount;
    public float priceUSD;
}
