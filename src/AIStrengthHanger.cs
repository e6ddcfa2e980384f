/*
 * Follows the target horizontally at its own height and attacks whenever its cooldown allows; the
 * six-second wfsSpellCD set in Start spaces out the attacks.
 */
using UnityEngine;

public class AIStrengthHanger : AI
{
    [SerializeField] private Damager damager;

    private void Start()
    {
        wfsSpellCD = new WaitForSeconds(6);
    }

    protected override void Upgrade()
    {
        ThirdUpgradeBasic(1f);
        SetMoveSpeed(8);
        damager.SetDmg((int)(thirdArcAtk * 1.5f));
    }

    public override void AutoDecision()
    {
        if (!DecAction) return;
        PlayMove();
        currentAction = Action.move;
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.move)
        {
            actionPoint = new Vector2(AlertTarget.transform.position.x, transform.position.y);
            LinearTowardsV2(actionPoint);
            // Starting the cooldown and clearing currentAction before attacking stops later calls
            // from retriggering until it ends.
            if (spellEnable)
            {
                StartCoroutine(SpellCD());
                currentAction = Action.none;
                PlayAttack();
            }
        }
    }
}
