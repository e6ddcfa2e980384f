using UnityEngine;

// One instance of T in the scene, found lazily (or created when the scene has none).
public class Singleton<T> : MonoBehaviour where T : Component
{
    private static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                T[] found = FindObjectsOfType<T>();
                instance = found.Length > 0 ? found[0] : new GameObject(typeof(T).Name).AddComponent<T>();
            }
            return instance;
        }
    }

    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = this as T;
        }
    }
}
