/*
 * Instance and Awake share one static field, so whichever runs first claims it; Instance may find
 * or create T before any Awake.
 */
using UnityEngine;

// A singleton that survives scene loads; a second copy destroys itself.
public class PersistentSingleton<T> : MonoBehaviour where T : Component
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                T[] found = FindObjectsOfType<T>();
                // With none found, a new object named after T is made.
                instance = found.Length > 0 ? found[0] : new GameObject(typeof(T).Name).AddComponent<T>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            // Destroys the whole duplicate GameObject, with every other component on it.
            Destroy(gameObject);
        }
    }
}
