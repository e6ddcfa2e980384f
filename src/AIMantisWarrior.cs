/*
 * Controls a shielded mini-boss that only has one move. It walks to the far side of the camera
 * while blocking every hit, then drops its guard and attacks when it arrives. AutoDecision sets
 * the def flag and UpdateAction clears it, and Damageable reads it. The static onEffect event lets
 * other code spawn a pooled effect and a sound at a position through every enabled instance.
 */
using UnityEngine;
using System;
public class AIMantisWarrior : AIRogue
{
    [Header("AIMantisWarrior")]
    [SerializeField] private AudioClip death;
    [SerializeField] private GunnerVelocityDmg gunnerAttack;
    /// <summary>
    /// Set from the start of the walk until arrival. While it is true, Damageable refuses hits.
    /// </summary>
    private bool def;
    /// <summary>
    /// Because this is static, a single Invoke reaches every instance that subscribed in OnEnable
    /// and has not yet been disabled.
    /// </summary>
    public static Action<Vector2> onEffect;
    [SerializeField] private SimpleObjectPooler poolerEffect;
    [SerializeField] private AudioClip effect;
    protected override void RogueInitSelf()
    {
        MiniBossIntro();
        gunnerAttack.Init(thirdArcAtk);
    }
    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        actionSelect = 0;
        if (actionSelect == 0)
        {
            def = true;
            PlayMove();
            // If the boss is right of the camera's position it heads for the left target,
            // otherwise for the right, so each walk crosses the view.
            if (transform.position.x > Singleton<CameraController>.Instance.GetPosition().x)
            {
                ActionMoveTowardsTargetOffsetBoss(AI.Target.left, AI.Action.none, AI.Target.self, 1.5f, AI.Target.self, 0, 0, AI.Action.attack);
            }
            else
            {
                ActionMoveTowardsTargetOffsetBoss(AI.Target.right, AI.Action.none, AI.Target.self, 1.5f, AI.Target.self, 0, 0, AI.Action.attack);
            }
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == AI.Action.attack)
        {
            if (actionStep == 0)
            {
                // The boss turns toward the target on every call during the walk, not only on
                // arrival.
                LookAtTarget(AlertTarget);
                if (StraightTowardsV2(actionPoint, 1f, 0f))
                {
                    currentAction = AI.Action.none;
                    def = false;
                    PlayAttack();
                }
            }
        }
    }
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        // A dead boss refuses hits. While defending, the hit is also refused, and a shield sound
        // plays.
        if(CurrentHP <= 0)
        {
            return false;
        }
        if (def)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySeShield(transform.position);//sound
            return false;
        }
        return true;
    }
    private void AnimAttackFire()
    {
        // Fires along the facing direction with no target transform.
        gunnerAttack.Fire(isFacingRight, null);
    }

    public override void Deathrattle()
    {
        base.Deathrattle();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(death);
        // The body is placed two units below where it stood, with no floor check.
        deathP = new Vector2(transform.position.x, transform.position.y - 2f);
        PlayFall();
        StartCoroutine(RunAwayPlayDeath(0.5f));
    }
    void OnEnable()
    {
        onEffect += OnEffect;
    }
    void OnDisable()
    {
        onEffect -= OnEffect;
    }
    public void OnEffect(Vector2 v2)
    {
        // The pool can return null. In that case neither the effect nor the sound plays.
        GameObject fx = poolerEffect.GetPooledGameObject();
        if (fx != null)
        {
            fx.transform.position = v2;
            fx.SetActive(true);
            PersistentSingleton<SoundManager>.Instance.PlaySE(effect, v2);//sound
        }
    }
}
