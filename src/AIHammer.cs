/*
 * An enemy that attacks as soon as the player is in its room, turning toward the target during the
 * attack and firing a GunnerVelocityDmg shot. It becomes invulnerable when the attack starts and
 * loses that in AnimAttack. While it is invulnerable, Damageable plays a shield sound and refuses
 * the hit.
 */
using UnityEngine;

public class AIHammer : AIRogue
{
    [Header("AIHammer")]
    [SerializeField] private GunnerVelocityDmg gunnerAttack;

    protected override void RogueInitSelf()
    {
        gunnerAttack.Init(thirdArcAtk);
    }
    public override void AutoDecision()
    {
        if (!DecAction) return;
        if (PlayerInMyRoom())
        {
            PlayAttack();
            currentAction = AI.Action.attack;
            AIInvulnerableTrue();
        }
    }
    public override void UpdateAction()
    {
        if (currentAction == AI.Action.attack)
        {
            LookAtTarget(AlertTarget);
        }
    }
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        // A dead hammer refuses damage before the invulnerability check, so no shield sound plays
        // for it.
        if (CurrentHP <= 0) return false;
        if (ReturnInvulnerable())
        {
            PersistentSingleton<SoundManager>.Instance.PlaySeShield(transform.position);
            return false;
        }
        return true;
    }
    private void AnimAttack()
    {
        AIInvulnerableFalse();
    }
    private void AnimAttackFire()
    {
        // The action is cleared before firing, so UpdateAction stops turning toward the target
        // after the shot.
        currentAction = AI.Action.none;
        gunnerAttack.Fire(isFacingRight, AlertTarget.transform);
    }
}
