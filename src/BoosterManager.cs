/*
 * Wires the booster page's start button in Awake, so that a click plays the click sound and has
 * GameCore start a run.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterManager : MonoBehaviour
{
    public Button startBtn;

    void Awake()
    {
        startBtn.onClick.AddListener(OnClickStart);
    }

    void OnClickStart()
    {
        Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Click);
        Singleton<GameCore>.Instance.StartGame();
    }
}
