using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The stage bosses: each a prefab under "Boss/<stage id>", the path LevelManager
// loads. A builder names only the parts that differ from the blank ones Parts.Fill gives every other field.
public static class StageBossPrefabs
{
    static readonly Type Hit = typeof(Damager), Knock = typeof(DamagerTriggerKnockback), Fly = typeof(BulletVelocity), Towards = typeof(BulletLinearTowards), SetDmg = typeof(DamagerSetDmg);

    static readonly Dictionary<int, Func<GameObject>> bosses = new Dictionary<int, Func<GameObject>>
    {
        // Avdol's spell goes on in Spell_1.
        { 0, () => Boss<AIAvdol>("Avdol", Clips(("Spell_1", 0.3f, "AnimSpellAttack"), ("Spell_1", 0.8f, "AnimSpellEnd")),
            Pool("fireCandlePooler", Towards, Hit)) },
        { 1, () => Boss<AIKakyoin>("Kakyoin", Clips(("Attack", 0.4f, "AnimFire"), ("JumpAttack", 0.4f, "AnimFire")), Pool("pollerEmerald", Fly, Hit, typeof(KakyoinEmerald))) },
        // His spell's shots, i - 20 above him on his spell point 20 above the ground, cross the arena from the ground
        // (0) up to its comment's 25.
        { 2, () => Boss<AIPolnareff>("Polnareff", Clips(("Spell_1", 0.1f, "AnimSpellFire 0"), ("Spell_1", 0.15f, "AnimSpellFire 5"), ("Spell_1", 0.2f, "AnimSpellFire 10"),
            ("Spell_1", 0.25f, "AnimSpellFire 15"), ("Spell_1", 0.3f, "AnimSpellFire 20"), ("Spell_1", 0.35f, "AnimSpellFire 25"))) },
        { 3, () => Boss<AIDarkBlueMoon>("DarkBlueMoon") },
        { 4, () => Boss<AIStrength>("Strength", Sub<AIStrengthHanger>("hanger"), Made("aiStrengthBullet", typeof(AIStrengthFan), Hit),
            ("jumpJumpGO", go => new[] { Parts.Thing(null, "warning"), Parts.Thing(null, "rope", Hit, SetDmg) })) },
        { 5, () => Boss<AIEbonyDevil>("EbonyDevil") },
        { 6, () => Boss<AIYellowTemperance>("YellowTemperance", Mp()) },
        { 7, () => Boss<AIHolHorse>("HolHorse", Made("hangedManGO", typeof(AIHangedMan))) },
        { 8, () => Boss<AIWheelOfFortune>("WheelOfFortune", Clips(("Move_1", 0.2f, "AnimMove1"), ("Attack", 0.3f, "AnimAttackFire 0"), ("Attack", 0.5f, "AnimAttackFire 1"))) },
        { 9, () => Boss<AIEnya>("Enya") },
        // Its idle clip fires the balloon gun in each of its four spreads in turn.
        { 10, () => Boss<AIDeath13>("Death13", Clips(("Idle", 0, "AnimInit 0"), ("Idle", 0.25f, "AnimInit 1"), ("Idle", 0.5f, "AnimInit 2"), ("Idle", 0.75f, "AnimInit 3")),
            Pool("gunnerPooler", typeof(AIDeath13Gun))) },
        { 11, () => Boss<AIJudgement>("Judgement", Clips(("MoveAttack", 0.5f, "AnimClearIgnoreList")), ("summon", go => new[] { Parts.Thing(null, "mimic", typeof(AIJudgementMimic)),
            Parts.Thing(null, "sister", typeof(AIJudgementSister)), Parts.Thing(null, "avdol", typeof(AIJudgementAvdol)),
            Parts.Thing(null, "candle", typeof(AICandle)), Parts.Thing(null, "art") })) },
        // Twelve teeth, each taking one of her twelve HP when it falls.
        { 12, () => With(Boss<AIHighPriestess1>("HighPriestess1"), go =>
        {
            go.transform.position = new Vector2(12.5f, 4);
            for (int i = 0; i < 12; i++)
            {
                Unit<AIHighPriestess1Tooth>(go, "tooth" + i, new[] { ("HighPriestess", (Func<GameObject, object>)(t => go.GetComponent<AI>())) })
                    .transform.localPosition = new Vector2(i * 2 - 11, 0);
            }
        }) },
        // Its shots come from the player's right; each summon hurts with its body.
        { 13, () => With(Boss<AINDoul>("NDoul", Summons("gunnerSummon", typeof(AINDoulGeb), Hit)), go => Aim(go, 180, "gunnerMoveAttack", "gunnerJumpAttack")) },
        { 14, () => Boss<AIAnubis>("Anubis") },
        { 15, () => Boss<AIMariah>("Mariah", Pool("poolerKnife", Towards, Hit), Pool("poolerCanned", Towards, Hit), Pool("poolerBicycle", Towards, Hit),
            Pool("poolerJumpJump", Towards, Hit), Pool("poolerSpell", Towards, Hit), Pool("poolerTrap", typeof(AIMariahTrap))) },
        // The move attack's effect and bullet from each of its shoot points.
        { 16, () => Boss<AIPetShop>("PetShop", Clips(Enumerable.Range(0, 8).SelectMany(i => new[] { ("MoveAttack", 0.1f + i * 0.08f, "AnimMoveAttack " + i),
            ("MoveAttack", 0.1f + i * 0.08f, "AnimMoveAttackFire " + i) }).ToArray()), Pool("jumpJumpPooler", Hit, SetDmg)) },
        { 17, () => Boss<AIVanillaIce>("VanillaIce", Clips(("Attack", 0.1f, "AnimInvulnerableTrue"), ("Attack", 0.8f, "AnimInvulnerableFalse"))) },
        { 18, () => Boss<AIDio>("Dio", Pool("poolerJumpAttack", Hit, SetDmg)) },
        { 22, () => Boss<AIEsidisi>("Esidisi") },
        { 23, () => Boss<AITartaglia>("Tartaglia") },
        { 25, () => Boss<AIRyuHayabusa>("RyuHayabusa", Made("aiRyuHayabusaStarGO", typeof(AIRyuHayabusaStar), Hit)) },
        { 26, () => Boss<AIHighDio>("HighDio", Pool("poolerJumpJump", Hit, SetDmg)) },
        // The jump attack throws the first cross, its second throw in phase 1 (JumpAttack_1) the second.
        { 27, () => Boss<AISimon>("Simon", Clips(("JumpAttack", 0.4f, "AnimJumpAttackFire 0"), ("JumpAttack_1", 0.4f, "AnimJumpAttackFire 1")), Made("aiSimonCrossGO", typeof(AISimonCross), Hit)) },
        { 28, () => Boss<AIAnubisPolnareff>("AnubisPolnareff") },
        // He moves out before each entry (his attack's and jump attack's In), as Bucciarati before his move attack's and spell's.
        { 29, () => Boss<AIRisottoNero>("RisottoNero", Clips(("Attack", 0.05f, "AnimMoveOut"), ("JumpAttack", 0.05f, "AnimMoveOut"),
            ("Death", 0.2f, "AnimDeathEvent"), ("Death", 0.5f, "AnimDeathExit"), ("Death", 0.9f, "AnimDeathExit1")),
            Pool("poolerMoveAttack", typeof(AIRisottoNeroGunner))) },
        { 30, () => Boss<AIRedHot>("RedHot", Made("elec", Hit, SetDmg)) },
        { 31, () => Boss<AIWamuu>("Wamuu") },
        // Each pull of the player ends before the next begins.
        { 32, () => Boss<AISans>("Sans", Clips(("Spell", 0.05f, "AnimMissAnimOff"), ("Spell", 0.1f, "AnimWarningLeft"), ("Spell", 0.2f, "AnimPullLeft"),
            ("Spell", 0.8f, "AnimWarningBottom"), ("Spell", 0.9f, "AnimMissAnimOn"), ("MoveAttack", 0.1f, "AnimPullBottom"), ("JumpJump", 0.1f, "AnimPullTop"),
            ("JumpAttack", 0.1f, "AnimPullRight")), Mp(), Sub<AISansAttacker>("aISansAttacker", Summons("gunnerSummonPlatform", typeof(AISansPlatform)),
            Summons("gunnerSummonGB", typeof(AISansGb)), Summons("gunnerSummonGB1", typeof(AISansGb)))) },
        { 33, () => Boss<AITomiokaGiyuu>("TomiokaGiyuu", Clips(("Spell1", 0.1f, "AnimOut")), Mp()) },
        // His spell dims the world and freezes the player, heals him, then brings the colour back.
        { 34, () => Boss<AIRockman>("Rockman", Clips(("Spell", 0.1f, "AnimSpellSE 3"), ("Spell", 0.5f, "AnimSpellSE 4"), ("Spell", 0.9f, "AnimSpellSE 5")), Pool("fireCandlePooler", Towards, Hit)) },
        { 35, () => With(Boss<AIRideArmor>("RideArmor", Made("aiRideArmorCrossGO", typeof(AIRideArmorCross), Hit), Pool("poolerCanned", Towards, Hit)),
            go => Parts.Thing(go, "bucket")) },
        { 36, () => Boss<PlaceholderBoss>("Stage36") },
        { 37, () => Boss<PlaceholderBoss>("Stage37") },
        { 38, () => With(Boss<AISabito>("Sabito"), go => Parts.Thing(go, "stone")) },
        { 39, () => Boss<AIAkaza>("Akaza") },
        { 40, () => Boss<PlaceholderBoss>("Stage40") },
        // Her jump attack drops its pairs of shots before its slam: three in phase 0, one more in phase 1.
        { 41, () => Boss<AITamamiKobayashi>("TamamiKobayashi", Clips(("JumpAttack", 0.1f, "AnimJumpAttackFire"), ("JumpAttack", 0.2f, "AnimJumpAttackFire"),
            ("JumpAttack", 0.3f, "AnimJumpAttackFire"), ("JumpAttack", 0.4f, "AnimJumpAttackFire"))) },
        // The jump attack's second leap comes down from its pose in the air, JumpAttack_1.
        { 42, () => Boss<AIFugo>("Fugo", Clips(("JumpAttack_1", 0.2f, "AnimJumpAttackFire"), ("JumpAttack_1", 0.6f, "AnimJumpAttackMove")), Made("Aerosmith", typeof(AIAerosmith)), Pool("jumpJumpPooler", typeof(BuffHaze)), Pool("effectBomb", Knock)) },
        { 43, () => Boss<AIBucciarati>("Bucciarati", Clips(("MoveAttack", 0.05f, "AnimMoveOut"), ("Spell", 0.05f, "AnimMoveOut"),
            ("JumpJump_1", 0.3f, "AnimClearIgnoreList"), ("JumpJump_1", 0.6f, "AnimClearIgnoreList"), ("JumpJump_1", 0.6f, "AnimCameraShake1"))) },
        { 44, () => Boss<AIWhiteAlbum>("WhiteAlbum", Pool("iceWavePooler", Hit, SetDmg), ("whiteAlbumShield", go =>
        {
            // The shield turns the player's bullets into turrets that shoot back.
            GameObject shield = Parts.Thing(go, "whiteAlbumShield");
            BoxCollider2D box = shield.AddComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(3, 3);
            return Parts.Fill(shield.AddComponent<WhiteAlbumShield>(), ("pooler", Parts.Pool(shield, "pooler", typeof(WhiteAlbumGunner))));
        })) },
        { 45, () => Boss<AIKars>("Kars", Clips(("Attack_1", 0.1f, "AnimAttackAirBlink"), ("Attack_1", 0.4f, "AnimAttackAirMove")), Mp()) },
        { 46, () => Boss<AIKarsULF>("KarsULF", Clips(("Intro", 0.3f, "AnimIntro1Break"), ("Intro", 0.9f, "AnimIntro1Exit"),
            ("Attack_1", 0.1f, "AnimAttackAirBlink"), ("Attack_1", 0.4f, "AnimAttackAirMove"),
            // Its move attack's four shots and exit in the air (MoveAttack_1), then the dash down (MoveAttack_2).
            ("MoveAttack_1", 0.2f, "AnimMoveAttackFire"), ("MoveAttack_1", 0.35f, "AnimMoveAttackFire"), ("MoveAttack_1", 0.5f, "AnimMoveAttackFire"),
            ("MoveAttack_1", 0.65f, "AnimMoveAttackFire"), ("MoveAttack_1", 0.8f, "AnimMoveAttackFireExit"), ("MoveAttack_2", 0.1f, "AnimMoveAttackDashStart")),
            Made("fishSummon", typeof(AIKarsFishSummon)), Pool("whiskersPooler", Hit, SetDmg),
            ("stoneManager", go => Stones(go))) },
        { 47, () => Boss<AIYoshikageKira>("YoshikageKira", Clips(("JumpAttack_1", 0.4f, "AnimJumpAttackBomb")), Made("sheerHeartAttack", typeof(AISheerHeartAttack)), Pool("effectBomb", Knock)) },
        // His spell's five steps and his jump's three shots; his photo phase's bullet waits inactive for his Spell_1,
        // and his state lasts while he waits for the photo's death.
        { 48, () => With(Boss<AIKosakuKawajiri>("KosakuKawajiri", Clips(("JumpAttack_1", 0.4f, "AnimJumpAttackBomb"), ("Spell_1", 0.4f, "AnimIntro1Fire"),
            ("Spell", 0.1f, "AnimSpell 0"), ("Spell", 0.3f, "AnimSpell 1"), ("Spell", 0.5f, "AnimSpell 2"), ("Spell", 0.7f, "AnimSpell 3"), ("Spell", 0.9f, "AnimSpell 4"),
            ("JumpJump", 0.1f, "AnimJumpJumpFire 0"), ("JumpJump", 0.2f, "AnimJumpJumpFire 1"), ("JumpJump", 0.3f, "AnimJumpJumpFire 2")),
            MadeUnit<AIKosakuKawajiriPhoto>("aIKosakuKawajiriPhoto"), Pool("effectBomb", Knock), ("aIKosakuKawajiriBullet", go =>
            {
                GameObject bullet = Parts.Thing(go, "aIKosakuKawajiriBullet", typeof(AIKosakuKawajiriBullet));
                bullet.SetActive(false);
                return bullet.GetComponent<AI>();
            })), go =>
        {
            Animator animator = go.GetComponent<Animator>();
            Func<Animator, bool> acting = animator.holds;
            animator.holds = a => acting(a) || (bool)Engine.Get(a.GetComponent<AI>(), "photoing");
        }) },
        { 49, () => Boss<AIPlanetWaves>("PlanetWaves") },
        { 50, () => Boss<AIDoppio>("Doppio") },
        { 51, () => Boss<AIDiavolo>("Diavolo") },
        // Both jump attacks end in the fall.
        { 52, () => Boss<AIDracula>("Dracula", Clips(("JumpAttack", 0.8f, "AnimJumpAttackExit"), ("JumpAttack_1", 0.8f, "AnimJumpAttackExit")), Pool("poolerKnife", Towards, Hit), Pool("poolerEffect", Towards, Hit), Pool("poolerCanned", Towards, Hit), Pool("effectBomb", Knock)) },
    };

