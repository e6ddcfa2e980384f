using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

// The playable characters, prefabs under "Player/<character id>" (the path LevelManager loads), and the
// weapons that risk cards bring, under "Weapons/<name>" (PlayerControl.GetRiskCard). A character is its class
// (a PlayerControl where it has none of its own) on a body tagged "Player" on layer Player1, with its mana,
// its ground checks, its stand, and the shared effects. Its animator and its stand's carry what the clips
// would: the PlayerIdle, PlayerSpell and PlayerSpellAir behaviours, the hit boxes a state switches on (Clip),
// Joestar's clips by style (StyleBlend), and the animation events that fire shots. Every other unset inspector field gets a blank working part
// (Parts.Fill): a hit box on the enemies' layer, a muzzle with its pool of shots, a pool, a child, a blank clip.
public static class PlayerPrefabs
{
    static readonly Assembly game = typeof(PlayerControl).Assembly;
    static readonly string[] weapons = { "Mines", "AvdolSpt", "FlameGuard", "Bedlam", "SpinnersSnareEX", "SpinnersSnare",
        "Runaway", "Death13", "LightningBolt", "PlungingInside", "JotaroSpt", "HermitPurple", "NaturesAttendants", "Shockwave", "SplinterBlast" };

    public static void Register ()
    {
        for (int id = 0; id <= 10; id++)
        {
            int i = id;
            Engine.Prefabs["Player/" + i] = () => Build(i);
        }
        foreach (string w in weapons)
        {
            Engine.Prefabs["Weapons/" + w] = () => Weapon(w);
        }
    }

    // The character of a character id (0 to 10, as PlayerControl.CharName and BasicID number them).
    public static GameObject Build (int id)
    {
        switch (id)
        {
            case 0:
                return Body<Jotaro>(id, Stand<StandStarP>(("Attack", 0.3f, "AnimAttackClear"), ("Attack", 0.6f, "AnimAttackClear"), ("JumpJump", 0.1f, "AnimJumpJumpArt")),
                    "Attack", "MoveAttack", "JumpJump", "JumpAttack", "Spell", ("Spell", 0.9f, "AnimKnockback"));
            case 1:
                return Body<Kakyoin>(id, Stand<StandHGreen>(("Attack", 0.2f, "AnimAttack", 0), ("MoveAttack", 0.2f, "AnimAttack", 1), ("JumpAttack", 0.2f, "AnimAttack", 0), ("Spell1", 0.1f, "AnimSpell1")),
                    ("JumpJump", 0.1f, "AnimJumpJump"), ("SpellAir", 0.1f, "AnimSpellAir"), ("SpellAir", 0.2f, "AnimSpellJJ", 0), ("SpellAir", 0.3f, "AnimSpellJJ", 1),
                    ("SpellAir", 0.4f, "AnimSpellJJ", 2), ("SpellAir", 0.5f, "AnimSpellJJ", 3), ("SpellAir", 0.6f, "AnimSpellJJ", 4),
                    ("Combo", 0.1f, "AnimComboAudio", 0), ("Combo", 0.3f, "AnimComboAudio", 1), ("Combo", 0.5f, "AnimComboAudio", 2), ("Combo", 0.7f, "AnimComboAudio", 3));
            case 2:
                return Body<Polnareff>(id, Stand<StandSilverC>(("Attack", 0.3f, "AnimAttack"), ("Spell", 0.5f, "AnimSpellFire")),
                    "Attack", "MoveAttack", "JumpAttack", ("Spell", 0.1f, "AnimSpell"), ("Victory", 0.4f, "AnimVictory"));
            case 3:
                return Body<Avdol>(id, Stand<StandMRed>(("JumpJump", 0.2f, "AnimJumpJump"), ("Spell", 0.2f, "AnimSpellShoot")), "Attack", "MoveAttack");
            case 4:
                return Body<Dio>(id, Stand<StandTheWorld>(("Attack", 0.3f, "AnimListClear"), ("Attack", 0.6f, "AnimListClear")),
                    "Attack", "MoveAttack", "JumpAttack", ("JumpAttack", 0.2f, "AnimKnife", 0), ("JumpAttack", 0.4f, "AnimKnife", 2), ("Slam", 0.3f, "AnimGround"), ("Spell", 0.1f, "AnimSpell"), ("Spell1", 0.3f, "AnimSpell1Effect"),
                    ("Spell1", On("roadRollerDmg")));
            case 5:
            case 10:
                // Each step of his combo (the animator's "Combo") enters his attack again.
                GameObject tanjirou = Body<Tanjirou>(id, null, "Attack", "MoveAttack", "JumpAttack", "Spell", "Slam", ("Attack", 0.1f, "AnimAttackEnter"), ("Attack", 0.4f, "AnimUnlockAny"),
                    ("Spell", 0.2f, "AnimSpell", 0), ("Spell", 0.3f, "AnimSpell", 1), ("Spell", 0.4f, "AnimSpell", 2), ("Spell", 0.5f, "AnimSpell", 3), ("Spell", 0.6f, "AnimSpell", 4), ("Slam", 0.3f, "AnimSlam1"));
                tanjirou.GetComponent<Animator>().selfTriggered.Add("Attack");
                return tanjirou;
            case 6:
                return Body<Jolyne>(id, Stand<StandStoneFree>(("Attack", 0.3f, "AnimClearIgnoreList"), ("MoveAttack", 0.1f, "AnimMoveAttackFire"), ("MoveAttack", 0.6f, "AnimMoveAttackBack")),
                    "Attack", "MoveAttack", "JumpJump", "JumpAttack", "Spell", ("JumpJump", 0.1f, "AnimJumpJump"), ("SpellAir", 0.9f, "AnimKnockback"), ("Spell", 0.3f, "AnimSpellWeb"),
                    ("ComboAir", 0.8f, "AnimCombo250"));
            case 7:
                return Body<Joestar>(id, null, "Attack", "JumpAttack", ("MoveAttack", 0.2f, "AnimMoveAttack"), ("Fire", 0.1f, "AnimFire"), ("JumpFire", 0.1f, "AnimFire"),
                    ("JumpJump", Style("JumpJumpFire")), ("JumpJumpFire", 0.2f, "AnimJumpJumpFire"));
            case 8:
                return Body<PlayerControl>(id, null, "Attack", "MoveAttack", "JumpAttack");
            case 9:
                return Body<Giorno>(id, Stand<StandGoldE>(("JumpJump", 0.2f, "AnimJumpJump"), ("JumpJump", Style("S1JumpJump")), ("S1JumpJump", 0.2f, "AnimS1JumpJump"), ("Attack", 0.3f, "AnimClearIgnoreList")),
                    "Attack", "MoveAttack", "MoveAttack_1", "JumpAttack", "JumpJump", ("Spell", 0.1f, "AnimSpell"), ("Spell_1", 0.5f, "AnimHeal"), ("Spell_2", 0.2f, "AnimTree"));
        }
        return null;
    }

