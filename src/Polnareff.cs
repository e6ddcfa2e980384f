/*
 * Player character whose movement adds a short dash, stepped jump cutting and a capped fall speed.
 * With the POL_Jump card, the air jump also spawns a pooled SilverChariotJumpJump. JumpAttack
 * starts the dash, which the movement methods use to override velocity. CharSkill only checks MP;
 * AnimSpell pays the cost and runs the timed stand buff through SetGhost. The first skill with
 * avdolSpt calls TheWorld and waits 3.5 seconds before AnimSpell and TheWorldExit.
 */
using System.Collections;
using UnityEngine;

public class Polnareff : PlayerControl
{
    [Header("Polnareff")]
    [SerializeField] private StandSilverC standSilver;
    [SerializeField] private GameObject victoryGo;

    private PlayerCD jj1cd;
    [SerializeField] private SimpleObjectPooler pollerJj1;
    private GameObject go;
    private int jj1Dmg;
    private bool jj1Enable;

    /// <summary>
    /// Stand buff length in seconds: 8, or 12 with POL_DurationPlus, then scaled by SetDurationAmp.
    /// </summary>
    private float dur = 8f;
    private float jumpJumpCD;

    /// <summary>
    /// dashTimer counts down to 0, and while it is above 0 the dash speeds replace the input
    /// velocities.
    /// </summary>
    private float dashTimer;
    private float dashSpeedX;
    private float dashSpeedY;
    private bool dashFacingRight;

    private bool firstTime = true;

    protected override void HorizontalMovement()
    {
        if (inputManager.ArrowLeft == InputManager.ButtonStates.ButtonPressed)
        {
            MoveAnim(left);
            // If the facing no longer matches the dash's facing, the dash ends at once.
            if (dashFacingRight != isFacingRight) dashTimer = 0f;
            vx = moveSpeed * -1;
        }
        else if (inputManager.ArrowRight == InputManager.ButtonStates.ButtonPressed)
        {
            MoveAnim(right);
            if (dashFacingRight != isFacingRight) dashTimer = 0f;
            vx = moveSpeed;
        }
        else
        {
            vx = 0f;
            MoveAnim(idle);
        }

        // For example, JumpAttack gives 0.2 s at 20, so vx is 20 or -20 for that time regardless
        // of input.
        if (dashTimer > 0f)
        {
            dashTimer -= Time.deltaTime;
            int dashDir = dashFacingRight ? 1 : -1;
            vx = dashSpeedX * dashDir;
        }
    }

    private void StartDash(float dashTime, float speedX, float speedY, bool facingRight)
    {
        dashTimer = dashTime;
        dashSpeedX = speedX;
        dashSpeedY = speedY;
        dashFacingRight = facingRight;
    }

    protected override void VerticalMovement()
    {
        vy = body2D.velocity.y;

        if (!lockJump)
        {
            if (inputManager.AButton == InputManager.ButtonStates.ButtonDown)
            {
                if (grounded || graceTimer > 0)
                {
                    Singleton<CommonEffectGunner>.Instance.Jump(transform.position);
                    // Ending the grace window here keeps a later press from counting as a second
                    // ground jump.
                    graceTimer = -1f;
                    transform.position = new Vector2(transform.position.x, transform.position.y + 0.2f);
                    vy = jumpVelocity;
                }
                else if (curAirJumpTime > 0)
                {
                    JumpJump();
                }
            }
            else if (inputManager.AButton == InputManager.ButtonStates.ButtonUp)
            {
                if (!freeJump) return;
                // Releasing early cuts the rise in steps: 20 becomes 5, 14 becomes 3, 8 becomes 1
                // and 4 becomes 0. Without freeJump the method returns here, so the dash override
                // and the fall cap are skipped this frame.
                if (vy > 16.7f) vy = 5f;
                else if (vy > 12.6f) vy = 3f;
                else if (vy > 6.3f) vy = 1f;
                else if (vy > 0f) vy = 0f;
            }

            if (dashTimer > 0)
            {
                vy = dashSpeedY;
            }
        }

        if (vy < -20f)
        {
            vy = -20f;
        }
    }

    public override void CtrlFalse(float dur)
    {
        base.CtrlFalse(dur);
        // Losing control also ends any dash in progress.
        dashTimer = 0f;
    }