    // The bosses whose intro comes down onto the ground: each appears that high above it, so that it lands there.
    static readonly Dictionary<int, float> drops = new Dictionary<int, float> { { 25, 12 }, { 34, 12 }, { 38, 3 }, { 43, 12 }, { 52, 8 } };

    // The hit boxes of the bosses that strike from 2 in front of the player: they reach 2 in front of the boss.
    static readonly Dictionary<int, string[]> reaches = new Dictionary<int, string[]>
    {
        { 9, new[] { "attackDamager" } },
        { 29, new[] { "jumpJumpCatch" } },
        { 42, new[] { "attackDamager", "moveAttackDamager" } },
        { 43, new[] { "jumpJumpCatch" } },
        { 47, new[] { "damagerAttack", "jumpAttackCatch" } },
        { 48, new[] { "damagerAttack", "jumpAttackCatch" } },
    };

    // The props of a boss's stage, placed in its level apart from the boss: a switch on the ground between the
    // player's start and the boss, which puts its buff prefab on the player who walks onto it.
    public static readonly Dictionary<int, Func<GameObject>> props = new Dictionary<int, Func<GameObject>>
    {
        { 15, () => Switch<AIMariahSwitch>(MariahElecn()) },
        { 29, () => Switch<AIRisottoNeroSwitch>(Parts.Thing(null, "RisottoNeroBuff", typeof(AIRisottoNeroBuff))) },
    };

