/*
 * Player for a snow course whose horizontal speed vx stays at normalSpeed with no input. Holding
 * left lowers vx by one per call toward 4, and holding right raises it by one per call toward 12.
 * The attack, jump and skill overrides do nothing.
 */
using UnityEngine;

public class SnowGoPlayer : PlayerControl
{
    [SerializeField] float normalSpeed = 8;

    readonly float minSpeed = 4;
    readonly float maxSpeed = 12;

    protected override void HorizontalMovement()
    {
        if (inputManager.ArrowLeft == InputManager.ButtonStates.ButtonPressed)
        {
            SetFloatMove(0);
            // The one-unit step can pass the limit within a call: vx 4.5 drops to 3.5, then is
            // clamped to 4 on the next call.
            if (vx <= minSpeed)
            {
                vx = minSpeed;
            }
            else
            {
                vx--;
            }
        }
        else if (inputManager.ArrowRight == InputManager.ButtonStates.ButtonPressed)
        {
            SetFloatMove(1);
            // Mirrors the left branch; for example, vx 11.5 rises to 12.5, then is clamped to 12
            // on the next call.
            if (vx >= maxSpeed)
            {
                vx = maxSpeed;
            }
            else
            {
                vx++;
            }
        }
        else
        {            
            SetFloatMove(0.5f);
            // Releasing both arrows snaps back to normalSpeed at once rather than stepping.
            vx = normalSpeed;
        }
    }
    protected override void Attack()
    {
    }
    protected override void JumpAttack()
    {
    }

    protected override void JumpJump()
    {
    }

    protected override void CharSkill()
    {
    }
}
