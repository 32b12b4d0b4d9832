/*
 * Pause popup buttons: Resume hides the pause panel and returns gameplay to Racing, and Quit
 * leaves through UIManager.QuitFromGame.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPausePopup: MonoBehaviour
{
   public void OnClickResume()
  {
    Singleton<UIManager>.Instance.inGamePage.ActivatePausePanel(false);
    Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Click);
    Singleton<GamePlay>.Instance.ChangeState(GamePlay.GameplayStates.Racing);
  
  }

  public void OnClickQuit()
  {
           Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Click);
          Singleton<UIManager>.Instance.QuitFromGame();  
  }
}
