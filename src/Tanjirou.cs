/*
 * Player character with two styles chosen from the character ID. Axe style uses its skill to stun
 * the leftmost AI-tagged Player2 object found by areaFindTarget and has no air jump. The other
 * style gets card-gated air jump shots and an air slam. SetLock (move, turn, jump, attack) gates
 * HorizontalMovement and the attack methods, and the animation handlers and StateIdle release the
 * locks. Attack cycles a three-step combo and slows walking to 2 until StateIdle.
 */
using UnityEngine;

public class Tanjirou : PlayerControl
{
    [Header("Tanjirou")]
    [SerializeField] private Damager[] damagers;
    public GunnerPosition gunnerSpell;
    public Transform[] spellShootPoint;
    private int combo;
    /// <summary>
    /// Set by Attack and cleared by StateIdle; while set, walking speed is 2 instead of moveSpeed.
    /// </summary>
    private bool vx1;
    protected bool lockHorizontalMove;
    protected bool lockAttack;

    [SerializeField] private AreaFindTarget areaFindTarget;

    private GameObject alertTarget;

    [SerializeField] private DamagerMpToGive damagerMpToGive;
    [SerializeField] private GunnerVelocityDmg gunnerJumpJump;
    private bool card15enable;

    [SerializeField] private SimpleObjectPooler poolerSlam;
    [SerializeField] private GunnerPosition gunnerSlam1;
    private bool card16enable;
    private int card16dmg;
    private float spellAxeDur = 1f;
    bool axeStyle = true;

    protected override void Upgrade()
    {
        axeStyle = TempData.GetCharacterID() == (int)BasicID.ThunderBreathing;
        if (!axeStyle)
        {
            SetFloatSkin(1f);

            if (TempData.GetBasicUpgrade((int)CardNameBasic.THU_Domain) == (int)CardLevel.Have) card15enable = true;
            if (TempData.GetBasicUpgrade((int)CardNameBasic.THU_Slam) == (int)CardLevel.Have) card16enable = true;

            if (TempData.GetBasicUpgrade((int)CardNameBasic.THU_MissionOfTheBlade) == (int)CardLevel.Have) damagerMpToGive.SetValue(2);
        }
        else
        {
            if (TempData.GetBasicUpgrade((int)CardNameBasic.THU_Skinny) == (int)CardLevel.Have) SetHpRegenPlus(1);
            if (TempData.GetBasicUpgrade((int)CardNameBasic.THU_MoreBreath) == (int)CardLevel.Have) playerMP.SetMpRegenPlus(4);
            if (TempData.GetBasicUpgrade((int)CardNameBasic.THU_5Min) == (int)CardLevel.Have) spellAxeDur++;
        }

        SwitchUpgradeBasic(140, 3, 30);
        SetInitJumpData(20f, 10f);
    }

    protected override void SetAtkRelational(float _atk)
    {
        // atk 10 gives 15, 20 (30 with THU_Sword outside axe style), 20, 50 and 20 (30 with
        // THU_Slicing). The air jump shot gets 45 and the slam gets 20.
        damagers[0].SetDmg(Mathf.RoundToInt(_atk * 1.5f));
        damagers[1].SetDmg(Mathf.RoundToInt(_atk * 2f));
        // Overrides the value set on the previous line.
        if (!axeStyle && TempData.GetBasicUpgrade((int)CardNameBasic.THU_Sword) == (int)CardLevel.Have) damagers[1].SetDmg(Mathf.RoundToInt(_atk * 3f));

        damagers[2].SetDmg(Mathf.RoundToInt(_atk * 2f));

        damagers[3].SetDmg(Mathf.RoundToInt(_atk * 5f));

        damagers[4].SetDmg(Mathf.RoundToInt(_atk * 2f));
        if (TempData.GetBasicUpgrade((int)CardNameBasic.THU_Slicing) == (int)CardLevel.Have) damagers[4].SetDmg(Mathf.RoundToInt(_atk * 3f));

        gunnerJumpJump.Init(Mathf.RoundToInt(_atk * 4.5f));

        card16dmg = Mathf.RoundToInt(_atk * 2f);
    }

