/*
 * A summon that searches a 2-unit circle on TargetLayerMask on each UpdateAction until it finds a
 * target. It then sets its Attack trigger once, and the AnimFire animation event shoots toward
 * that target.
 */
using UnityEngine;

public class KakyoinEmerald : PlayerSummon
{
    [Header("KakyoinEmerald")]
    public LayerMask TargetLayerMask;
    [SerializeField]
    private GunnerVelocityDmg gunnerVelocity;
    private Collider2D _raycast;

    public override void UpdateAction()
    {
        if (AlertTarget == null)
        {
            _raycast = Physics2D.OverlapCircle(transform.position, 2f, TargetLayerMask);
            if (_raycast)
            {
                AlertTarget = _raycast.transform.gameObject;
            }
            else
            {
                AlertTarget = null;
            }
        }
        else
        {
            // alreadyTriggered stops the attack trigger from being set again on every update.
            if (alreadyTriggered) { return; }
            alreadyTriggered = true;
            animator.SetTrigger("Attack");
        }
    }

    public void SetPooler(SimpleObjectPooler simpleObjectPooler)
    {
        // Only the first pooler assigned is kept; later calls are ignored.
        if (gunnerVelocity.objectPooler == null)
        {
            gunnerVelocity.objectPooler = simpleObjectPooler;
        }
    }

    public void SetDmg(int _dmg)
    {
        gunnerVelocity.Init(_dmg);
    }

    private void AnimFire()
    {
        gunnerVelocity.Fire(true, AlertTarget.transform);
    }
}