    // The stand of a character, with its animator's events.
    static Func<GameObject, PlayerStand> Stand<T> (params object[] events) where T : PlayerStand
    {
        return root =>
        {
            T stand = Host.Child<T>(root, "Stand");
            stand.gameObject.AddComponent<SpriteRenderer>();
            Events(stand.gameObject.AddComponent<Animator>(), events);
            return stand;
        };
    }

    // hitStates[i] is the state that switches hit box i (of the stand, or else of the character) on; the
    // other entries are the character's animation events.
    static GameObject Body<T> (int id, Func<GameObject, PlayerStand> stand, params object[] parts) where T : PlayerControl
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.tag = "Player";
        go.layer = 9;
        go.transform.position = new Vector3(5, 4.5f, 0);
        go.AddComponent<SpriteRenderer>();
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.gravityScale = 5;
        go.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        Animator animator = go.AddComponent<Animator>();
        animator.AddBehaviour("Idle", ScriptableObject.CreateInstance<PlayerIdle>());
        foreach (string s in new[] { "Spell", "Spell1", "Spell_1", "Spell_2", "Combo" })
        {
            animator.AddBehaviour(s, ScriptableObject.CreateInstance<PlayerSpell>());
        }
        foreach (string s in new[] { "SpellAir", "ComboAir" })
        {
            animator.AddBehaviour(s, ScriptableObject.CreateInstance<PlayerSpellAir>());
        }
        Events(animator, parts);
        PlayerMP mp = go.AddComponent<PlayerMP>();
        Engine.Set(mp, "MaximumMP", 100);
        Effects(go);