    protected override void Upgrade()
    {
        if (TempData.GetBasicUpgrade((int)CardNameBasic.POL_DamageBlock) == (int)CardLevel.Have) DamageBlock = true;
        if (TempData.GetBasicUpgrade((int)CardNameBasic.POL_DurationPlus) == (int)CardLevel.Have) dur = 12f;
        if (TempData.GetBasicUpgrade((int)CardNameBasic.POL_Jump) == (int)CardLevel.Have)
        {
            jj1cd = Singleton<SliderPlayer>.Instance.GetPlayerCD(2);
            jj1Enable = true;
            jumpJumpCD = 5f;
            wfsSpellCD = new WaitForSeconds(jumpJumpCD);
        }
        if (TempData.GetBasicUpgrade((int)CardNameBasic.POL_ArcaneBlast) == (int)CardLevel.Have) GetRiskCard((int)CardNameBasic.POL_ArcaneBlast);

        SwitchUpgradeBasic(150, 3, 100);
        SetInitJumpData(20f, 10f);
    }

    protected override void SetAtkRelational(float _atk)
    {
        standSilver.SetDmg(_atk);
        // atk 10 gives 25 damage for the jump summon.
        jj1Dmg = Mathf.RoundToInt(_atk * 2.5f);
    }

    protected override void SetDurationAmp(int cd)
    {
        // cd is a percentage, so 8 s with cd 125 becomes 10 s.
        dur = dur * cd * 0.01f;
    }
    protected override void SetCooldownReduction(int cd)
    {
        // Scales the current jumpJumpCD, which is 0 until the POL_Jump branch of Upgrade sets it
        // to 5. Then 5 s with cd 80 becomes 4 s, and the wait is rebuilt to match.
        jumpJumpCD = jumpJumpCD * cd * 0.01f;
        wfsSpellCD = new WaitForSeconds(jumpJumpCD);
    }
    protected override void JumpAttack()
    {
        base.JumpAttack();
        StartDash(0.2f, 20f, 0f, isFacingRight);
    }

    protected override void JumpJump()
    {
        // When AttackCD() returns true, the air jump is blocked and no jump is used up.
        if (AttackCD()) return;
        PolJJ();
        curAirJumpTime--;
    }

    private void PolJJ()
    {
        // The summon spawns only with the card and while spellEnable is set; the jump itself
        // happens either way.
        if (jj1Enable && spellEnable)
        {
            StartCoroutine(SpellCD());
            jj1cd.MortalStrike(jumpJumpCD);
            // The summon is activated last, after its position and damage are set, because
            // PlayerSummon.OnEnable starts its 10-second timer on activation.
            go = pollerJj1.GetPooledGameObject();
            go.transform.position = transform.position;
            go.GetComponent<SilverChariotJumpJump>().SetDmg(jj1Dmg);
            go.SetActive(true);
        }
        SetTriggerJumpJump();
        vy = airJumpVelocity;
        if (playerStand != null) playerStand.SetTriggerJumpJump(isFacingRight);
    }

    protected override void CharSkill()
    {
        // EnoughMP only checks the amount; MP is deducted in AnimSpell.
        if (playerMP.EnoughMP(upgradeSpellCost))
        {
            if (!grounded)
            {
                return;
            }

            // The first use with avdolSpt calls TheWorld and AvdolSummon, then after 3.5 s runs
            // AnimSpell and TheWorldExit. Later uses go through avdolSpt.AvdolSpell.
            if (avdolSpt != null && firstTime)
            {
                firstTime = false;
                TheWorld();
                StartCoroutine(SpellTheWorldExit());
                avdolSpt.AvdolSummon(isFacingRight);
                PlayCombo();
                playerStand.SetTriggerSpell1(isFacingRight);

                return;
            }
            else if (avdolSpt != null)
            {
                avdolSpt.AvdolSpell(isFacingRight);
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);
                PlaySpell();
                playerStand.SetTriggerSpell(isFacingRight);

                return;
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);
                PlaySpell();
                playerStand.SetTriggerSpell(isFacingRight);

                return;
            }
        }
        else
        {
            playerMP.MpSliderBlink();
        }
    }

    private void AnimSpell()
    {
        playerMP.SetGodsStrengthRegening(false);
        playerMP.CostMP(upgradeSpellCost);
        playerMP.GodsStrength(dur);
        StartCoroutine(SetGhost());
    }

    /// <summary>
    /// Turns the stand's spell mode on for dur seconds, then off, and resumes the MP regen that
    /// AnimSpell stopped.
    /// </summary>
    private IEnumerator SetGhost()
    {
        standSilver.Spell(true, avdolSpt != null);

        yield return new WaitForSeconds(dur);
        standSilver.Spell(false, avdolSpt != null);
        playerMP.SetGodsStrengthRegening(true);
    }

    private void AnimVictory()
    {
        Instantiate(victoryGo, transform.position, Quaternion.identity);
    }

    private IEnumerator SpellTheWorldExit()
    {
        yield return new WaitForSeconds(3.5f);
        AnimSpell();
        TheWorldExit();
    }
}
