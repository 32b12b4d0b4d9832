/*
 * Keeps a loading animation alive across the scene change. After a 0.1-second delay it starts
 * loading the Main scene asynchronously and, each frame, moves the loader clip, frozen at speed 0,
 * to the current load progress. When loading finishes, it sets the clip to its end and destroys
 * itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SplashLoader : MonoBehaviour
{
    public Animation loader;
    public Text percText;
    
    protected string loaderClip;
    protected AsyncOperation asyncLoad;
    protected bool sessionHasBegun;

    void Awake()
    {
        // The object survives loading the new scene, so the coroutine can finish and destroy it.
        DontDestroyOnLoad(this);
        loaderClip = loader.clip.name;
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(LoadLevel());
    }

    void PreloaderSessionBegin()
    {
        sessionHasBegun = true;
    }

    IEnumerator LoadLevel()
    {
        loader.Play(loaderClip);
        loader[loaderClip].speed = 0f;
        loader[loaderClip].normalizedTime = 0f;

        asyncLoad = SceneManager.LoadSceneAsync("Main");

        while (!asyncLoad.isDone)
        {
            loader[loaderClip].normalizedTime = asyncLoad.progress;
            yield return new WaitForEndOfFrame();
        }

        asyncLoad = null;
        loader[loaderClip].normalizedTime = 1f;

        sessionHasBegun = true;
        while (!sessionHasBegun)
        {
            yield return new WaitForEndOfFrame();
        }

        Destroy(gameObject);
    }
}