    // Mariah's outlet gives the player an electric unit: it decides from the start (its inspector's DecAction) and
    // fires in the attack it triggers.
    static GameObject MariahElecn ()
    {
        GameObject elecn = Parts.Thing(null, "MariahElecn", typeof(AIMariahElecn));
        elecn.GetComponent<AI>().DecAction = true;
        return elecn;
    }

    static GameObject Switch<T> (GameObject buff) where T : MonoBehaviour
    {
        GameObject go = new GameObject(typeof(T).Name.Substring(2));
        go.transform.position = new Vector2(9, 4);
        BoxCollider2D box = go.AddComponent<BoxCollider2D>();
        box.isTrigger = true;
        Parts.Fill(go.AddComponent<T>(), ("buffGo", buff));
        return go;
    }

    public static void Register ()
    {
        foreach (KeyValuePair<int, Func<GameObject>> boss in bosses)
        {
            Engine.Prefabs["Boss/" + boss.Key] = () => Placed(boss.Key, boss.Value());
        }
    }

    // The stage's boss where its intro lands, its hit boxes where its attacks reach.
    static GameObject Placed (int stage, GameObject boss)
    {
        if (drops.TryGetValue(stage, out float height))
        {
            boss.transform.position += new Vector3(0, height);
        }
        foreach (string hitBox in reaches.GetValueOrDefault(stage, new string[0]))
        {
            boss.transform.Find(hitBox).localPosition = new Vector2(2, 0);
        }
        return boss;
    }

