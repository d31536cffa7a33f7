using UnityEngine;

/// <summary>
/// A MonoBehaviour with one live instance. Instance returns the scene's T if there is one;
/// otherwise it makes a GameObject named after T carrying it, kept across scene loads, since the
/// managers made this way are set up once by Init and used by every scene.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    public static T Instance
    {
        get
        {
            // A destroyed component compares equal to null, so a new one is found or made.
            if (instance == null)
            {
                instance = FindObjectOfType<T>();
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
            }
            return instance;
        }
    }
}
