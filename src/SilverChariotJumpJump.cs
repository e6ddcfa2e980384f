/*
 * Summon that takes the first collider on TargetLayerMask within radius 2 as its target. On a
 * later UpdateAction it fires the Attack trigger once per activation.
 */
using UnityEngine;

public class SilverChariotJumpJump : PlayerSummon
{
    [Header("KakyoinEmerald")]
    [SerializeField] private Damager damager;
    public LayerMask TargetLayerMask;
    private Collider2D _raycast;

    public override void UpdateAction()
    {
        if (AlertTarget == null)
        {
            _raycast = Physics2D.OverlapCircle(transform.position, 2f, TargetLayerMask);
            if (_raycast)
            {
                AlertTarget = _raycast.transform.gameObject;
                return;
            }
            AlertTarget = null;
        }
        else if (alreadyTriggered) return;
        else
        {
            alreadyTriggered = true;
            animator.SetTrigger("Attack");
        }
    }

    public void SetDmg(int i)
    {
        damager.SetDmg(i);
    }
}
