/*
 * Drives a player character: each frame it reads InputManager button states, turns them into
 * horizontal and vertical velocities written to the Rigidbody2D, and routes the B and C buttons to
 * virtual attack and skill hooks that derived characters override. Other systems call its public
 * methods to suspend input (CtrlFalse and CtrlTrue share the control flag and controlFalseTimer),
 * switch the body between kinematic and dynamic, knock it back, pull it to a point, or end the run
 * by death or victory. SwitchUpgradeBasic sets base stats first, then applies a support card and
 * rogue power-ups. Card IDs instantiate weapon prefabs, and several of them become extra gates in
 * Damageable. Input is handled only while both control and timeScale1 are true, but ground
 * detection, the grace timer and the vertical animator float keep updating during a suspension.
 * Jump velocities are captured once at init, so SnowGo and SetJumpData can later be undone by
 * RejumpVelocity.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerControl : Unit
{
    /// <summary>
    /// Abysm sends jot, kak, pol and avd into the pull path whatever the abysm type, and card 61
    /// passes whether the character is jln.
    /// </summary>
    private enum CharName
    {
        jot,
        kak,
        pol,
        avd,
        dio,
        tan,
        jln,
        jos,
        gac,
        grn
    }
    /// <summary>
    /// PlayerAnimDamage maps damage to PlayDamage and damage1 to SetTriggerDamage1; none plays
    /// nothing.
    /// </summary>
    public enum AnimDmg
    {
        damage,
        none,
        damage1
    }
    /// <summary>
    /// PlayerGetDamageCtrlFalse turns normal into a 0.3 s input suspension and light into 0.01 s.
    /// </summary>
    public enum PlayerGetDamageCtrlFalseDur
    {
        normal,
        light
    }

    [Header("PlayerControl")]
    [SerializeField] CharName charName;
    [SerializeField] AudioClip[] audioVictory;// 胜利
    [SerializeField] AudioClip[] audioVictoryPerfect;// 完美胜利
    [SerializeField] AudioClip[] audioDeath;// 死
    [SerializeField] AudioClip[] audioDamage;// 受伤
    [SerializeField] AudioClip[] audioDamageL;// 重伤
    [SerializeField] protected AudioClip[] audioAttack;// 普通攻击
    [SerializeField] protected AudioClip[] audioMoveAttack;// 移动攻击
    [SerializeField] protected AudioClip[] audioJumpAttack;// 跳跃中攻击
    [SerializeField] protected AudioClip[] audioJumpJump;// 空中跳跃
    [SerializeField] protected AudioClip[] audioSpell;// 技能
    [SerializeField] protected AudioClip[] audioSpellAir;// 空中技能

    [Header("Move")]
    [SerializeField] Transform[] groundCheck;
    /// <summary>
    /// Set by MoveAnim; Attack checks it to choose MoveAttack over the standing attack.
    /// </summary>
    protected bool moving;// in move animation
    /// <summary>
    /// Recomputed on each controlled frame. Under SnowGo it carries over between frames as an
    /// accumulated speed.
    /// </summary>
    protected float vx;// velocity x
    #region Jump
    protected bool grounded;// 是否在地面
    /// <summary>
    /// The previous frame's grounded value, used to fire landing effects once, on the frame the
    /// player touches down.
    /// </summary>
    bool preGrounded;
    #endregion

    [Header("Attack")]
    public PlayerStand playerStand;
    /// <summary>
    /// When true, HorizontalMovement returns early on the arrow that points away from the current
    /// facing. vx then keeps the previous frame's value and the move animation is not updated.
    /// </summary>
    protected bool lockTurn;// false未锁定 true要锁定
    protected InputManager inputManager;
    protected Rigidbody2D body2D;
    protected Animator uiFlag;

    // device
    protected GameObject weaponGO;// 武器GO
    protected LightningBolt weaponLightningBolt;// LightningBolt
    protected Bedlam bedlam;// Bedlam
    protected SpinnersSnareEX spinnersSnareEX;// SpinnersSnareEX
    protected SpinnersSnare spinnersSnare;// SpinnersSnare
    protected JotaroSpt jotaroSpt;// JotaroSpt
    protected AvdolSpt avdolSpt;// AvdolSpt
    /// <summary>
    /// Static event raised with the remaining cooldown percentage after each CooldownReduction.
    /// </summary>
    public static Action<int> onCooldownChange;
    /// <summary>
    /// Cleared by CtrlFalse; CtrlTrue sets it again only while charState is instinct.
    /// </summary>
    bool control = true;// 挂起期间为false
    /// <summary>
    /// Set through TimeScale1; Update skips all input handling while it is false.
    /// </summary>
    bool timeScale1 = true;// 时停为false
    /// <summary>
    /// Loop condition of PullIE; cleared when the target is reached.
    /// </summary>
    bool pulling;// pull
    /// <summary>
    /// Percentage starting at 100. Each application of rogue power-up 8 adds 10 and hands the new
    /// total to SetDurationAmp.
    /// </summary>
    int durationAmp = 100;// 持续时间增幅 %
    /// <summary>
    /// Percentage starting at 100 that only goes down. Level 2 of power-up 5 subtracts 16, leaving
    /// 84.
    /// </summary>
    int cooldownReduction = 100;// 冷却缩减 %
    /// <summary>
    /// Cleared for the length of an air spell and read by other code through Catchable.
    /// </summary>
    bool catchable = true;// 能不能被抓取
    bool beKnockbackPlayerLeft;// 玩家从那儿弹开 true left
    /// <summary>
    /// A 0.5-unit upward nudge applied before knockback velocities.
    /// </summary>
    Vector2 beKnockbackOffset = new Vector2(0, 0.5f);
    /// <summary>
    /// Holds the pending timed return to Dynamic, so a newer timed RigidbodyKinematic call can
    /// cancel the older restore.
    /// </summary>
    Coroutine RigidbodyDynamicCoroutine;

    // Spell
    protected PlayerMP playerMP;
    /// <summary>
    /// Set by SwitchUpgradeBasic and reduced by rogue power-up 7.
    /// </summary>
    protected int upgradeSpellCost;

    #region Passive
    /// <summary>
    /// When enabled, Damageable compares passiveEvasion against Random.value as a dodge
    /// probability; level 2 of power-up 3 adds 0.16.
    /// </summary>
    protected bool evasionEnable;
    protected float passiveEvasion;

    /// <summary>
    /// Each *Enable flag is set by the matching risk card. Damageable calls the component only when
    /// its flag is set, so the component field can stay null otherwise.
    /// </summary>
    bool flameGuardEnable;
    FlameGuard flameGuard;
    bool plungingInsideEnable;
    PlungingInside plungingInside;
    bool runawayEnable;
    Runaway runaway;
    protected bool hermitPurpleEnable;
    protected HermitPurple hermitPurple;
    #endregion

    /// <summary>
    /// Scratch result of the gate chain in Damageable.
    /// </summary>
    bool _damageable;
    #region _damageable
    /// <summary>
    /// Raised as the last step of Death.
    /// </summary>
    public static Action onPlayerDeath;
    #endregion

    /// <summary>
    /// Current attack value. GetRiskCard passes it to weapon Init at the moment a card is applied.
    /// </summary>
    float upgradeAtk;
    // SetAtk
    public static Action<float> onAtkChange;

    /// <summary>
    /// A single 0.33 s wait object, reused for every attack lockout.
    /// </summary>
    private readonly WaitForSeconds attackWFS = new WaitForSeconds(0.33f);
    /// <summary>
    /// True while the shared attack and air-jump lockout is running.
    /// </summary>
    bool _attackCD = false;// false可以攻击 true暂停攻击

    [SerializeField] AudioClip victoryBgm;
    [SerializeField] AudioClip loseBgm;

    #region Jump
    /// <summary>
    /// 跳跃的话就执行 body2D.velocity = new Vector2(body2D.velocity.x, jumpVelocity)
    /// </summary>
    [SerializeField] protected float jumpVelocity;// 就是跳跃的GetKeyDown的时候输入给body2D的velocity y, 并不是指向单位的表示跳跃高度的量
    [SerializeField] protected float airJumpVelocity;// 空中跳
    /// <summary>
    /// Landing resets curAirJumpTime to this value, giving one air jump per airborne phase.
    /// </summary>
    readonly int airJumpTimes = 1;// 空中跳次数
    protected int curAirJumpTime;// 当前剩余空中跳
    /// <summary>
    /// Starts each frame from the body's current y velocity and is changed only by jump, release
    /// and fall-clamp rules.
    /// </summary>
    protected float vy;// 正坐标是跳跃，负坐标是落
    /// <summary>
    /// Read from the FreeJump option. When on, releasing A cuts upward speed for variable-height
    /// jumps.
    /// </summary>
    protected bool freeJump;
    /// <summary>
    /// 临时跳跃状态, 满足跳跃条件后会刷新, 允许玩家在平台边缘起跳, 声明物理跳跃状态 首先在地面上, 起跳滑半秒
    /// </summary>
    protected float graceTimer;
    /// <summary>
    /// Grace window: a jump pressed within 0.1 s of walking off a ledge still counts as a ground
    /// jump.
    /// </summary>
    readonly float graceJumpTime = 0.1f;
    protected bool lockJump;// true 锁定跳跃
    /// <summary>
    /// Captured once in SetInitJumpData. RejumpVelocity restores jumpVelocity and airJumpVelocity
    /// from this pair.
    /// </summary>
    float initJumpVelocity;// 锁定角色state职能跳跃的video时由于跳跃状态可以切换，需要获得一个固定跳跃的参数作为恢复值 player
    float initAirJumpVelocity;// 锁定角色state职能跳跃的video时由于跳跃状态可以切换，需要获得一个固定跳跃的参数作为恢复值 player
    #endregion

    // Snow Go
    bool snowGoBuff;// snowGo
    /// <summary>
    /// SnowGo speeds are all positive, so the character keeps moving right: left brakes toward 4,
    /// right accelerates toward 12, and no arrow snaps to 8.
    /// </summary>
    readonly float snowGoMinSpeed = 4f;// snowGo最小速度
    readonly float snowGoMaxSpeed = 12f;// snowGo最大速度
    readonly float snowGoNormalSpeed = 8f;// snowGo正常速度
    /// <summary>
    /// Update dereferences inputManager, body2D and (through the hooks) playerMP, so these must be
    /// assigned before the first Update runs.
    /// </summary>
    protected override void InitComponent()
    {
        inputManager = GameObject.Find("Control").GetComponent<InputManager>();
        body2D = GetComponent<Rigidbody2D>();

        PlayerMpGetComponent();

        // Only a stored value of exactly 1 enables free jump; any other value disables it.
        freeJump = OptionsSL.GetOptions("FreeJump") == 1 ? true : false;
        // The prefab's jump is what RejumpVelocity restores until a character's Upgrade sets its own.
        SetInitJumpData(jumpVelocity, airJumpVelocity);
        SetHpSlider(Singleton<SliderPlayer>.Instance.GetHpSlider());// hp槽
        uiFlag = Singleton<SliderPlayer>.Instance.GetFlag();// 等待ui生成完毕
    }
    /// <summary>
    /// Ground and Grace run before the input block, so this frame's jump check sees this frame's
    /// ground state.
    /// </summary>
    public override void Update()
    {
        base.Update();

        Ground();
        Grace();
        if (control && timeScale1)
        {
            // This branch never reads B or C, so no attack or skill can start while SnowGo is
            // active.
            if (snowGoBuff)
            {
                SnowGoHorizontalMovement();
                VerticalMovement();

                // Writing velocity every frame replaces any horizontal speed the physics engine
                // produced; only y carries over, through vy.
                body2D.velocity = new Vector2(vx, vy);
            }
            else
            {
                HorizontalMovement();
                VerticalMovement();

                #region B
                if (inputManager.BButton == InputManager.ButtonStates.ButtonDown)
                {
                    BButtonDown();
                }
                if (inputManager.BButton == InputManager.ButtonStates.ButtonUp)
                {
                    BButtonUp();
                }
                #endregion
                #region C
                if (inputManager.CButton == InputManager.ButtonStates.ButtonDown)
                {
                    CButtonDown();
                }
                #endregion

                body2D.velocity = new Vector2(vx, vy);
            }
        }

        // Runs even while suspended, so the animator follows knockback arcs and falls.
        SetFloatVertical(body2D.velocity.y);
    }
    /// <summary>
    /// 射线地面检测射线太短检测不到贴墙检测
    /// </summary>
    private void Ground()
    {
        // Two linecasts run from the body to the two check points against the Platforms layer
        // mask, built as a bit from the layer index. A hit on either counts as grounded, which
        // covers standing on a ledge edge.
        grounded = Physics2D.Linecast(transform.position, groundCheck[0].position, 1 << LayerMask.NameToLayer("Platforms")) ||
        Physics2D.Linecast(transform.position, groundCheck[1].position, 1 << LayerMask.NameToLayer("Platforms"));
        SetBoolGrounded(grounded);

        // Rising edge only: air jumps are refilled, and the landing effect and sound play once per
        // landing, not on every grounded frame.
        if (grounded && !preGrounded)
        {
            curAirJumpTime = airJumpTimes;
            Singleton<CommonEffectGunner>.Instance.Ground(transform.position);
            PersistentSingleton<SoundManager>.Instance.PlaySeGround(transform.position);
        }

        preGrounded = grounded;
    }
    /// <summary>
    /// 土狼脚
    /// </summary>
    private void Grace()
    {
        // The timer is held at 0.1 while grounded and counts down after leaving the ground. For
        // example, 0.04 s after walking off a ledge it reads 0.06, which is still above 0, so A
        // gives a ground jump.
        if (grounded)
        {
            graceTimer = graceJumpTime;
        }
        else
        {
            graceTimer -= Time.deltaTime;
        }
    }
    /// <summary>
    /// moveSpeed度速 moving是否移动 
    /// </summary>
    protected virtual void HorizontalMovement()
    {
        // Left is tested first, so holding both arrows moves left.
        if (inputManager.ArrowLeft == InputManager.ButtonStates.ButtonPressed)
        {
            if (lockTurn && isFacingRight)
            {
                return;
            }
            MoveAnim(1);
            vx = moveSpeed * -1f;
        }
        else if (inputManager.ArrowRight == InputManager.ButtonStates.ButtonPressed)
        {
            if (lockTurn && !isFacingRight)
            {
                return;
            }

            MoveAnim(2);
            vx = moveSpeed * 1f;
        }
        else
        {
            vx = 0f;
            MoveAnim(0);
        }
    }
    protected const int idle = 0, left = 1, right = 2;// MoveAnim's values
    /// <summary>
    /// 1 faces left and 2 faces right through SetFacingRight; 0 only stops the move animation and
    /// keeps the facing.
    /// </summary>
    protected virtual void MoveAnim(int i)
    {
        switch (i)
        {
            case 0:
                moving = false;
                SetFloatMove(0f);// 动态表现
                break;
            case 1:
                moving = true;
                SetFloatMove(1f);
                SetFacingRight(false);
                break;
            case 2:
                moving = true;
                SetFloatMove(1f);
                SetFacingRight(true);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 跳跃 这是一个坐标量有向量
    /// </summary>
    protected virtual void VerticalMovement()
    {
        // Starting from the physics velocity lets gravity build up across frames; vy is
        // overwritten only on jump events and the clamp.
        vy = body2D.velocity.y;
        if (!lockJump)
        {
            if (inputManager.AButton == InputManager.ButtonStates.ButtonDown)
            {
                if (grounded || graceTimer > 0.0f)
                {
                    Singleton<CommonEffectGunner>.Instance.Jump(transform.position);

                    // Spending the grace window makes a second press before it would expire an air
                    // jump, not another ground jump.
                    graceTimer = -1f;// 以防跳过地面
                    transform.position = new Vector2(transform.position.x, transform.position.y + 0.2f); // 油脂升挨地的问题 还有一种可能是跳跃后物理引擎漏洞加速度加大了
                    vy = jumpVelocity;
                }
                else if (curAirJumpTime > 0)
                {
                    // Refused presses do not use up an air jump, because JumpJump decrements the
                    // counter only after passing its own lockout check.
                    JumpJump();
                }
            }
            else if (inputManager.AButton == InputManager.ButtonStates.ButtonUp)
            {
                // This early return also skips the fall clamp below for this frame.
                if (!freeJump)
                {
                    return;
                }

                // Release cuts upward speed by band. For example, releasing at vy 14 leaves 3, at
                // 20 leaves 5 and at 4 leaves 0, while a falling vy is left unchanged.
                if (vy > 16.7f)
                {
                    vy = 5f;
                }
                else if (vy > 12.6f)
                {
                    vy = 3f;
                }
                else if (vy > 6.3f)
                {
                    vy = 1f;
                }
                else if (vy > 0.0f)
                {
                    vy = 0f;
                }
            }
        }

        // Caps the fall speed at 20 units per second.
        if (vy < -20f)
        {
            vy = -20f;
        }
    }
    /// <summary>
    /// Jumper
    /// </summary>
    /// <param name="y"></param>
    public void Jumper(float y)
    {
        // VerticalMovement reads the body velocity at the start of each frame, so the y set here
        // survives into the next velocity write.
        if (CurrentHP <= 0)
            return;
        body2D.velocity = new Vector2(body2D.velocity.x, y);
    }
    /// <summary>
    /// 单位朝向
    /// </summary>
    /// <param name="b"></param>
    public void SetFacingRight(bool b)
    {
        if (b)
        {
            // A 180° yaw mirrors the object together with its child transforms; isFacingRight is
            // kept in step for direction-dependent code.
            transform.rotation = Quaternion.Euler(Vector3.zero);
            isFacingRight = true;
        }
        else
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
            isFacingRight = false;
        }
    }
    /// <summary>
    /// 跳跳
    /// </summary>
    protected virtual void JumpJump()
    {
        // Uses the same 0.33 s lockout as attacks, so an air jump right after an attack is
        // refused, and a successful one starts the lockout.
        if (AttackCD())// AttackCD
        {
            return;
        }

        if (audioJumpJump.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioJumpJump[UnityEngine.Random.Range(0, audioJumpJump.Length)]);
        }

        SetTriggerJumpJump();
        vy = airJumpVelocity;// 空中跳跃高度 y增加, 这是高度是相对平常跳跃高度的, 将y重新执行为空中跳跃高度, 使得空中跳跃和平常跳跃高度不一致
        curAirJumpTime--;
        if (playerStand != null)
            playerStand.SetTriggerJumpJump(isFacingRight);
    }
    #region B
    /// <summary>
    /// 开始攻击
    /// </summary>
    private void BButtonDown()
    {
        // Chooses the ground or air attack from the grounded state computed earlier in the same
        // frame.
        if (grounded)// 地面攻击
        {
            Attack();
        }
        else// 空中攻击
        {
            JumpAttack();
        }
    }
    /// <summary>
    /// 普通攻击
    /// </summary>
    protected virtual void Attack()
    {
        // Passing AttackCD starts the lockout. MoveAttack is reached only through this check, so
        // it does no check of its own.
        if (AttackCD())// AttackCD
        {
            return;
        }

        // A move attack plays only sound and the stand's trigger; this character's animator gets
        // no attack trigger.
        if (moving)
        {
            MoveAttack();
            return;
        }

        SetTriggerAttack();
        if (audioAttack.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioAttack[UnityEngine.Random.Range(0, audioAttack.Length)]);
        }

        if (playerStand != null)
            playerStand.SetTriggerAttack(isFacingRight);
    }
    /// <summary>
    /// 移动攻击
    /// </summary>
    protected virtual void MoveAttack()
    {
        // Each audio list is optional; an empty array plays nothing, and otherwise one clip is
        // picked at random.
        if (audioMoveAttack.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioMoveAttack[UnityEngine.Random.Range(0, audioMoveAttack.Length)]);
        }

        if (playerStand != null)
            playerStand.SetTriggerMoveAttack(isFacingRight);
    }
    /// <summary>
    /// 跳跃攻击
    /// </summary>
    protected virtual void JumpAttack()
    {
        if (AttackCD())// AttackCD
        {
            return;
        }

        SetTriggerJumpAttack();
        if (audioJumpAttack.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioJumpAttack[UnityEngine.Random.Range(0, audioJumpAttack.Length)]);
        }

        if (playerStand != null)
            playerStand.SetTriggerJumpAttack(isFacingRight);
    }
    /// <summary>
    /// 结束攻击
    /// </summary>
    protected virtual void BButtonUp()
    {
    }
    #endregion
    #region Card
    /// <summary>
    /// 设置基础升级属性
    /// </summary>
    /// <param name="_maxHp"></param>
    /// <param name="_reMp"></param>
    /// <param name="_upgradeSpellCost"></param>
    public void SwitchUpgradeBasic(float _maxHp, int _reMp, int _upgradeSpellCost)
    {
        // Base values are set before the support card and power-ups, because the power-ups add to
        // them. For example, attack is set to 10 and then raised by SetAtkPlus. Max HP is rounded,
        // so 120.6 becomes 121.
        MaximumHP = Mathf.RoundToInt(_maxHp);
        // MP maximum is fixed at 100, whatever the arguments.
        playerMP.SetMaxMpMaxOnly(100);
        playerMP.SetMpRegenPlus(_reMp);
        upgradeSpellCost = _upgradeSpellCost;
        SetAtk(10);
        SetMoveSpeed(8);

        // 支援索求获得的
        int supportID = TempData.GetSupportUpgrade(TempData.GetCharacterID());
        // A support ID of 0 means no support card.
        if (supportID != 0)
        {
            GetRiskCard(supportID);
        }

        // 轮回技无限加特技卡片
        if (PersistentSingleton<ReadAllText>.Instance.AllStageInfo().stageInfos[TempData.GetStageID()].RoguePowerUps)
        {
            // Applies power-ups 0 to upgradeNum - 1 in order; each one scales by its own stored
            // level.
            for (int i = 0; i < PersistentSingleton<ReadAllText>.Instance.AllRogueUpgrade().upgradeNum; i++)
            {
                RoguePowerUps(i);
            }
        }
    }
    /// <summary>
    /// 风险等级提升
    /// </summary>
    public void RiskLevelUp()
    {
        // Each risk level adds 5 max HP and 1 attack.
        SetMaxHpPlus(5);
        SetAtkPlus(1);
    }
    /// <summary>
    /// 轮回技属性
    /// </summary>
    /// <param name="id"></param>
    public void RoguePowerUps(int id)
    {
        // IDs outside 0 to 8 do nothing. Most cases scale with the stored level, so a level of 0
        // adds nothing.
        switch (id)
        {
            case 0:// 哪怕只是细微的不协调也会让你警报大作
                // 15 max HP per level.
                SetMaxHpPlus(TempData.GetRogueUpgradeLv(id) * 15);
                break;
            case 1:// 追赶忘却没有用！抓住现在的全力！哇啊啊啊啊啊啊！
                playerMP.SetMpRegenPlus(TempData.GetRogueUpgradeLv(id));
                break;
            case 2:// 就是被时间漩涡甩到了这种地方吗~
                SetAtkPlus(TempData.GetRogueUpgradeLv(id));
                break;
            case 3:// 欺诈师
                evasionEnable = true;
                // Adds 0.08 dodge chance per level to any chance already present.
                passiveEvasion += TempData.GetRogueUpgradeLv(id) * 0.08f;
                break;
            case 4:// 嗯嗯，工厂建厂的时候砸到魔种里面了呢
                // Fills MP only at exactly level 1.
                if (TempData.GetRogueUpgradeLv(id) == 1)
                {
                    playerMP.SetCurMpMax();
                }
                break;
            case 5:// 你的猫要被活体解剖了
                // 8 percentage points of cooldown per level.
                CooldownReduction(TempData.GetRogueUpgradeLv(id) * 8);
                break;
            case 6:// 爽快啊，冒险这回事，就是要这么爽快才好啊！
                SetMoveSpeedPlus(TempData.GetRogueUpgradeLv(id));
                break;
            case 7:// 我喝下去了
                // For example, a cost of 50 at level 2 loses round(50 × 2 × 0.08) = 8, leaving 42.
                upgradeSpellCost -= Mathf.RoundToInt(upgradeSpellCost * TempData.GetRogueUpgradeLv(id) * 0.08f);
                break;
            case 8:// 你就射吧！本将军已经挂机了哇哈哈哈！
                // Adds a flat 10 percent whatever the level.
                DurationAmp(10);
                break;
        }
    }
    /// <summary>
    /// 获得风险卡效果
    /// </summary>
    /// <param name="id"></param>
    public void GetRiskCard(int id)
    {
        // Each known ID loads a prefab from Resources under Weapons; unknown IDs are ignored.
        // weaponGO keeps only the most recently created object, while typed fields keep the
        // components that later code needs.
        switch (id)
        {
            case 31:// 旧资本主义K对抗者赛车
                weaponGO = Instantiate(Resources.Load<GameObject>("Weapons/Mines"));
                weaponGO.transform.SetParent(transform);
                weaponGO.transform.localPosition = Vector2.zero;
                weaponGO.GetComponent<Mines>().Init(upgradeAtk);
                break;

            case 38:
                weaponGO = Instantiate(Resources.Load<GameObject>("Weapons/AvdolSpt"));
                weaponGO.transform.SetParent(transform);
                weaponGO.transform.localPosition = Vector2.zero;
                avdolSpt = weaponGO.GetComponent<AvdolSpt>();
                break;
            case 40:
                weaponGO = Instantiate(Resources.Load<GameObject>("Weapons/FlameGuard"));
                weaponGO.transform.SetParent(transform);
                weaponGO.transform.localPosition = Vector2.zero;
                flameGuard = weaponGO.GetComponent<FlameGuard>();
                flameGuard.Init();
                flameGuardEnable = true;
                break;
            case 42:
                // Bedlam is not parented to the player; it gets the player's transform through
                // Init.
                weaponGO = Instantiate(Resources.Load<GameObject>("Weapons/Bedlam"));
                bedlam = weaponGO.GetComponent<Bedlam>();
                bedlam.Init(upgradeAtk, transform);
                break;
            case 47:
                // The two SpinnersSnare variants are left unparented at their prefab position.
                weaponGO = Instantiate(Resources.Load<GameObject>("Weapons/SpinnersSnareEX"));
                spinnersSnareEX = weaponGO.GetComponent<SpinnersSnareEX>();
                spinnersSnareEX.Init(upgradeAtk);
                break;
            case 49:// 旅人的终结
                weaponGO = Instantiate(Resources.Load<GameObject>("Weapons/SpinnersSnare"));
                spinnersSnare = weaponGO.GetComponent<SpinnersSnare>();
                spinnersSnare.Init(upgradeAtk);
                break;
            case 52:
                weaponGO = Instantiate(Resources.Load<GameObject>("Weapons/Runaway"));
                weaponGO.transform.SetParent(transform);
                weaponGO.transform.localPosition = Vector2.zero;
                runaway = weaponGO.GetComponent<Runaway>();
                runawayEnable = true;
                break;
            case 59:// 13day man O' war
                weaponGO = Instantiate(Resources.Load<GameObject>("Weapons/Death13"));
                weaponGO.transform.SetParent(transform);
                weaponGO.transform.localPosition = Vector2.zero;
                weaponGO.GetComponent<WeaponDeath13>().Init(upgradeAtk);
                break;
            case 60:// 调戏=闪电链
                weaponGO = Instantiate(Resources.Load<GameObject>("Weapons/LightningBolt"));
                weaponGO.transform.SetParent(transform);
                weaponGO.transform.localPosition = Vector2.zero;
                weaponLightningBolt = weaponGO.GetComponent<LightningBolt>();
                weaponLightningBolt.Init(upgradeAtk);
                break;
            case 62:
                weaponGO = Instantiate(Resources.Load<GameObject>("Weapons/JotaroSpt"));
                weaponGO.transform.SetParent(transform);
                weaponGO.transform.localPosition = Vector2.zero;
                jotaroSpt = weaponGO.GetComponent<JotaroSpt>();
                jotaroSpt.Init(upgradeAtk);
                break;
            case 63:
                weaponGO = Instantiate(Resources.Load<GameObject>("Weapons/HermitPurple"));
                weaponGO.transform.SetParent(transform);
                weaponGO.transform.localPosition = Vector2.zero;
                hermitPurple = weaponGO.GetComponent<HermitPurple>();
                hermitPurple.Init(this);
                // Once this flag is set, HermitPurple becomes one of the gates in Damageable.
                hermitPurpleEnable = true;
                break;
            case 64:
                weaponGO = Instantiate(Resources.Load<GameObject>("Weapons/NaturesAttendants"));
                weaponGO.transform.SetParent(transform);
                weaponGO.transform.localPosition = Vector2.zero;
                weaponGO.GetComponent<NaturesAttendants>().Init(this);
                break;
            case 65:
                weaponGO = Instantiate(Resources.Load<GameObject>("Weapons/Shockwave"));
                weaponGO.transform.SetParent(transform);
                weaponGO.transform.localPosition = Vector2.zero;
                weaponGO.GetComponent<Shockwave>().Init(this, upgradeAtk);
                break;
            case 66:
                weaponGO = Instantiate(Resources.Load<GameObject>("Weapons/SplinterBlast"));
                weaponGO.transform.SetParent(transform);
                weaponGO.transform.localPosition = Vector2.zero;
                weaponGO.GetComponent<SplinterBlast>().Init(upgradeAtk);
                break;
            case 61://  Plunging Inside
                weaponGO = Instantiate(Resources.Load<GameObject>("Weapons/PlungingInside"));
                weaponGO.transform.SetParent(transform);
                weaponGO.transform.localPosition = Vector2.zero;
                plungingInside = weaponGO.GetComponent<PlungingInside>();
                // The boolean tells the component whether the character is jln.
                plungingInside.Init(charName == CharName.jln);
                plungingInsideEnable = true;
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 持续时间增幅
    /// </summary>
    /// <param name="cd"></param>
    private void DurationAmp(int cd)
    {
        // Accumulates the percentage and passes the running total, not the increment, to the
        // override hook.
        durationAmp += cd;
        SetDurationAmp(durationAmp);
    }
    protected virtual void SetDurationAmp(int cd)
    {

    }
    /// <summary>
    /// 冷却缩减
    /// </summary>
    /// <param name="cd"></param>
    private void CooldownReduction(int cd)
    {
        // Subtracts points from the running percentage, then gives the new total to both the
        // override hook and the static event.
        cooldownReduction -= cd;
        SetCooldownReduction(cooldownReduction);
        onCooldownChange?.Invoke(cooldownReduction);
    }
    protected virtual void SetCooldownReduction(int cd)
    {

    }
    #endregion
    #region C
    private void CButtonDown()
    {
        CharSkill();
    }
    /// <summary>
    /// Empty by default; characters that have a C-button skill override it.
    /// </summary>
    protected virtual void CharSkill()
    {

    }
    #endregion
    #region Spell
    /// <summary>
    /// 固有技开始结束与shopAttack感知
    /// </summary>
    /// <param name="enter"></param>
    public void PlayerSpell(bool enter)
    {
        // Enter suspends input with no time limit (-1), so only the matching exit call's CtrlTrue
        // gives control back. Enter and exit pass the same argument 1 to the invulnerability pair.
        if (enter)
        {
            InvulnerableOn(1);// 无敌
            PlayerCtrlFalse(-1f);// 挂起
        }
        else
        {
            InvulnerableOff(1);
            CtrlTrue();// 恢复挂起
        }
    }
    /// <summary>
    /// 空中固有技
    /// </summary>
    /// <param name="enter"></param>
    public void PlayerSpellAir(bool enter)
    {
        // Like PlayerSpell, but the body also stays kinematic with no timed restore until exit
        // makes it dynamic again, and the player cannot be caught meanwhile.
        if (enter)
        {
            InvulnerableOn(1);// 无敌
            PlayerCtrlFalse(-1f);// 挂起
            RigidbodyKinematic(-1f);
            catchable = false;
        }
        else
        {
            InvulnerableOff(1);
            CtrlTrue();// 恢复挂起
            RigidbodyDynamic();
            catchable = true;
        }
    }
    /// <summary>
    /// 抓取
    /// </summary>
    /// <returns></returns>
    public bool Catchable()
    {
        return catchable;
    }
    #endregion
    #region public
    #region Ctrl
    /// <summary>
    /// 输入管理器继续
    /// </summary>
    public override void CtrlTrue()
    {
        // Once Death or OnVictory sets the gameover state, control is never restored here.
        if (charState == CharState.instinct)
        {
            // die的时候不刷新idle状态， 并且也不再恢复输入
            if (CurrentHP > 0)
            {
                SetTriggerIdle();
            }

            control = true;
        }
    }
    /// <summary>
    /// 输入管理器暂停
    /// </summary>
    /// <param name="dur">=-1无限长或者有持续时间选择更强的覆盖</param>
    public override void CtrlFalse(float dur)
    {
        // -1 means indefinite. A finite duration only replaces the timer when it is longer than
        // the current one and no indefinite suspension holds, so the stronger suspension wins.
        if (dur == -1f)
        {
            // An indefinite request always overwrites the timer.
            controlFalseTimer = dur;
        }
        else if (dur > controlFalseTimer && (control || controlFalseTimer != -1f))
        {
            // For example, with 0.5 left, a 0.3 request is ignored and a 1.0 request replaces it.
            // While control is false under a -1 timer, finite requests cannot shorten the
            // indefinite hold.
            controlFalseTimer = dur;
        }

        // Every suspension, even a 0.01 s light hit, zeroes the velocity. Callers that want a
        // knockback must set velocity after this call.
        RigidbodyVelocity0();

        control = false;
    }
    #endregion
    #region 未分类
    /// <summary>
    /// 绝不就是红硼尔的时间静止
    /// </summary>
    /// <param name="dur"></param>
    public void BeTheWorld(float dur)
    {
        // Freezes input, physics, animation and MP regeneration for the same duration; the body
        // and animator each restore on their own timers.
        PlayerCtrlFalse(dur);
        RigidbodyKinematic(dur);
        RigidbodyVelocity0();
        AnimatorSpeed0(dur);
        StartCoroutine(playerMP.MpSetRegeningT(dur));// mp回复暂停
    }
    /// <summary>
    /// 玩家输入管理器暂停
    /// </summary>
    /// <param name="dur"></param>
    protected void PlayerCtrlFalse(float dur)
    {
        CtrlFalse(dur);
    }
    /// <summary>
    /// 受击的时候输入管理器暂停
    /// </summary>
    /// <param name="dur"></param>
    public void PlayerGetDamageCtrlFalse(PlayerGetDamageCtrlFalseDur dur)
    {
        // Any other enum value falls back to the normal 0.3 s.
        if (dur == PlayerGetDamageCtrlFalseDur.normal)
        {
            PlayerCtrlFalse(0.3f);
        }
        else if (dur == PlayerGetDamageCtrlFalseDur.light)
        {
            PlayerCtrlFalse(0.01f);
        }
        else
        {
            PlayerCtrlFalse(0.3f);
        }
    }
    /// <summary>
    /// 引力拉动 type 0 土狼永久的 type 1 督战队吸住的
    /// </summary>
    /// <param name="type"></param>
    public void Pull(int type, Vector2 v2, float ms)
    {
        // Only type 1 is blocked by invulnerability. Type 0, used by Abysm, runs even though Abysm
        // turns invulnerability on right after this call.
        if (type == 1 && ReturnInvulnerable())
        {
            return;
        }

        pulling = true;
        PlayerCtrlFalse(-1f);
        RigidbodyKinematic(-1f);
        RigidbodyVelocity0();
        PlayDamage();
        // Input and physics stay suspended indefinitely here; PullIE restores both when the target
        // is reached.
        StartCoroutine(PullIE(type, v2, ms));
    }
    /// <summary>
    /// 引力拉动
    /// </summary>
    /// <param name="targetV2"></param>
    /// <param name="ms"></param>
    /// <returns></returns>
    IEnumerator PullIE(int type, Vector2 targetV2, float ms)
    {
        // Moves the transform directly at ms units per second. For example, with ms 5 and 2 units
        // to go, arrival takes about 0.4 s. MoveTowards lands exactly on the target, so the
        // distance test reaches zero.
        while (pulling)
        {
            if (Vector2.Distance(transform.position, targetV2) > Mathf.Epsilon)// 除以0
            {
                transform.position = Vector2.MoveTowards(transform.position, targetV2, ms * Time.deltaTime);
            }
            else
            {
                CtrlTrue();
                RigidbodyDynamic();
                pulling = false;// 停止协程loop
                if (type == 0)// type 0 土狼永久的
                {
                    // Ends the invulnerability key 2 that Abysm turned on, then notifies the abysm
                    // manager.
                    InvulnerableOff(2);
                    Singleton<AbysmManager>.Instance.IggyEnd();
                }
                else if (type == 1)// type 1 督战队吸住的
                {
                    CameraShake(0.2f, 0.05f);
                }
            }
            yield return null;//跳出while循环,进入下一帧继续下一次循环
        }
    }
    /// <summary>
    /// 玩家受到伤害播放动画且输出挂起
    /// </summary>
    public override void BeDamage()
    {
        // Standard hit: damage animation plus a 0.3 s input suspension.
        PlayerAnimDamage(AnimDmg.damage);
        PlayerGetDamageCtrlFalse(PlayerGetDamageCtrlFalseDur.normal);
    }
    /// <summary>
    /// 击退
    /// </summary>
    /// <param name="attackerPositionX"> 攻击方距离较近的时候可能会出现无法判定影响击退方向的情况</param>
    /// <param name="type"> 0爆炸击退</param>
    public override void BeKnockback(float attackerPositionX, int type)
    {
        // The player is pushed away from the attacker's x: standing left of the attacker gives a
        // negative x velocity. Type 0 launches at 20,20 with 2 s of suspension, type 6 at 10,10
        // with 1 s, and other types do nothing. Velocity is set after PlayerCtrlFalse because that
        // call zeroes it.
        if (type == 0)
        {
            PlayerAnimDamage(AnimDmg.damage1);
            Offset(beKnockbackOffset);
            PlayerCtrlFalse(2f);
            beKnockbackPlayerLeft = transform.position.x < attackerPositionX;

            RigidbodyVelocityV2(new Vector2(beKnockbackPlayerLeft ? -20 : 20, 20));
        }
        else if (type == 6)
        {
            PlayerAnimDamage(AnimDmg.damage1);
            Offset(beKnockbackOffset);
            PlayerCtrlFalse(1f);
            beKnockbackPlayerLeft = transform.position.x < attackerPositionX;

            RigidbodyVelocityV2(new Vector2(beKnockbackPlayerLeft ? -10 : 10, 10));
        }
    }
    /// <summary>
    /// 击退
    /// </summary>
    /// <param name="attackerIsFacingRight"> true攻击只朝向右边的</param>
    /// <param name="type"> 1电击击退 2风击击退 3明日叶的击退 4米海召唤鸟击退 5p1的h冲击击退</param>
    public override void BeKnockback(bool attackerIsFacingRight, int type)
    {
        // Direction comes from the attacker's facing, not its position. Type 3 launches straight
        // up, type 4 is a light 2-unit shove with normal hit suspension and no lift, and type 5
        // pushes against the attacker's facing. Types other than 1 to 5 do nothing.
        if (type == 1)
        {
            PlayerAnimDamage(AnimDmg.damage1);
            Offset(beKnockbackOffset);
            PlayerCtrlFalse(1f);

            RigidbodyVelocityV2(new Vector2(attackerIsFacingRight ? 10 : -10, 10));
        }
        else if (type == 2)
        {
            PlayerAnimDamage(AnimDmg.damage1);
            Offset(beKnockbackOffset);
            PlayerCtrlFalse(1.5f);

            RigidbodyVelocityV2(new Vector2(attackerIsFacingRight ? 5 : -5, 25));
        }
        else if (type == 3)
        {
            PlayerAnimDamage(AnimDmg.damage1);
            Offset(beKnockbackOffset);
            PlayerCtrlFalse(1f);

            RigidbodyVelocityV2(new Vector2(0, 20));
        }
        else if (type == 4)
        {
            PlayerAnimDamage(AnimDmg.damage);
            PlayerGetDamageCtrlFalse(PlayerGetDamageCtrlFalseDur.normal);

            RigidbodyVelocityV2(new Vector2(attackerIsFacingRight ? 2f : -2f, 0f));
        }
        else if (type == 5)
        {
            PlayerAnimDamage(AnimDmg.damage1);
            Offset(beKnockbackOffset);
            PlayerCtrlFalse(1.5f);

            // Here the sign is reversed compared with types 1 and 2.
            RigidbodyVelocityV2(new Vector2(attackerIsFacingRight ? -10 : 10, 20));
        }
    }
    /// <summary>
    /// 抓取
    /// </summary>
    /// <param name="dur"></param>
    public override void BeCatch(float dur)
    {
        // Body, velocity and input are all held for the same duration; the kinematic state ends
        // through the timed coroutine.
        PlayerAnimDamage(AnimDmg.damage);
        RigidbodyKinematic(dur);
        RigidbodyVelocity0();
        PlayerCtrlFalse(dur);
    }
    /// <summary>
    /// 眩晕
    /// </summary>
    /// <param name="dur"></param>
    public override void BeStun(float dur)
    {
        PlayerAnimDamage(AnimDmg.damage);
        PlayerCtrlFalse(dur);
    }
    /// <summary>
    /// 虚空坠落
    /// </summary>
    /// <param name="v2"></param>
    public void Abysm(Vector2 v2)
    {
        // With no abysm tries left, UpdataHPdeath runs. Otherwise the listed characters, or any
        // character when the abysm type is 1, are pulled toward v2 at 5 units per second.
        if (CurrentHP <= 0)
            return;

        if (Singleton<AbysmManager>.Instance.GetAbysmTimes() == 0)
        {
            // 复位
            UpdataHPdeath();
        }
        else
        {
            if (charName == CharName.jot || charName == CharName.kak || charName == CharName.pol ||
                charName == CharName.avd || Singleton<AbysmManager>.Instance.GetAbysmType() == 1)
            {
                // 吸入
                Pull(0, v2, 5f);// 会触发Pulling
                // Turned on after Pull starts; PullIE turns it off on arrival for type 0.
                InvulnerableOn(2);// 吸入状态
                Singleton<AbysmManager>.Instance.IggyStart(this);
            }
            else
            {
                // 复位
                UpdataHPdeath();
            }
        }
    }
    #endregion
    #region Rigidbody
    public void RigidbodyKinematic(float dur)
    {
        // With -1 the body stays kinematic until RigidbodyDynamic() is called directly. A finite
        // duration stops the earlier pending restore, so the latest timed call decides when
        // Dynamic returns.
        body2D.bodyType = RigidbodyType2D.Kinematic;
        if (dur != -1f)// 等于-1 无限长
        {
            if (RigidbodyDynamicCoroutine != null)
            {
                StopCoroutine(RigidbodyDynamicCoroutine);
            }

            RigidbodyDynamicCoroutine = StartCoroutine(RigidbodyDynamic(dur));
        }
    }
    /// <summary>
    /// Coroutine overload, told apart from the plain method by its float parameter.
    /// </summary>
    IEnumerator RigidbodyDynamic(float dur)
    {
        yield return new WaitForSeconds(dur);
        RigidbodyDynamic();
    }
    private void RigidbodyDynamic()
    {
        body2D.bodyType = RigidbodyType2D.Dynamic;
    }
    /// <summary>
    /// 刚体速度0
    /// </summary>
    public void RigidbodyVelocity0()
    {
        body2D.velocity = new Vector2(0, 0);
    }
    #endregion
    #region Animator
    /// <summary>
    /// animator播放速度等于0
    /// </summary>
    /// <param name="dur"></param>
    public void AnimatorSpeed0(float dur)
    {
        // Each call starts its own restore coroutine; these coroutines are not tracked.
        animator.speed = 0f;
        StartCoroutine(AnimatorSpeed1(dur));
    }
    IEnumerator AnimatorSpeed1(float dur)
    {
        yield return new WaitForSeconds(dur);
        animator.speed = 1f;
    }
    #endregion
    public void Offset(Vector2 v2)
    {
        // Moves the transform directly without going through physics; knockbacks use it to lift
        // the body before launching it.
        transform.position = new Vector2(transform.position.x + v2.x, transform.position.y + v2.y);
    }
    public void RigidbodyVelocityV2(Vector2 v2)
    {
        body2D.velocity = v2;
    }
    /// <summary>
    /// AnimDmg.none falls through to the default case and plays no animation.
    /// </summary>
    public void PlayerAnimDamage(AnimDmg animDmg)
    {
        switch (animDmg)
        {
            case AnimDmg.damage:
                PlayDamage();
                break;
            case AnimDmg.damage1:
                SetTriggerDamage1();
                break;
            default:
                break;
        }
    }
    #endregion
    /// <summary>
    /// cutscene手动调用
    /// </summary>
    public void Cutscene()
    {
        // A fixed 3 s suspension, and the move animation is stopped so the character does not keep
        // running in place.
        PlayerCtrlFalse(3f);
        SetFloatMove(0f);
    }
    #region zawarudo
    /// <summary>
    /// 时停用
    /// </summary>
    /// <param name="time1"></param>
    public void TimeScale1(bool time1)
    {
        timeScale1 = time1;
    }
    #endregion
    #region playerMP
    private void PlayerMpGetComponent()
    {
        playerMP = GetComponent<PlayerMP>();
    }
    /// <summary>
    /// 天国的门先行者
    /// </summary>
    public void ManaRestored(int mp)
    {
        playerMP.UpdataMP(mp);
    }
    #endregion
    #region PassiveEvasion
    /// <summary>
    /// Returns false at once when HP is 0 or below. Otherwise gates run in this order: evasion
    /// roll, FlameGuard, HermitPurple, PlungingInside, Runaway. The first gate that refuses stops
    /// the chain, so later passives are not consulted. With passiveEvasion 0.16, about one hit in
    /// six is dodged.
    /// </summary>
    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        if (CurrentHP <= 0)
            return false;

        _damageable = true;

        #region PassiveEvasion
        #region Risk
        if (evasionEnable)
        {
            if (UnityEngine.Random.value < passiveEvasion)// 玩家有passiveEvasion的概率passiveEvasion
            {
                Singleton<FloatImg>.Instance.FloatNumber(transform.position, -1, 0);
                _damageable = false;
            }
            else
            {
                _damageable = true;
            }
        }
        #endregion
        if (!_damageable)
            return false;
        #endregion
        #region Extra
        if (flameGuardEnable)
        {
            _damageable = flameGuard.Damageable();
        }
        if (!_damageable)
            return false;

        if (hermitPurpleEnable)
        {
            _damageable = hermitPurple.Damageable();
        }
        if (!_damageable)
            return false;

        if (plungingInsideEnable)
        {
            // The Summon call itself is the gate: its return value decides whether damage goes
            // through.
            _damageable = plungingInside.Summon(this);
        }
        if (!_damageable)
            return false;

        if (runawayEnable)
        {
            _damageable = runaway.Damageable(this);
        }
        if (!_damageable)
            return false;
        #endregion

        return true;
    }
    public override void GetDamagePlayer(int dmg)
    {
        #region Sound
        // Only damage above 15 counts as heavy, so exactly 15 plays the normal list. If the heavy
        // list is empty, the normal list is used.
        if (dmg > 15 && audioDamageL.Length != 0)// heavy damage
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioDamageL[UnityEngine.Random.Range(0, audioDamageL.Length)]);
        }
        else
        {
            if (audioDamage.Length != 0)
            {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioDamage[UnityEngine.Random.Range(0, audioDamage.Length)]);
            }
        }
        #endregion
    }
    /// <summary>
    /// Setting gameover stops CtrlTrue from ever giving control back.
    /// </summary>
    public override void Death()
    {
        base.Death();
        charState = CharState.gameover;

        #region sound da do
        if (audioDeath.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioDeath[UnityEngine.Random.Range(0, audioDeath.Length)]);
        }
        #endregion

        // Lifts the body 0.2 units before the launch.
        transform.position = new Vector2(transform.position.x, transform.position.y + 0.2f);
        SetTriggerDamage1();
        PlayerCtrlFalse(-1f);
        // Launches backward relative to facing: facing right gives -5.
        float xx = isFacingRight ? -5f : 5f;
        // Made dynamic so the launch works even if the body was kinematic from a catch or pull.
        RigidbodyDynamic();
        RigidbodyVelocityV2(new Vector2(xx, 15f));
        InvulnerableOn(-1);

        // ui
        SetHpRegen(0);
        playerMP.SetMpRegen(0);

        PersistentSingleton<SoundManager>.Instance.PlayGameOverBgm(loseBgm);
        LevelManager.onLose?.Invoke();
        onPlayerDeath?.Invoke();
    }
    #endregion
    #region SetAtkRelational
    /// <summary>
    /// Empty hook that lets a character recompute attack-derived values whenever upgradeAtk
    /// changes.
    /// </summary>
    protected virtual void SetAtkRelational(float _atk)
    {

    }
    /// <summary>
    /// Both setters update the field first, then the hook, then the static event, so listeners see
    /// the new value.
    /// </summary>
    protected void SetAtk(int atk)
    {
        upgradeAtk = atk;

        SetAtkRelational(upgradeAtk);
        onAtkChange?.Invoke(upgradeAtk);
    }
    protected void SetAtkPlus(int atk)
    {
        upgradeAtk += atk;

        SetAtkRelational(upgradeAtk);
        onAtkChange?.Invoke(upgradeAtk);
    }
    #endregion
    #region AttackCD
    /// <summary>
    /// Checking also consumes: a free check starts the 0.33 s lockout and returns false. For
    /// example, an attack at 0 s allows nothing until about 0.33 s.
    /// </summary>
    protected bool AttackCD()
    {
        if (_attackCD)
        {
            return true;
        }

        StartCoroutine(BossPlayerAudioTrue());
        return false;
    }
    IEnumerator BossPlayerAudioTrue()
    {
        _attackCD = true;
        yield return attackWFS;
        _attackCD = false;
    }
    #endregion
    #region OnVictory
    /// <summary>
    /// Counts as perfect only when current HP equals max HP; otherwise it falls back to the
    /// ordinary victory clips. The gameover state keeps CtrlTrue from giving control back.
    /// </summary>
    public void OnVictory()
    {
        PersistentSingleton<SoundManager>.Instance.PlayGameOverBgm(victoryBgm);
        charState = CharState.gameover;
        SetFloatMove(0f);
        PlayVictory();
        if (CurrentHP == MaximumHP && audioVictoryPerfect.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioVictoryPerfect[UnityEngine.Random.Range(0, audioVictoryPerfect.Length)]);
        }
        else if (audioVictory.Length != 0)
        {
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioVictory[UnityEngine.Random.Range(0, audioVictory.Length)]);
        }
        PlayerCtrlFalse(-1f);
        InvulnerableOn(-1);
    }
    #endregion
    #region Jump
    /// <summary>
    /// Stores the restore values and applies them at once, so later RejumpVelocity calls undo
    /// SetJumpData and SnowGo changes.
    /// </summary>
    protected void SetInitJumpData(float _initJumpVelocity,float _initAirJumpVelocity)
    {
        initJumpVelocity = _initJumpVelocity;
        initAirJumpVelocity = _initAirJumpVelocity;

        RejumpVelocity();
    }
    public void SetJumpData(float _jumpVelocity, float _airJumpVelocity)
    {
        jumpVelocity = _jumpVelocity;
        // 只有明日叶需要改变air跳这个参数， 如果此参数大于-1：
        if (_airJumpVelocity != -1f)
        {
            // Passing -1 leaves the air jump unchanged.
            airJumpVelocity = _airJumpVelocity;
        }
    }
    public void RejumpVelocity()
    {
        jumpVelocity = initJumpVelocity;
        airJumpVelocity = initAirJumpVelocity;
    }
    #endregion
    #region Animation Funciton
    /// <summary>
    /// animation event
    /// </summary>
    public virtual void StateIdle()
    {

    }
    /// <summary>
    /// Animation event that keeps the sign of a strong horizontal knockback but resets its size to
    /// 8, with 8 upward. A velocity of 20 becomes (8, 8), and a velocity between -1 and 1 becomes
    /// straight up.
    /// </summary>
    public void AnimDamage1_v22()
    {
        float i;
        if (body2D.velocity.x > 1f)
        {
            i = 8f;
        }
        else if (body2D.velocity.x < -1f)
        {
            i = -8f;
        }
        else
        {
            i = 0f;
        }
        RigidbodyVelocityV2(new Vector2(i, 8f));
    }
    /// <summary>
    /// Animation event that stops the body in place.
    /// </summary>
    public void AnimDamage1_v0()
    {
        RigidbodyVelocity0();
    }
    #endregion
    #region Snow Go
    /// <summary>
    /// Snow Go
    /// </summary>
    public void SwitchSnowGo()
    {
        // Turning it on raises the ground jump to 25 and leaves the air jump alone. Turning it off
        // restores both jump values from init and resets the animator speed that SnowGo movement
        // changed.
        snowGoBuff = !snowGoBuff;
        if (snowGoBuff)
        {
            SetJumpData(25f, -1f);
            SetFloatMove(1f);
        }
        else
        {
            RejumpVelocity();
            SetFloatMove(0f);
            animator.speed = 1f;
        }
    }
    /// <summary>
    /// buff用
    /// </summary>
    private void SnowGoHorizontalMovement()
    {
        // Changes are per frame, not per second. Holding right from 8 gives 9, 10, 11, 12 and then
        // stays at 12. Holding left from 4.5 gives 3.5 and then 4 on the next frame. A negative vx
        // carried in from normal movement snaps to 4 when left is held.
        if (inputManager.ArrowLeft == InputManager.ButtonStates.ButtonPressed)
        {
            animator.speed = 0.4f;
            if (vx<= snowGoMinSpeed)
            {
                vx = snowGoMinSpeed;
            }
            else
            {
                vx -= 1f;
            }
        }
        else if (inputManager.ArrowRight == InputManager.ButtonStates.ButtonPressed)
        {
            animator.speed = 1f;
            if (vx >= snowGoMaxSpeed)
            {
                vx = snowGoMaxSpeed;
            }
            else
            {
                vx += 1f;
            }
        }
        else
        {
            animator.speed = 0.7f;
            vx = snowGoNormalSpeed;
        }
    }
    #endregion
}
