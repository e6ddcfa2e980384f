/*
 * Runs a three-phase boss that patrols waypoint loops, spawns pooled guns while its spell is off
 * cooldown and, in the last phase, sends its two summoned parts at each other. AutoDecision only
 * changes phase, when HP drops below 80% and then below 30%. UpdateAction does the per-frame gun
 * spawning and the waypoint movement for phases 0 and 1. Each spawned gun gets a reference back to
 * this boss and later calls Fire. Losing the level sets the phase to -1, which stops both gun
 * spawning and patrolling.
 */
using UnityEngine;

public class AIDeath13 : AI
{
    [Header("Death13")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private GunnerVelocity gunnerBalloon;
    /// <summary>
    /// Phase 0 patrol route of six waypoints, visited in order and looped. state1v2 holds the phase
    /// 1 route with the same x values and higher y values, so both arrays must keep six entries for
    /// the shared moveStep index.
    /// </summary>
    readonly private Vector2[] state0v2 = { new Vector2(20, 5), new Vector2(5, 11), new Vector2(2, 8), new Vector2(5, 5), new Vector2(20, 11), new Vector2(23, 8) };
    readonly private Vector2[] state1v2 = { new Vector2(20, 7), new Vector2(5, 15), new Vector2(2, 11), new Vector2(5, 7), new Vector2(20, 15), new Vector2(23, 11) };
    /// <summary>
    /// Index 0 is the point AnimSpellOutP moves the boss to; indices 1 and 2 are the corners of the
    /// rectangle AnimSpellIn teleports into.
    /// </summary>
    readonly private Vector2[] state2V2 = { new Vector2(12.5f, 20), new Vector2(4, 5), new Vector2(21, 12) };
    /// <summary>
    /// Shared by both patrol routes, so entering phase 1 resumes at the same index on the higher
    /// route instead of restarting at 0.
    /// </summary>
    private int moveStep;
    [SerializeField] private SimpleObjectPooler gunnerPooler;
    private GameObject go;
    /// <summary>
    /// Overwritten with the boss position at every gun spawn and read by Fire, so every gun shoots
    /// from where the boss stood at the most recent spawn.
    /// </summary>
    private Vector2 v2;
    [SerializeField] private GunnerVelocityDmg gunnerVelocity;
    [SerializeField] private AIDeath13Sickle aiDeath13Sickle;
    [SerializeField] private AIDeath13Cloud aiDeath13Cloud;
    private void Start()
    {
        GetCharID();
        wfsSpellCD = new WaitForSeconds(1f);
    }
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps Victory registered only while the boss
    /// is enabled.
    /// </summary>
    private void OnEnable()
    {
        LevelManager.onLose += Victory;
    }
    private void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }
    protected override void Upgrade()
    {
        SetHpSlider(SliderBoss.Instance.InitHpSlider(10));
        ThirdUpgradeBasic(0.8f);
        SetMoveSpeed(5);
        // Gun damage is 60% of thirdArcAtk, rounded; a thirdArcAtk of 45 gives 27.
        gunnerVelocity.Init(Mathf.RoundToInt(thirdArcAtk * 0.6f));
    }
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // The else-if allows one phase change per decision. A hit that drops HP from above 80% to
        // below 30% moves to phase 1 now and to phase 2 on the next decision.
        if (currentState == 0 && HpLessThan(0.8f))
        {
            currentState = 1;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            DialogueBox.Instance.StartDialogue(27);
            PlayMoveAttack();
            SetFloatState(0.5f);
        }
        else if (currentState == 1 && HpLessThan(0.3f))
        {
            currentState = 2;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            DialogueBox.Instance.StartDialogue(28);
            // The cloud is revived and the two parts are aimed at each other. The sickle
            // deactivates itself on reaching the cloud, and the cloud then turns back to the
            // player.
            aiDeath13Cloud.Rebirth();
            aiDeath13Cloud.MoveToCombo(aiDeath13Sickle.gameObject);
            aiDeath13Sickle.MoveToCombo(aiDeath13Cloud.gameObject);
            PlaySpell();
        }
        LookAtTarget(AlertTarget);
    }
    public override void UpdateAction()
    {
        // Guns spawn only while spellEnable is set, with SpellCD started first, and phase -1 after
        // a loss blocks spawning. Phase 2 still spawns guns, since only the patrol below is tied
        // to phases 0 and 1.
        if (spellEnable && currentState != -1)
        {
            StartCoroutine(SpellCD());
            go = gunnerPooler.GetPooledGameObject();
            v2 = transform.position;
            go.transform.position = v2;
            go.GetComponent<AIDeath13Gun>().SetDeath13(this);
            go.SetActive(true);
        }
        if (currentState == 0)
        {
            LinearTowardsV2(state0v2[moveStep], 1);
            // The waypoint advances only when the distance is exactly zero. At index 5 it wraps to
            // 0, giving the loop 0, 1, 2, 3, 4, 5, 0.
            if (DistanceXY(state0v2[moveStep]) == 0)
            {
                if (moveStep == 5)
                {
                    moveStep = 0;
                    return;
                }
                moveStep += 1;
                return;
            }
        }
        else if (currentState == 1)
        {
            LinearTowardsV2(state1v2[moveStep], 1);
            if (DistanceXY(state1v2[moveStep]) == 0)
            {
                if (moveStep == 5)
                {
                    moveStep = 0;
                    return;
                }
                moveStep += 1;
            }
        }
    }
    private void AnimMoveAttack()
    {
        // The sickle starts at the boss's current position, and SetStep sets its actionSelect to 0
        // so its next decision begins a sideways sweep.
        aiDeath13Sickle.gameObject.transform.position = transform.position;
        aiDeath13Sickle.Rebirth();
        aiDeath13Sickle.SetStep();
    }
    private void AnimSpellOutP()
    {
        transform.position = state2V2[0];
    }
    private void AnimSpellIn()
    {
        // Random.Range on floats picks x in 4..21 and y in 5..12, both ends included, before the
        // boss turns to face the target.
        transform.position = new Vector2(Random.Range(state2V2[1].x, state2V2[2].x), Random.Range(state2V2[1].y, state2V2[2].y));
        LookAtTarget(AlertTarget);
    }
    public void Fire()
    {
        // Uses v2, the boss position stored at the latest gun spawn, not the current position of
        // this boss or of the gun.
        gunnerVelocity.transform.position = v2;
        gunnerVelocity.Fire(true, AlertTarget.transform);
    }
    public override void BossIntroEnter()
    {
        // charID 1 gets its own intro voice and dialogue; every other value uses bossSE[0] and
        // dialogue 26.
        switch (charID)
        {
            case 1:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
                DialogueBox.Instance.StartDialogue(31);
                break;
            default:
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                DialogueBox.Instance.StartDialogue(26);
                break;
        }
        PlayIntro();
    }
    private void AnimInit(int i)
    {
        // Cases 0 to 3 set the balloon gunner's angle and ray settings. Any other value fires with
        // whatever settings the previous call left.
        switch (i)
        {
            case 0:
                gunnerBalloon.shootAngle = 0;
                gunnerBalloon.raycastAccurate = 3;
                gunnerBalloon.angleDistance = 15;
                break;
            case 1:
                gunnerBalloon.shootAngle = 30;
                gunnerBalloon.raycastAccurate = 4;
                gunnerBalloon.angleDistance = 50;
                break;
            case 2:
                gunnerBalloon.shootAngle = 60;
                gunnerBalloon.raycastAccurate = 4;
                gunnerBalloon.angleDistance = 15;
                break;
            case 3:
                gunnerBalloon.shootAngle = 60;
                gunnerBalloon.raycastAccurate = 3;
                gunnerBalloon.angleDistance = 20;
                break;
            default:
                break;
        }
        gunnerBalloon.Fire(false, null);
    }
    private void Victory()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
        DialogueBox.Instance.StartDialogue(33);
        PlayVictory();
        // Setting -1 stops UpdateAction from spawning guns or patrolling.
        currentState = -1;
    }
    public override void Deathrattle()
    {
        // The summoned sickle and cloud are hidden so they do not outlive the boss.
        LevelManager.onVictory?.Invoke();
        aiDeath13Sickle.gameObject.SetActive(false);
        aiDeath13Cloud.gameObject.SetActive(false);
    }
}
