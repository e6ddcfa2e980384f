using System;
using System.Collections.Generic;
using UnityEngine;

// The stage bosses: each is a prefab under "Boss/<stage id>", the path LevelManager loads.
public static class BossPrefabs
{
    // Stage id and the builder of its boss; each boss in the build adds its line here.
    static readonly Dictionary<int, Func<GameObject>> bosses = new Dictionary<int, Func<GameObject>>
    {
        { 0, Avdol },
    };

    public static void Register ()
    {
        foreach (KeyValuePair<int, Func<GameObject>> boss in bosses)
        {
            Engine.Prefabs["Boss/" + boss.Key] = boss.Value;
        }
    }

    // A boss's body: tagged "AI" on the layer the player's hits reach, its animator deciding on each
    // entry of "Idle", where the stand-in animator returns after stateLength seconds.
    public static T Body<T> (string name, Vector2 position, float stateLength = 1) where T : AI
    {
        GameObject go = new GameObject(name);
        go.tag = "AI";
        go.layer = LayerMask.NameToLayer("Player2");
        go.transform.position = position;
        go.AddComponent<SpriteRenderer>();
        Animator animator = go.AddComponent<Animator>();
        animator.stateLength = stateLength;
        animator.AddBehaviour("Idle", ScriptableObject.CreateInstance<AIAutoDecision>());
        go.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        return go.AddComponent<T>();
    }

    // A hit box that hurts the player while an animation turns it on (off until then).
    public static Damager HitBox (GameObject parent, string name)
    {
        Damager d = Host.Child<Damager>(parent, name);
        d.size = new Vector2(2, 2);
        d.Layers = LayerMask.GetMask("Player1");
        d.gameObject.SetActive(false);
        return d;
    }

    // A pool of projectiles flying at their speed, hurting the player.
    public static SimpleObjectPooler Pool (GameObject parent, string name, Func<GameObject> projectile)
    {
        SimpleObjectPooler pool = Host.Child<SimpleObjectPooler>(parent, name);
        pool.GameObjectToPool = Engine.Prefab(projectile);
        pool.PoolSize = 3;
        return pool;
    }

    public static GameObject Projectile<T> (string name, float speed) where T : Bullet
    {
        GameObject go = new GameObject(name);
        go.AddComponent<Rigidbody2D>().gravityScale = 0;
        T bullet = go.AddComponent<T>();
        bullet.dur = 5;
        Damager d = go.AddComponent<Damager>();
        d.size = Vector2.one;
        d.Layers = LayerMask.GetMask("Player1");
        if (bullet is BulletVelocity v)
        {
            v.Speed = speed;
        }
        else
        {
            Engine.Set(bullet, "damager", d);
        }
        return go;
    }

    public static GunnerVelocityDmg Gunner (GameObject parent, string name, SimpleObjectPooler pool)
    {
        GunnerVelocityDmg gunner = Host.Child<GunnerVelocityDmg>(parent, name);
        gunner.objectPooler = pool;
        return gunner;
    }

    public static AudioClip[] Clips (string path, int n)
    {
        AudioClip[] a = new AudioClip[n];
        for (int i = 0; i < n; i++)
        {
            a[i] = Resources.Load<AudioClip>(path + i);
        }
        return a;
    }

    // Stage 0.
    static GameObject Avdol ()
    {
        AIAvdol avdol = Body<AIAvdol>("Avdol", new Vector2(20, 4));
        GameObject go = avdol.gameObject;
        Engine.Set(avdol, "bossSE", Clips("Boss/Avdol/se", 4));
        Engine.Set(avdol, "bossAction", Clips("Boss/Avdol/action", 5));
        Engine.Set(avdol, "gunnerFireBall", Gunner(go, "gunnerFireBall", Pool(go, "fireBallPool", () => Projectile<BulletVelocity>("FireBall", 10))));
        Engine.Set(avdol, "gunnerFireAnkh", Gunner(go, "gunnerFireAnkh", Pool(go, "fireAnkhPool", () => Projectile<BulletVelocity>("FireAnkh", 10))));
        Engine.Set(avdol, "fireCandlePooler", Pool(go, "fireCandlePooler", () => Projectile<BulletLinearTowards>("FireCandle", 2)));
        foreach (string hitBox in new[] { "moveAttackDamager", "jumpAttackDamager", "fallDamager", "slamDamager" })
        {
            Engine.Set(avdol, hitBox, HitBox(go, hitBox));
        }
        Engine.Set(avdol, "josGO", Host.Child<SpriteRenderer>(go, "jos").gameObject);
        return go;
    }
}
