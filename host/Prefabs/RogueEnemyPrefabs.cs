using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The rogue enemies ("RogueEnemy/<Name>") and bosses ("RogueBoss/<Name>"), one for each name in the
// enemies' and bosses' data: the unit AI<Name> with blank working parts (Parts), besides the thrown
// bone of the skeleton head, the knights' checks, Lexnol's pools and the knight gunner; the golden ninja
// copies itself for its stand. Their clips' events and hit boxes are placed as the stage bosses' are.
public static class RogueEnemyPrefabs
{
    static readonly Type Hit = typeof(Damager), SetDmg = typeof(DamagerSetDmg);

    // The monks shoot in their jump attack as in their attack.
    static readonly (string, float, string)[] shots = { ("Attack", 0.4f, "AnimAttackFire"), ("JumpAttack", 0.4f, "AnimAttackFire") };

    // The clips' events placed by hand, where a name tells no state or not the one its code needs (an int argument
    // after the method's name); the others are placed by their names (Parts.Clips).
    static readonly Dictionary<string, (string state, float time, string function)[]> clips = new Dictionary<string, (string, float, string)[]>
    {
        { "BlueMonks", shots },
        { "RedMonks", shots },
        // Both jump attacks shake and end; the second blinks beside the player first. The spell dashes once it has
        // blinked beside the player (Spell_1).
        { "Cell", new[] { ("JumpAttack", 0.4f, "AnimJumpAttackShake"), ("JumpAttack", 0.8f, "AnimJumpAttackExit"), ("JumpAttack_1", 0.1f, "AnimJumpAttackBlink"),
            ("JumpAttack_1", 0.4f, "AnimJumpAttackShake"), ("JumpAttack_1", 0.8f, "AnimJumpAttackExit"), ("Spell_1", 0.4f, "AnimSpellMove") } },
        // His second phase's move attack fires as the first; his jump leaves from its wind-up (JumpJump_1).
        { "Cody", new[] { ("MoveAttack", 0.4f, "AnimMoveAttackFire"), ("MoveAttack_1", 0.4f, "AnimMoveAttackFire"), ("JumpJump_1", 0.4f, "AnimJumpJump_Jump") } },
        // His move attack's two guns; the spell's grab checked in its reach (Spell_1); the line in his JumpJump, the
        // jump attacks' shots in their landing (JumpAttack_1); his leaps out, back in and on (Move_1); the axe
        // rain's nine steps, the last his slam.
        { "Lexnol", new[] { ("MoveAttack", 0.3f, "AnimMoveAttackFire 0"), ("MoveAttack", 0.6f, "AnimMoveAttackFire 2"), ("Spell_1", 0.5f, "AnimSpellCheck"),
            ("JumpJump", 0.4f, "AnimInstantiateLine"), ("JumpAttack_1", 0.4f, "AnimJumpAttackFire"), ("JumpAttack_1", 0.8f, "AnimJumpAttackExit"),
            ("Move_1", 0.2f, "AnimMoveOut"), ("Move_1", 0.5f, "AnimMoveIn"), ("Move_1", 0.8f, "AnimMoveAct") }
            .Concat(Enumerable.Range(0, 9).Select(i => ("Intro1", 0.1f + i * 0.1f, "AnimIntro1"))).ToArray() },
    };

    // A melee unit's one hit box strikes in its attack.
    static readonly (string, string)[] melee = { ("damager", "Attack") };

    // The hit boxes placed by hand, where a name tells no state or not the one it strikes in.
    static readonly Dictionary<string, (string field, string state)[]> boxes = new Dictionary<string, (string, string)[]>
    {
        { "Bat", melee },
        { "BatEx", melee },
        { "SkeletonSword", melee },
        { "SpearKnights", melee },
        { "SwordKnights", melee },
        { "BlueNinjas", melee },
        { "RedNinjas", melee },
        { "Thwomp", new[] { ("damager", "Slam") } },
        { "Cell", new[] { ("jumpAttackDamager", "JumpAttack"), ("jumpAttackDamager", "JumpAttack_1"), ("spellDamager", "Spell_1") } },
        { "Cody", new[] { ("attackDamager1", "Attack_1") } },
        { "CrucibleKnight", new[] { ("damagerFire", "Attack"), ("damagerMoveAttack", "MoveAttack_1") } },
        // His throws strike at the end of the state after their grab, once the grab has let go (Lexnol's lengths).
        { "Lexnol", new[] { ("damagerAttack1", "Attack_1"), ("damagerAttackAir", "Attack_1 1.5"), ("spellCatch", "Spell_1"), ("spellThrow", "Spell 2.5") } },
    };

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
            case AISkeletonHead _: Parts.Fill(ai, Checks(go).Append(("moveAttackBullet", Engine.Prefab(Clacker))).ToArray()); break;
            case AIRogueKnight _: Parts.Fill(ai, Checks(go)); break;
            // His axes and his line's hazards are given their damage as they come out. The state after each grab
            // lasts its hold (1.5 s, 2.5 s) and the step its throw strikes in.
            case AILexnol _:
                Parts.Fill(ai, ("poolerIntro1Axe", Parts.Pool(go, "poolerIntro1Axe", Hit, SetDmg)), ("poolerJumpJumpLine", Parts.Pool(go, "poolerJumpJumpLine", Hit, SetDmg)));
                go.GetComponent<Animator>().lengths["Attack_1"] = 1.6f;
                go.GetComponent<Animator>().lengths["Spell"] = 2.6f;
                break;
            case AINightDiver _:
                Parts.Fill(ai);
                // Its three-part spread goes down at the player under it.
                for (int i = 0; i < 3; i++)
                {
                    ((GunnerVelocity[])Engine.Get(ai, "gunnerAttack"))[i].shootAngle = -60 - 30 * i;
                }
                break;
            default: Parts.Fill(ai); break;
        }
        Parts.Place(go.GetComponent<Animator>(), clips.GetValueOrDefault(name, new (string, float, string)[0]));
        Parts.Clips(go.GetComponent<Animator>(), ai.GetType());
        Parts.HitBoxes(ai, boxes.GetValueOrDefault(name, new (string, string)[0]));
        return go;
    }

    // A patroller's sight and feelers: ahead at body height for the player and the wall, ahead and below its feet
    // (its body is 2 high) for the cliff.
    static (string, object)[] Checks (GameObject go)
    {
        return new (string, object)[] { ("playerCheck", Host.Child<Transform>(go, "playerCheck", 1, 0)),
            ("wallCheck", Host.Child<Transform>(go, "wallCheck", 1, 0)), ("cliffCheck", Host.Child<Transform>(go, "cliffCheck", 1, -1.5f)) };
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