        T pc = go.AddComponent<T>();
        Engine.Set(pc, "charName", Math.Min(id, 9));
        Transform[] feet = { Host.Child<Transform>(go, "groundCheck0"), Host.Child<Transform>(go, "groundCheck1") };
        feet[0].localPosition = new Vector3(-0.4f, -1.1f, 0);
        feet[1].localPosition = new Vector3(0.4f, -1.1f, 0);
        Engine.Set(pc, "groundCheck", feet);
        // What the classes' own Upgrade sets; a character with no class of its own keeps these.
        pc.MaximumHP = 150;
        Engine.Set(pc, "jumpVelocity", 20f);
        Engine.Set(pc, "airJumpVelocity", 10f);
        PlayerStand s0 = stand?.Invoke(go);
        pc.playerStand = s0;
        GameObject hits = s0 != null ? s0.gameObject : go;
        string[] hitStates = parts.OfType<string>().ToArray();
        Damager[] boxes = hitStates.Select((s, i) => Hit(hits, "hit" + i, false)).ToArray();
        Component owner = s0 != null ? (Component)s0 : pc;
        FieldInfo field = owner.GetType().GetField(s0 != null ? "damager" : "damagers", BindingFlags.Instance | BindingFlags.NonPublic);
        field?.SetValue(owner, boxes);
        foreach (var g in hitStates.Select((s, i) => (s, i)).GroupBy(x => x.s))
        {
            Clip clip = ScriptableObject.CreateInstance<Clip>();
            clip.on = g.Select(x => "hit" + x.i).ToArray();
            hits.GetComponent<Animator>().AddBehaviour(g.Key, clip);
        }
        foreach (Damager d in boxes)
        {
            d.damage = 20;
        }
        if (s0 != null)
        {
            Parts.Fill(s0, go);
        }
        Parts.Fill(pc, go);
        return go;
    }

    // The (state, time, function[, int argument]) and (state, behaviour) entries among parts.
    static void Events (Animator animator, object[] parts)
    {
        foreach (object p in parts)
        {
            if (p is ValueTuple<string, StateMachineBehaviour> b)
            {
                animator.AddBehaviour(b.Item1, b.Item2);
            }
            else if (p is ValueTuple<string, float, string> e)
            {
                animator.AddEvent(e.Item1, e.Item2, e.Item3);
            }
            else if (p is ValueTuple<string, float, string, int> e4)
            {
                animator.AddEvent(e4.Item1, e4.Item2, e4.Item3, e4.Item4);
            }
        }
    }

    // What a clip keys on: the named children of the animator's object are on while its state plays, from the
    // time given on.
    public class Clip : StateMachineBehaviour
    {
        public string[] on;
        public float from;

        public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            foreach (string n in on)
            {
                animator.transform.Find(n).gameObject.SetActive(from == 0);
            }
        }

        public override void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            foreach (string n in on)
            {
                if (from > 0 && animator.stateTime >= from)
                {
                    animator.transform.Find(n).gameObject.SetActive(true);
                }
            }
        }

        public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            foreach (string n in on)
            {
                animator.transform.Find(n).gameObject.SetActive(false);
            }
        }
    }

    // A clip that switches on a hit box of the character itself (its stand's come from the hit states).
    static StateMachineBehaviour On (string box)
    {
        Clip clip = ScriptableObject.CreateInstance<Clip>();
        clip.on = new[] { box };
        return clip;
    }

    // A state whose clip follows the character's style (the animator's float "State": Joestar's, and Giorno's
    // stand's while his skill lasts): in the second style it plays the named state, which carries that style's
    // events.
    public class StyleBlend : StateMachineBehaviour
    {
        public string second;

        public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (animator.GetFloat("State") == 1)
            {
                animator.Play(second);
            }
        }
    }

    static StateMachineBehaviour Style (string second)
    {
        StyleBlend style = ScriptableObject.CreateInstance<StyleBlend>();
        style.second = second;
        return style;
    }

    // The shared jump, landing, dash, ghost, death and ice effects the characters ask for.
    static void Effects (GameObject parent)
    {
        CommonEffectGunner effects = Host.Child<CommonEffectGunner>(parent, "CommonEffectGunner");
        Parts.Fill(effects, parent);
    }

    // A risk card's weapon: its class on a blank object, its parts filled in.
    static GameObject Weapon (string name)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<SpriteRenderer>();
        Animator animator = go.AddComponent<Animator>();
        if (name == "Death13")
        {
            // Its attack: the gunner comes out, then fires from where it came out.
            animator.AddEvent("Attack", 0.2f, "AnimGunner");
            animator.AddEvent("Attack", 0.5f, "AnimFire");
        }
        if (name == "LightningBolt")
        {
            // Jolyne's combo dims the world, speaks its five lines and brings the colour back; her spell
            // plays its three sounds. Both end the hold on the bolt.
            animator.AddEvent("Combo", 0.05f, "AnimColor", 0.2f);
            for (int i = 0; i < 5; i++)
            {
                animator.AddEvent("Combo", 0.1f + i * 0.15f, "AnimWetJlnAudio", i);
            }
            animator.AddEvent("Combo", 0.85f, "AnimColor", 1f);
            for (int i = 2; i < 5; i++)
            {
                animator.AddEvent("Spell", i * 0.2f, "AnimAudioOnly", i);
            }
            animator.AddEvent("Combo", 0.9f, "AnimComboFalse");
            animator.AddEvent("Spell", 0.9f, "AnimComboFalse");
        }
        Parts.Fill((Component)go.AddComponent(game.GetType(name == "Death13" ? "WeaponDeath13" : name)), go);
        return go;
    }

    // A hit box in front of its owner, reaching the enemies' layer; on a character, its stand or a weapon it
    // is off until a state (or the weapon) switches it on.
    public static Damager Hit (GameObject parent, string name, bool on)
    {
        Damager d = Host.Child<Damager>(parent, name);
        d.transform.localPosition = new Vector3(1.5f, 0, 0);
        d.size = new Vector2(3, 2);
        d.Layers = LayerMask.GetMask("Player2");
        d.gameObject.SetActive(on);
        return d;
    }

    // A pooled thing: a shot (a body flying at its speed, with a hit box on the enemies' layer, breaking on a
    // hit) or an effect that ends a second after each time it comes out; with its part, filled in but for a
    // damager's optional extras (a summon ends on its own).
    public static GameObject Thing (string name, bool shot, params Type[] parts)
    {
        return Engine.Prefab(() =>
        {
            GameObject go = new GameObject(name);
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
            if (shot)
            {
                go.AddComponent<BulletVelocity>().Speed = 15;
                Damager d = go.AddComponent<Damager>();
                d.size = Vector2.one;
                d.Layers = LayerMask.GetMask("Player2");
                go.AddComponent<BulletHit>();
            }
            if (!parts.Any(typeof(AI).IsAssignableFrom))
            {
                (go.GetComponent<Bullet>() ?? go.AddComponent<Bullet>()).dur = shot ? 2 : 1;
                // Its life starts again each time its pool hands it out, as its clip starts again.
                go.GetComponent<Animator>().AddEvent("Idle", 0, "ResetDur");
            }
            foreach (Type part in parts)
            {
                Component c = go.GetComponent(part) ?? go.AddComponent(part);
                if (c is Damager d)
                {
                    d.size = new Vector2(3, 3);
                    d.Layers = LayerMask.GetMask("Player2");
                }
                else
                {
                    Parts.Fill(c, go);
                }
                if (c is AI summon)
                {
                    // It acts while it has HP, and its clips carry its events.
                    summon.MaximumHP = 1;
                    Parts.Clips(go.GetComponent<Animator>(), part);
                }
            }
            return go;
        });
    }

    // The things some pools and gunners hand out, by "class.field".
    public static readonly Dictionary<string, Type[]> pooled = new Dictionary<string, Type[]>
    {
        ["Dio.slamPooler"] = new[] { typeof(DamagerSetDmg) },
        ["Dio.gunnerKnife"] = new[] { typeof(DioKnife) },
        ["Tanjirou.poolerSlam"] = new[] { typeof(DamagerSetDmg) },
        ["Kakyoin.pollerEmerald"] = new[] { typeof(KakyoinEmerald) },
        ["Polnareff.pollerJj1"] = new[] { typeof(SilverChariotJumpJump) },
        ["Joestar.effectBomb"] = new[] { typeof(Damager) },
        ["Joestar.moveAttackBullet"] = new[] { typeof(ClackerVolley) },
        ["StandGoldE.gunnerSummon"] = new[] { typeof(GrnSnake) },
        ["StandGoldE.gunnerSummon1"] = new[] { typeof(GrnSnake) },
        ["StandMRed.gunnerSummon"] = new[] { typeof(FireCandle) },
        ["Giorno.gunnerSummon"] = new[] { typeof(GrnTree) },
        ["Mines.minesPooler"] = new[] { typeof(Damager) },
        ["SpinnersSnare.webPooler"] = new[] { typeof(Damager), typeof(AreaMoveSpeed) },
        ["SpinnersSnareEX.webPooler"] = new[] { typeof(Damager), typeof(AreaMoveSpeed) },
        ["LightningBolt.lightningPooler"] = new[] { typeof(DamagerSetDmg) },
    };
    // Pools of these fields hand out shots.
    public static readonly string[] shots = { "Kakyoin.pollerBullet", "Joestar.card51Pooler" };
}