    // A unit: its body, its parts (those the builder gives, blank ones for the other fields), its clips'
    // events (those the builder places, then the ones named after their states).
    static T Unit<T> (GameObject parent, string name, (string field, Func<GameObject, object> make)[] set,
        params (string state, float time, string function)[] events) where T : AI
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        go.AddComponent<SpriteRenderer>();
        Parts.Body(go);
        T unit = go.AddComponent<T>();
        unit.MaximumHP = 1000;
        Parts.Fill(unit, set.Select(s => (s.field, s.make(go))).ToArray());
        Parts.Place(go.GetComponent<Animator>(), events);
        Parts.Clips(go.GetComponent<Animator>(), typeof(T));
        Parts.HitBoxes(unit);
        return unit;
    }

    static GameObject Boss<T> (string name, params (string field, Func<GameObject, object> make)[] set) where T : AI
    {
        T boss = Unit<T>(null, name, set);
        boss.transform.position = new Vector2(20, 4);
        return boss.gameObject;
    }

    static GameObject Boss<T> (string name, (string state, float time, string function)[] events,
        params (string field, Func<GameObject, object> make)[] set) where T : AI
    {
        T boss = Unit<T>(null, name, set, events);
        boss.transform.position = new Vector2(20, 4);
        return boss.gameObject;
    }

    // Events placed by hand, an int argument after the method's name ("AnimSpellSE 3").
    static (string, float, string)[] Clips (params (string state, float time, string function)[] events)
    {
        return events;
    }

    static (string, Func<GameObject, object>) Pool (string field, params Type[] parts)
    {
        return (field, go => Parts.Pool(go, field, parts));
    }

    // A template the boss instantiates.
    static (string, Func<GameObject, object>) Made (string field, params Type[] parts)
    {
        return (field, go => Parts.Thing(null, field, parts));
    }

    static (string, Func<GameObject, object>) Sub<T> (string field, params (string field, Func<GameObject, object> make)[] set) where T : AI
    {
        return (field, go => Unit<T>(go, field, set));
    }

    // A template unit the boss instantiates by its component.
    static (string, Func<GameObject, object>) MadeUnit<T> (string field) where T : AI
    {
        return (field, go => Engine.Prefab(() => Unit<T>(null, field, new (string, Func<GameObject, object>)[0]).gameObject).GetComponent<T>());
    }

    // A muzzle summoning pooled units (or other objects) of the given parts.
    static (string, Func<GameObject, object>) Summons (string field, params Type[] parts)
    {
        return (field, go =>
        {
            GunnerSummon gunner = Parts.Thing(go, field, typeof(GunnerSummon)).GetComponent<GunnerSummon>();
            Engine.Set(gunner, "objectPooler", Parts.Pool(gunner.gameObject, "pool", parts));
            return gunner;
        });
    }

    // Other parts of the boss's stage, which the boss finds by name.
    static GameObject With (GameObject go, Action<GameObject> add)
    {
        add(go);
        return go;
    }

    // Turns the boss's muzzles to the given angle (0 right, 180 left; mirrored when it faces left).
    static void Aim (GameObject go, int angle, params string[] fields)
    {
        foreach (string field in fields)
        {
            ((GunnerVelocity)Engine.Get(go.GetComponent<AI>(), field)).shootAngle = angle;
        }
    }

    // Kars's stone rain: seven launchers, which the manager places under the arena, each throwing a stone up
    // that falls back onto it and hurts the player.
    static StoneManager Stones (GameObject go)
    {
        StoneManager stones = Parts.Thing(go, "stones").AddComponent<StoneManager>();
        stones.attackSpeed = new[] { 2f, 2.5f, 3f, 3.5f, 4f, 4.5f, 5f };
        stones.gunnerVelocities = Enumerable.Range(0, 7).Select(i =>
        {
            GunnerVelocity launcher = Parts.Thing(stones.gameObject, "launcher" + i, typeof(GunnerVelocity)).GetComponent<GunnerVelocity>();
            launcher.shootAngle = 90;
            launcher.objectPooler = Parts.Pool(launcher.gameObject, "stone", Fly, Hit);
            BulletVelocity stone = launcher.objectPooler.GameObjectToPool.GetComponent<BulletVelocity>();
            stone.Speed = 20;
            stone.ay = -0.3f;
            return launcher;
        }).ToArray();
        return stones;
    }

    // The boss's magic gauge, on the boss itself.
    static (string, Func<GameObject, object>) Mp ()
    {
        return ("bossMP", go => go.AddComponent<BossMP>());
    }
}
