/*
 * Moves a summoned GB to its firing spot, fires, recoils and deactivates itself. MoveTo or MoveTo1
 * sets the target as step 0, and arrival plays the attack. AnimAttackFire or AnimAttackFire1 then
 * starts step 1, and arrival at its end disables the object.
 */
using UnityEngine;

public class AISansGb : AI
{
    [Header("AISansGb")]
    [SerializeField] private AudioClip attackSE;
    private Vector2 targetV2;

    private Vector2[] leftV2 = new Vector2[]
    {
        new Vector2(1f, 4f),
        new Vector2(1f, 6.5f),
        new Vector2(1f, 9f)
    };

    private Vector2[] rightV2 = new Vector2[]
    {
        new Vector2(24f, 4f),
        new Vector2(24f, 6.5f),
        new Vector2(24f, 9f)
    };

    public void MoveTo(bool left)
    {
        if (left)
        {
            // Range(0, 3) picks one of the three heights on the chosen side.
            targetV2 = leftV2[Random.Range(0, 3)];
        }
        else
        {
            targetV2 = rightV2[Random.Range(0, 3)];
        }
        ActionMoveTowardsV2(targetV2, Action.none, targetV2, 0, Action.move);
    }

    public void MoveTo1(Vector2 v2)
    {
        targetV2 = v2;
        ActionMoveTowardsV2(targetV2, Action.none, targetV2, 0, Action.move);
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.move)
        {
            if (actionStep == 0)
            {
                // Step 0 approaches with twice moveSpeed, and step 1 recoils with half of it; both
                // pass moveSpeed as the second value.
                if (DecTowardsV2(actionPoint, moveSpeed * 2f, moveSpeed))
                {
                    currentAction = Action.none;
                    PlayAttack();
                }
            }
            else if (actionStep == 1 && DecTowardsV2(actionPoint, moveSpeed * 0.5f, moveSpeed))
            {
                currentAction = Action.none;
                base.gameObject.SetActive(false);
            }
        }
    }

    private void AnimAttackFire()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(attackSE, base.transform.position);
        // Recoils 5 back along X from where it fired; AnimAttackFire1 instead moves 6 upward.
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, -5f, Target.self, 0f, 1, Action.move);
    }

    private void AnimAttackFire1()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(attackSE, base.transform.position);
        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 0f, Target.self, 6f, 1, Action.move);
    }
}
