/*
 * Enemy that first rises once to a point offset 5 from itself without attacking, then on later
 * decisions moves to the alert target's x and triggers an attack there. The up flag holds which
 * phase it is in. The AnimFire event plays a sound and fires in the facing direction.
 */
using UnityEngine;

public class AIMariahElecn : AI
{
    [Header("AIMariahElecn")]
    [SerializeField] GunnerVelocity gunnerFire;
    [SerializeField] AudioClip fireSE;

    /// <summary>
    /// True only until the first rise finishes at step 1; nothing here sets it back.
    /// </summary>
    bool up = true;

    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        if (up)
        {
            // The rise is queued as step 1, the branch that clears up instead of attacking.
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.move, Target.self, 0, Target.self, 5, 1, Action.attack);
        }
        else
        {
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.move, Target.alertTarget, 0, Target.self, 0, 0, Action.attack);
        }
    }

    public override void UpdateAction()
    {
        //如果为攻击阶段
        if (currentAction == Action.attack)
        {
            //移动后发动攻击
            if (actionStep == 0)
            {
                // Step 0 is the later approach; arriving clears the action so the attack animation
                // can run undisturbed.
                if (StraightTowardsV2(actionPoint, 1f, 0))
                {
                    currentAction = Action.none;
                    SetTriggerAttack();
                }
            }
            //移动后准备重置位置
            else if (actionStep == 1)
            {
                if (StraightTowardsV2(actionPoint, 1f, 0))
                {
                    up = false;
                    ActionToIdle();
                }
            }
        }

    }

    void AnimFire()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(fireSE, transform.position);
        // Shots go right or left according to the current facing.
        gunnerFire.Fire(isFacingRight, null);
    }
}
