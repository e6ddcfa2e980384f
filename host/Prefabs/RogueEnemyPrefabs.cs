using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The rogue enemies ("RogueEnemy/<Name>") and bosses ("RogueBoss/<Name>"), one for each name in the
// enemies' and bosses' data: the unit AI<Name> with its hit box and animator, and a blank child for
// each part its inspector names (damagers, gunners with their shots, check points, sounds).
public static class RogueEnemyPrefabs
{
    public static void Register ()
    {
        foreach (var (folder, data) in new[] { ("RogueEnemy/", "AllEnemiesStats"), ("RogueBoss/", "AllBossesStats") })
        {
            foreach (EnemiesStats stats in JsonUtility.FromJson<AllEnemiesStats>(Resources.Load<TextAsset>("Data/" + data).text).enemiesStats)
            {
                string name = stats.Name;
                Engine.Prefabs[folder + name] = () => Unit(name);
            }
        }
    }

    static GameObject Unit (string name)
    {
        GameObject go = new GameObject(name) { tag = "AI", layer = LayerMask.NameToLayer("Player2") };
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        Fill(go.AddComponent(typeof(AIRogue).Assembly.GetType("AI" + name)), typeof(AI));
        return go;
    }

    // Sets every inspector field the unit's own classes declare (below the given base).
    static void Fill (Component c, Type upTo)
    {
        for (Type t = c.GetType(); t != upTo; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(f => f.IsDefined(typeof(SerializeField))))
            {
                object v = Part(c.gameObject, f.Name, f.FieldType);
                if (v != null)
                {
                    f.SetValue(c, v);
                }
            }
        }
    }

    static object Part (GameObject go, string name, Type type)
    {
        if (type.IsArray)
        {
            Type e = type.GetElementType();
            int n = e == typeof(AudioClip) ? 8 : 3;
            Array a = Array.CreateInstance(e, n);
            for (int i = 0; i < n; i++)
            {
                a.SetValue(Part(go, name + i, e), i);
            }
            return a;
        }
        if (type == typeof(AudioClip))
        {
            return Resources.Load<AudioClip>("Audio/" + name);
        }
        if (type == typeof(GameObject))
        {
            switch (name)
            {
                case "self": return go;
                case "moveAttackBullet": return Engine.Prefab(Clacker);
                case "AICrucibleKnightGunnerGo": return Engine.Prefab(KnightGunner);
                default: return null;
            }
        }
        if (!typeof(Component).IsAssignableFrom(type))
        {
            return null;
        }
        GameObject part = new GameObject(name) { layer = go.layer };
        part.transform.SetParent(go.transform, false);
        // The knight's look-ahead points: the player and walls ahead, the floor ahead and below.
        part.transform.localPosition = name == "cliffCheck" ? new Vector3(1, -1) : name.EndsWith("Check") ? Vector3.right : Vector3.zero;
        Component p = part.AddComponent(type);
        if (p is Damager d)
        {
            d.size = new Vector2(2, 2);
            d.Layers = LayerMask.GetMask("Player1");
        }
        if (p is DamagerTrigger)
        {
            part.AddComponent<BoxCollider2D>().isTrigger = true;
        }
        if (p is GunnerVelocity || p is GunnerPosition || p is GunnerSummon)
        {
            Engine.Set(p, "objectPooler", Pooler(part, () => Shot(name + "Shot", p is GunnerVelocityList)));
        }
        if (p is SimpleObjectPooler pooler)
        {
            pooler.GameObjectToPool = Engine.Prefab(() => Shot(name + "Shot", false));
        }
        return p;
    }

    static SimpleObjectPooler Pooler (GameObject parent, Func<GameObject> item)
    {
        SimpleObjectPooler pooler = parent.AddComponent<SimpleObjectPooler>();
        pooler.GameObjectToPool = Engine.Prefab(item);
        pooler.PoolSize = 1;
        return pooler;
    }

    // A shot that flies and hurts the player (by its Damager, or once per volley for a list gunner).
    public static GameObject Shot (string name, bool list = false)
    {
        GameObject go = new GameObject(name) { layer = LayerMask.NameToLayer("Player2") };
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        BulletVelocity bullet = go.AddComponent<BulletVelocity>();
        bullet.Speed = 10;
        bullet.dur = 3;
        if (list)
        {
            go.AddComponent<DamagerTriggerList>();
        }
        else
        {
            Damager d = go.AddComponent<Damager>();
            d.size = Vector2.one;
            d.Layers = LayerMask.GetMask("Player1");
        }
        return go;
    }

    // The skeleton head's thrown bone, which flies out and back.
    static GameObject Clacker ()
    {
        GameObject go = new GameObject("ClackerVolley");
        go.AddComponent<Animator>();
        ClackerVolley clacker = go.AddComponent<ClackerVolley>();
        Fill(clacker, typeof(Bullet));
        Engine.Set(clacker, "moveSpeed", new float[] { 12, 12 });
        return go;
    }

    static GameObject KnightGunner ()
    {
        GameObject go = new GameObject("AICrucibleKnightGunner");
        Fill(go.AddComponent<AICrucibleKnightGunner>(), typeof(MonoBehaviour));
        return go;
    }
}
