using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// What the engine would do from the project's assets: it knows every scene (a class named <Scene>Scene with a
// static Build()) and every prefab table (a class named *Prefabs with a static Register()).
public static class Host
{
    static readonly Type[] types = typeof(Host).Assembly.GetTypes();

    // Call once per run (and after each Engine.Reset in tests).
    public static void Setup ()
    {
        Engine.BuildScene = BuildScene;
        // The script execution order: input is polled first; a stand wakes before its character, whose Upgrade uses it.
        Engine.RunFirst.Add(typeof(InputManager));
        Engine.RunFirst.Add(typeof(PlayerStand));
        foreach (Type t in types.Where(t => t.Name.EndsWith("Prefabs")))
        {
            t.GetMethod("Register", BindingFlags.Public | BindingFlags.Static)?.Invoke(null, null);
        }
    }

    public static bool BuildScene (string name)
    {
        Type scene = types.FirstOrDefault(t => t.Name == name + "Scene");
        MethodInfo build = scene?.GetMethod("Build", BindingFlags.Public | BindingFlags.Static);
        if (build == null)
        {
            return false;
        }
        // The persistent services sit in every scene; a second copy destroys itself.
        SoundManagerPrefab();
        MenuParts.Achievements();
        build.Invoke(null, null);
        return true;
    }

    static void SoundManagerPrefab ()
    {
        GameObject go = new GameObject("SoundManager");
        SoundManager sm = go.AddComponent<SoundManager>();
        foreach (string f in new[] { "AudioSourceBGM", "AudioSourceSE", "AudioSourcePlayer", "AudioSourceBoss" })
        {
            GameObject child = new GameObject(f);
            child.transform.SetParent(go.transform, false);
            Engine.Set(sm, f, child.AddComponent<AudioSource>());
        }
    }

    // A blank child object with component T, as a scene or prefab holds one, at (x, y) in its parent.
    public static T Child<T> (GameObject parent, string name, float x = 0, float y = 0) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go.AddComponent<T>();
    }

    // A pool of a template's copies.
    public static SimpleObjectPooler Pool (GameObject parent, string name, GameObject template, int size = 3)
    {
        SimpleObjectPooler pool = Child<SimpleObjectPooler>(parent, name);
        pool.GameObjectToPool = template;
        pool.PoolSize = size;
        return pool;
    }
}
