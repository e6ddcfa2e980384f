/*
 * A scripted boss that alternates between two fixed attack runs. AutoDecision flips actionSelect,
 * teleports the boss to the run's start point, plays the opening animation and queues the first
 * move target. UpdateAction then drives each leg. On arrival it teleports to the next hard-coded
 * coordinate, plays a sound and queues the following leg. Animation events fire the two gunners.
 * Init has to run first, because it sets gunnerAttack's damage and calls Rebirth.
 */
using UnityEngine;

public class AIAerosmith : AI
{
    [Header("Aerosmith")]
    [SerializeField]
    private AudioClip[] bossSE;

    [SerializeField]
    private GunnerVelocityDmg gunnerAttack;//直彈
    [SerializeField]
    private GunnerVelocity gunnerMoveAttack;//散彈
    [SerializeField]
    private Transform[] attactT;

    /// <summary>
    /// Counts AnimAttackFire calls and wraps from 5 back to 0. The aim point is refreshed only when
    /// it is 0, so volleys 1 to 5 share one aim and volley 6 refreshes it.
    /// </summary>
    int attackC;

    /// <summary>
    /// Index 0 is where the attack run starts, index 1 is the travel target and index 2 is where
    /// the boss reappears on arrival.
    /// </summary>
    private Vector2[] attackV2 = new Vector2[] {
        new Vector2(-5,7),        new Vector2(27,18),
        new Vector2(12.5f,16),        new Vector2(-5,5)
        };

    /// <summary>
    /// Read in order as start, first target, teleport, first jump target, teleport and second jump
    /// target, for moveAttack steps 0 to 2.
    /// </summary>
    private readonly Vector2[] moveAttackV2 = new Vector2[] {
        new Vector2(-15,5),       new Vector2(50,15),
        new Vector2(26,6),         new Vector2(-10,20),
        new Vector2(-1,6),         new Vector2(30,20)

        };

    public void Init(int i)
    {
        gunnerAttack.Init(i);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<GameEvent>.Instance.PlayAnim(1, -1);
        Rebirth();
    }

    public override void AutoDecision()
    {
        // Any actionSelect other than 0 becomes 0, so the two runs strictly alternate after the
        // first call.
        if (!DecAction) return;

        if (actionSelect == 0)
        {
            actionSelect = 1;
        }
        else
        {
            actionSelect = 0;
        }

        if (actionSelect == 0)
        {
            // The boss is placed at the start point before the animation plays, so each run always
            // begins from the same spot wherever the last one ended.
            transform.position = attackV2[0];
            PlayAttack_1();

            ActionMoveTowardsV2(attackV2[1],
            Action.none, attackV2[1], 0, Action.attack);
        }
        else if (actionSelect == 1)
        {
            transform.position = moveAttackV2[0];
            PlayMoveAttack_1();
            ActionMoveTowardsV2(moveAttackV2[1],
            Action.none, moveAttackV2[1], 0, Action.moveAttack);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.attack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1.5f, 0))
                {
                    transform.position = attackV2[2];
                    PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[2], transform.position);
                    // currentAction is cleared before PlayAttack, so this branch stops moving the
                    // boss while the attack animation runs.
                    currentAction = Action.none;
                    PlayAttack();
                }
            }
        }
        else if (currentAction == Action.moveAttack)
        {
            if (actionStep == 0)
            {
                if (StraightTowardsV2(actionPoint, 1.5f, 0))
                {
                    transform.position = moveAttackV2[2];
                    PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
                    PlayMoveAttack();
                    // This queues step 1 under the same moveAttack action, so the next
                    // UpdateAction calls go to the jump branch.
                    ActionMoveTowardsV2(moveAttackV2[3],
                    Action.none, moveAttackV2[3], 1, Action.moveAttack);
                }
            }
            else if (actionStep == 1)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    transform.position = moveAttackV2[4];
                    PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
                    ActionMoveTowardsV2(moveAttackV2[5],
                    Action.none, moveAttackV2[5], 2, Action.moveAttack);
                }
            }
            else if (actionStep == 2)
            {
                if (JumpTowardsV2(actionPoint, 2))
                {
                    // After the second jump lands the run ends, and the boss idles until the next
                    // AutoDecision.
                    currentAction = Action.none;
                    PlayIdle();
                }
            }
        }
    }

    //=================Animation================

    #region Anim
    private void AnimAttackFire()
    {
        if (attackC == 0)
        {
            attactT[0].position = AlertTarget.transform.position;
        }
        // Two shots go out per event. The second is offset one unit to the right and aims at the
        // second target transform.
        gunnerAttack.transform.position = transform.position;
        gunnerAttack.Fire(isFacingRight, attactT[0]);
        gunnerAttack.transform.position = transform.position + Vector3.right;
        gunnerAttack.Fire(isFacingRight, attactT[1]);

        attackC++;
        if (attackC == 5)
        {
            attackC = 0;
        }
    }

    private void AnimMoveAttackFire()
    {
        gunnerMoveAttack.Fire(isFacingRight);
    }

    #endregion
}