    protected override void HorizontalMovement()
    {
        if (lockHorizontalMove)
        {
            vx = 0f;
            return;
        }
        if (inputManager.ArrowLeft == InputManager.ButtonStates.ButtonPressed)
        {
            // With the turn locked, pressing away from the facing returns before MoveAnim and
            // leaves vx as it was.
            if (lockTurn && isFacingRight) return;
            MoveAnim(left);
            if (vx1)
            {
                vx = -2f;
                return;
            }
            else
                vx = moveSpeed * -1;
        }
        else if (inputManager.ArrowRight == InputManager.ButtonStates.ButtonPressed)
        {
            if (lockTurn && !isFacingRight) return;
            MoveAnim(right);
            if (vx1)
            {
                vx = 2f;
                return;
            }
            else
                vx = moveSpeed;
        }
        else
        {
            vx = 0f;
            MoveAnim(idle);
        }
    }

    protected override void Attack()
    {
        if (lockAttack) return;
        vx1 = true;
        // Sends the step before advancing it: presses send 0, 1, 2, then wrap back to 0.
        SetIntegerCombo(combo);
        combo++;
        if (combo > 2) combo = 0;
        SetTriggerAttack();
    }

    protected override void JumpAttack()
    {
        if (lockAttack) return;
        // Locks only further attacks; moving, turning and jumping stay free.
        SetLock(false, false, false, true);
        SetTriggerJumpAttack();
    }

    protected override void JumpJump()
    {
        // Axe style has no air jump. The other style needs THU_Domain and enough MP.
        if (!axeStyle)
        {
            if (!card15enable) return;
            if (playerMP.CostToAttack(upgradeSpellCost))
            {
                // Locks turning, jumping and attacking but not horizontal movement.
                SetLock(false, true, true, true);
                SetTriggerJumpJump();
                gunnerJumpJump.Fire(isFacingRight, null);
                if (audioJumpJump != null)
                    PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioJumpJump[UnityEngine.Random.Range(0, audioJumpJump.Length)]);
                vy = airJumpVelocity;

                curAirJumpTime--;
            }
        }
    }

    protected override void CharSkill()
    {
        if (lockAttack) return;

        if (axeStyle)
        {
            if (grounded && playerMP.CostToAttack(upgradeSpellCost))
            {
                // Returns the leftmost AI-tagged Player2 object in the area, or null; the spell
                // runs either way.
                alertTarget = areaFindTarget.GetTarget();
                if (alertTarget != null)
                {
                    // Stuns the target for spellAxeDur seconds: 1, or 2 with THU_5Min.
                    alertTarget.GetComponent<Unit>().CtrlFalse(spellAxeDur);
                    CameraShake(.2f, .2f);
                }

                SetLock(true, true, true, true);
                SetTriggerSpell();

            }
        }
        else
        {
            if (grounded)
            {
                if (playerMP.CostToAttack(upgradeSpellCost))
                {

                    if (audioSpell != null) PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[Random.Range(0, audioSpell.Length)]);
                    SetLock(true, true, true, true);
                    SetTriggerSpell();
                }
            }
            else
            {
                // The air slam needs THU_Slam; without it, nothing happens in the air.
                if (!card16enable) return;

                if (playerMP.CostToAttack(upgradeSpellCost))
                {

                    if (audioSpellAir != null) PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpellAir[Random.Range(0, audioSpellAir.Length)]);

                    // Drives the player downward at 20 for the slam.
                    vy = -20f;
                    SetLock(true, true, true, true);
                    PlaySlam();
                }



            }
        }
    }

    /// <summary>
    /// Idle resets the combo step and the slow walk and releases every lock.
    /// </summary>
    public override void StateIdle()
    {
        combo = 0;
        vx1 = false;
        SetLock(false, false, false, false);
    }
    public void AnimUnlockAny()
    {
        SetLock(false, false, false, false);
    }

    private void SetLock(bool move, bool turn, bool jump, bool attack)
    {
        lockHorizontalMove = move;
        lockTurn = turn;
        lockJump = jump;
        lockAttack = attack;
    }

    private void AnimAttackEnter()
    {
        // At the start of the attack animation, moving and jumping are allowed while turning and
        // attacks are locked.
        SetLock(false, true, false, true);
    }

    private void AnimSpell(int i)
    {
        // Fires from the i-th shoot point, always with the facing flag set to true.
        gunnerSpell.shootPoint = spellShootPoint[i];
        gunnerSpell.Fire(true, null);
    }

    private void AnimSlam1()
    {
        GameObject go = poolerSlam.GetPooledGameObject();
        // The slam spawns at the pooler's own position, not the player's, and gets card16dmg
        // before activation.
        go.transform.position = poolerSlam.transform.position;
        go.GetComponent<DamagerSetDmg>().SetDmg(card16dmg);
        go.SetActive(true);
        gunnerSlam1.Fire(true, null);
    }

}
