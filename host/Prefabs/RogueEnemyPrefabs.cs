using System;
using UnityEngine;

// The rogue enemies ("RogueEnemy/<Name>") and bosses ("RogueBoss/<Name>"), one for each name in the
// enemies' and bosses' data: the unit AI<Name> with blank working parts (Parts), besides the thrown
// bone of the skeleton head and the knight gunner; the golden ninja copies itself for its stand.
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
        GameObject go = new GameObject(name);
        go.AddComponent<SpriteRenderer>();
        Parts.Body(go);
        go.GetComponent<Animator>().LoopDefault(1);
        Component ai = go.AddComponent(typeof(AIRogue).Assembly.GetType("AI" + name));
        switch (ai)
        {
            case AITheGreatKogane _: Parts.Fill(ai, ("self", go)); break;
            case AICrucibleKnight _: Parts.Fill(ai, ("AICrucibleKnightGunnerGo", Parts.Thing(null, "AICrucibleKnightGunner", typeof(AICrucibleKnightGunner)))); break;
            case AISkeletonHead _: Parts.Fill(ai, ("moveAttackBullet", Engine.Prefab(Clacker))); break;
            default: Parts.Fill(ai); break;
        }
        return go;
    }

    // The skeleton head's thrown bone: out to its target and back to the thrower.
    static GameObject Clacker ()
    {
        GameObject go = Parts.Thing(null, "ClackerVolley");
        ClackerVolley clacker = go.AddComponent<ClackerVolley>();
        Damager damager = go.AddComponent<Damager>();
        damager.size = Vector2.one;
        damager.Layers = LayerMask.GetMask("Player1");
        Engine.Set(clacker, "damager", damager);
        Engine.Set(clacker, "moveSpeed", new float[] { 12, 12 });
        return go;
    }
}
