using UnityEngine;

/// <summary>
/// Instance is the live T of the scene: found again when none is cached or the cached one is destroyed,
/// and null when the scene has none.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
            }
            return instance;
        }
    }
}
