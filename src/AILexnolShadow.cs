/*
 * Shadow that, when switched on through LexnolCtrl, enables its dash damager and moves to a point
 * offset 25 from itself, then stops. Switching it off disables the damager, drops the action and
 * parks it at (0, 20).
 */
using UnityEngine;

public class AILexnolShadow : AI
{
    [SerializeField] GameObject damagerDash;

    public override void UpdateAction()
    {
        //如果为攻击阶段
        if (currentAction == Action.attack)
        {
            //到达预备点
            if (actionStep == 0)
            {
                // Reaching the point ends the dash; a new dash needs another LexnolCtrl(true)
                // call.
                if (StraightTowardsV2(actionPoint, 2, 0))
                {
                    currentAction = Action.none;
                }
            }
        }
    }

    public void LexnolCtrl(bool b)
    {
        // Looked up by the Player tag on every call, so the target is set even if it was never
        // assigned before.
        AlertTarget = GameObject.FindGameObjectWithTag("Player");
        damagerDash.SetActive(b);
        if (b)
        {
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.self, 25f, Target.self, 0, 0, Action.attack);
        }
        else
        {
            currentAction = Action.none;
            transform.position = new Vector2(0, 20);
        }

    }
}
