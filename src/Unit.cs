/*
 * Base for every fighter: it owns HP, damage handling, invulnerability, tinting, move speed, spell
 * cooldowns, buffs and thin wrappers over the Animator. Awake wires components and lets subclasses
 * adjust stats before HP is filled, and Update then ticks HP regen and the control-lock timer each
 * frame. GetDamage is the central path: it picks a blocked, shielded or full hit, applies the HP
 * change through UpdataHP, then calls the virtual hooks or Death. Subclasses fill in the empty
 * virtual reactions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Unit : MonoBehaviour
{
    /// <summary>
    /// normal and instinct share the value 0, so they compare equal and either name matches the
    /// other.
    /// </summary>
    protected enum CharState
    {
        normal = 0,
        instinct = 0,
        gameover = 1,
        oraora = 2
    }

    protected Animator animator;

    protected BoxCollider2D boxCollider2D;

    protected SpriteRenderer spriteRenderer;

    private Material whiteMaterial;

    private Material defaultMaterial;

    /// <summary>
    /// One shared wait is reused by every flicker, so no flicker allocates a new one.
    /// </summary>
    private readonly WaitForSeconds wfsMaterial = new WaitForSeconds(0.05f);

    private Color defaultColor = Color.white;

    /// <summary>
    /// Kept so that a new timed tint can stop the pending revert of the previous one.
    /// </summary>
    private Coroutine spriteColorCoroutine;

    private readonly Color32 color32ice = new Color32(160, byte.MaxValue, 240, byte.MaxValue);

    private readonly Color32 color32fire = new Color32(byte.MaxValue, 160, 0, byte.MaxValue);

    private readonly Color32 color32haze = new Color32(160, 112, byte.MaxValue, byte.MaxValue);

    private readonly Color32 color32a0 = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);

    /// <summary>
    /// Set in the inspector or by subclasses before InitHP copies it into CurrentHP.
    /// </summary>
    public int MaximumHP;

    public int CurrentHP;

    private int hpRegen;

    /// <summary>
    /// Seconds left until the next HP regen tick.
    /// </summary>
    private float timer;

    /// <summary>
    /// Optional; every HP change checks it for null before updating it.
    /// </summary>
    private UISlider hpSlider;

    public bool hideFloatImg;

    /// <summary>
    /// Aggregate flag read by ReturnInvulnerable; the invu fields below record which source set it.
    /// </summary>
    private bool Invulnerable;

    private bool invuGameOver;

    private bool invuDmg;

    private bool invuSpell;

    private bool invuIggy;

    private bool invuSpt;

    private bool invuBuff;

    protected bool getDamageTrigger;

    protected bool Bulwark;

    protected bool DamageBlock;

    /// <summary>
    /// Chance per hit (0.25, one in four) that DamageBlock reduces the hit.
    /// </summary>
    protected float DamageBlockProcChance = 0.25f;

    /// <summary>
    /// Last reduced damage amount, kept between the HP change and the number popup.
    /// </summary>
    protected int drDmg;

    private AudioClip damageSfx;

    [SerializeField]
    protected CharState charState;

    [SerializeField]
    protected float controlFalseTimer = -1f;

    protected WaitForSeconds wfsSpellCD;

    protected Coroutine spellCoroutine;

    protected bool spellEnable = true;

    protected WaitForSeconds wfsSpell1CD;

    protected Coroutine spell1Coroutine;

    protected bool spell1Enable = true;

    protected WaitForSeconds wfsSpell2CD;

    protected Coroutine spell2Coroutine;

    protected bool spell2Enable = true;

    /// <summary>
    /// Static broadcast raised with true when time stops and with false when it resumes;
    /// subscribers hear it from any unit.
    /// </summary>
    public static Action<bool> unitTheWorld;

    [SerializeField]
    protected float moveSpeed = 10f;

    /// <summary>
    /// Base speed that timed and multiplied changes scale from and revert to.
    /// </summary>
    protected float initMoveSpeed;

    private Coroutine moveSpeedCoroutine;

    public List<Buff> buffs;

    public bool isFacingRight = true;

    private KillRewards killRewards;

    /// <summary>
    /// The order matters. Materials load first, then InitComponent and Upgrade let subclasses set
    /// components and stats. InitHP then fills HP up to a MaximumHP that already includes upgrades,
    /// and initMoveSpeed is captured after Upgrade so it holds the upgraded speed.
    /// </summary>
    public virtual void Awake()
    {
        SetSpriteRenderer(GetComponent<SpriteRenderer>());
        animator = GetComponent<Animator>();
        boxCollider2D = GetComponent<BoxCollider2D>();
        InitMaterial();
        InitComponent();
        Upgrade();
        InitHP();
        initMoveSpeed = moveSpeed;
    }

    protected virtual void InitComponent()
    {
    }

    protected virtual void Upgrade()
    {
    }

    public virtual void Update()
    {
        HpRegenUpdate();
        ControlTimer();
    }

    private void SetSpriteRenderer(SpriteRenderer _spriteRenderer)
    {
        spriteRenderer = _spriteRenderer;
    }

    public SpriteRenderer GetSpriteRenderer()
    {
        return spriteRenderer;
    }

    private void InitMaterial()
    {
        whiteMaterial = Resources.Load<Material>("Material/White");
        defaultMaterial = Resources.Load<Material>("Material/Default");
    }

    /// <summary>
    /// Swaps to the white material for 0.05 s, then back to the default; with no renderer it does
    /// nothing.
    /// </summary>
    protected IEnumerator FlickerOneTime()
    {
        if (spriteRenderer != null)
        {
            spriteRenderer.material = whiteMaterial;
            yield return wfsMaterial;
            ReMaterial();
        }
    }

    private void ReMaterial()
    {
        spriteRenderer.material = defaultMaterial;
    }

    /// <summary>
    /// Selectors 1 to 5 pick a tint; any other value keeps the current color. A dur of -1 leaves
    /// the tint in place until ReColor. Otherwise the previous revert is stopped and a new one
    /// restores defaultColor after dur seconds, so the latest call sets the end time.
    /// </summary>
    public void SetSpriteColorDur(int i, float dur)
    {
        switch (i)
        {
        case 1:
            spriteRenderer.color = color32ice;
            break;
        case 2:
            spriteRenderer.color = color32fire;
            break;
        case 3:
            spriteRenderer.color = color32haze;
            break;
        case 4:
            spriteRenderer.color = color32a0;
            break;
        case 5:
            spriteRenderer.color = Color.white;
            break;
        }
        if (dur != -1f)
        {
            if (spriteColorCoroutine != null)
            {
                StopCoroutine(spriteColorCoroutine);
            }
            spriteColorCoroutine = StartCoroutine(ReColorDur(dur));
        }
    }

    private IEnumerator ReColorDur(float dur)
    {
        yield return new WaitForSeconds(dur);
        ReColor();
    }

    /// <summary>
    /// Restores defaultColor, which SetDefaultColor can make transparent (4) or white (5).
    /// </summary>
    public void ReColor()
    {
        spriteRenderer.color = defaultColor;
    }

    public void SetDefaultColor(int i)
    {
        switch (i)
        {
        case 4:
            defaultColor = color32a0;
            break;
        case 5:
            defaultColor = Color.white;
            break;
        }
    }

    /// <summary>
    /// Fills HP to the maximum and refreshes the slider when one is bound.
    /// </summary>
    protected void InitHP()
    {
        CurrentHP = MaximumHP;
        HpSliderUpdateValue();
    }

    public void UpdataHP(int amount)
    {
        CurrentHP += amount;
        // Clamping keeps HP within 0..MaximumHP, so overheal and overkill are cut off.
        CurrentHP = Mathf.Clamp(CurrentHP, 0, MaximumHP);
        HpSliderUpdateValue();
    }

    public void SetMaxHpPlus(int hp)
    {
        MaximumHP += hp;
        // Raises the maximum and the current HP by the same amount, but never lets current HP go
        // below 1. With max 100, current 40 and hp -50, the result is max 50 and current
        // clamp(-10,1,50) = 1, so this call cannot kill.
        CurrentHP = Mathf.Clamp(CurrentHP + hp, 1, MaximumHP);
        HpSliderUpdateValue();
    }

    public void Heal(int num, bool floatNumber)
    {
        UpdataHP(num);
        if (floatNumber)
        {
            FloatNumber(2, num);
        }
    }

    public void HealMax()
    {
        // Adding MaximumHP always reaches the cap after clamping; the popup shows MaximumHP, not
        // the HP actually gained.
        UpdataHP(MaximumHP);
        FloatNumber(2, MaximumHP);
    }

    public void HealPart(float f)
    {
        // Truncates the result: max 130 with f 0.25 gives 32.5, which is healed as 32.
        Heal((int)(MaximumHP * f), floatNumber: true);
    }

    public void UpdataHPdeath()
    {
        // -10000 is clamped to 0, then Death runs regardless of the earlier state.
        UpdataHP(-10000);
        Death();
    }

    public bool HpLessThan(float f)
    {
        // For example, 30 HP of 100 with f 0.5 gives 30 < 50, which is true.
        return CurrentHP < MaximumHP * f;
    }

    public bool HpMoreThan(float f)
    {
        return CurrentHP > MaximumHP * f;
    }

    private void HpRegenUpdate()
    {
        // Zero regen skips the timer entirely. Otherwise HP changes by hpRegen once per second,
        // starting on the first frame because timer begins at 0.
        if (hpRegen != 0)
        {
            if (timer > 0f)
            {
                timer -= Time.deltaTime;
                return;
            }
            timer = 1f;
            UpdataHP(hpRegen);
        }
    }

    public void SetHpRegen(int i)
    {
        hpRegen = i;
        HpSliderSetHpNum1();
    }

    public void SetHpRegenPlus(int i)
    {
        hpRegen += i;
        HpSliderSetHpNum1();
    }

    protected void SetHpSlider(UISlider slider)
    {
        hpSlider = slider;
    }

    /// <summary>
    /// Binds the slider and hands the renderer back to the caller.
    /// </summary>
    public SpriteRenderer SetHpSliderBody(UISlider slider)
    {
        hpSlider = slider;
        return GetSpriteRenderer();
    }

    private void HpSliderUpdateValue()
    {
        if (hpSlider != null)
        {
            hpSlider.UpdateValue(CurrentHP, MaximumHP);
        }
    }

    private void HpSliderSetHpNum1()
    {
        if (hpSlider != null)
        {
            hpSlider.SetHpNum1(hpRegen);
        }
    }

    /// <summary>
    /// hideFloatImg suppresses every popup. Types 2 to 5 are passed straight through. Any other
    /// type falls back to the layer: layer 9 shows style 1, layer 10 shows style 0, and other
    /// layers show nothing.
    /// </summary>
    protected void FloatNumber(int type, int num)
    {
        if (hideFloatImg)
        {
            return;
        }
        if (type == 2)
        {
            Singleton<FloatImg>.Instance.FloatNumber(base.transform.position, 2, num);
        }
        else if (type == 3)
        {
            Singleton<FloatImg>.Instance.FloatNumber(base.transform.position, 3, num);
        }
        else if (type == 4)
        {
            Singleton<FloatImg>.Instance.FloatNumber(base.transform.position, 4, num);
        }
        else if (type == 5)
        {
            Singleton<FloatImg>.Instance.FloatNumber(base.transform.position, 5, num);
        }
        else if (base.gameObject.layer == 9)
        {
            Singleton<FloatImg>.Instance.FloatNumber(base.transform.position, 1, num);
        }
        else if (base.gameObject.layer == 10)
        {
            Singleton<FloatImg>.Instance.FloatNumber(base.transform.position, 0, num);
        }
    }

    /// <summary>
    /// Each type sets its own source flag plus the aggregate; type -1 marks the game-over lock.
    /// </summary>
    protected void InvulnerableOn(int type)
    {
        switch (type)
        {
        case -1:
            invuGameOver = true;
            break;
        case 0:
            invuDmg = true;
            break;
        case 1:
            invuSpell = true;
            break;
        case 2:
            invuIggy = true;
            break;
        case 3:
            invuSpt = true;
            break;
        case 4:
            invuBuff = true;
            break;
        }
        Invulnerable = true;
    }

    protected void InvulnerableOff(int type)
    {
        // Once the game-over flag is set, no Off call clears anything, so invulnerability stays
        // on.
        if (!invuGameOver)
        {
            switch (type)
            {
            case 0:
                invuDmg = false;
                break;
            case 1:
                invuSpell = false;
                break;
            case 2:
                invuIggy = false;
                break;
            case 3:
                invuSpt = false;
                break;
            case 4:
                invuBuff = false;
                break;
            }
            // Recomputed from the remaining sources, so overlapping sources keep the unit
            // invulnerable until the last one is cleared.
            Invulnerable = invuDmg || invuSpell || invuIggy || invuSpt || invuBuff;
        }
    }

    public void InvulnerableOn3()
    {
        InvulnerableOn(3);
    }

    public void InvulnerableOff3()
    {
        InvulnerableOff(3);
    }

    public bool ReturnInvulnerable()
    {
        return Invulnerable;
    }

    /// <summary>
    /// Sets the aggregate directly without a source flag, so a later InvulnerableOff recomputes
    /// from the flags and can override it.
    /// </summary>
    protected void AIInvulnerableTrue()
    {
        Invulnerable = true;
    }

    protected void AIInvulnerableFalse()
    {
        Invulnerable = false;
    }

    /// <summary>
    /// Base rule: only a unit with HP above zero can be damaged.
    /// </summary>
    public virtual bool Damageable(Vector2 attackerV2, int damage)
    {
        if (CurrentHP <= 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns one fifth of the hit, at least 1: 50 becomes 10, and 3 becomes 1 because 0.6 is
    /// raised to 1.
    /// </summary>
    protected int DamageReduction(int dmg)
    {
        return (int)Mathf.Max(1f, dmg * 0.2f);
    }

    /// <summary>
    /// There are three outcomes: a DamageBlock proc, a Bulwark hit from the front, or a full hit.
    /// Only the full hit plays the damage sound, hurt animation, flicker, dash and knockback hooks;
    /// the reduced branches play the shield sound instead.
    /// </summary>
    public virtual void GetDamage(Vector2 attackerV2, int dmg, int floatNumberType, int getDamageSE, bool flicker)
    {
        // Random.value lies in 0..1, so this procs on about 25 percent of hits while DamageBlock
        // is on, and it is checked before Bulwark.
        if (DamageBlock && UnityEngine.Random.value < DamageBlockProcChance)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySeShield(base.transform.position);
            drDmg = DamageReduction(dmg);
            UpdataHP(drDmg * -1);
            FloatNumber(floatNumberType, drDmg);
            if (CurrentHP <= 0)
            {
                Death();
            }
            else
            {
                // Receives the unreduced dmg even though HP dropped only by drDmg.
                GetDamagePlayer(dmg);
            }
        }
        else if (Bulwark && IsFacingV2(attackerV2))
        {
            // Bulwark reduces only hits whose source IsFacingV2 reports as in front; unlike the
            // block branch, it calls no player hook.
            PersistentSingleton<SoundManager>.Instance.PlaySeShield(base.transform.position);
            drDmg = DamageReduction(dmg);
            UpdataHP(drDmg * -1);
            FloatNumber(floatNumberType, drDmg);
            if (CurrentHP <= 0)
            {
                Death();
            }
        }
        else
        {
            GetDamageSE(getDamageSE);
            UpdataHP(dmg * -1);
            FloatNumber(floatNumberType, dmg);
            GetDamageAnim();
            if (CurrentHP <= 0)
            {
                Death();
            }
            else
            {
                // Reactions run only for a unit that survives; a lethal hit goes straight to
                // Death.
                StartCoroutine(FlickerOneTime());
                GetDamageDash();
                GetDamageThenV2(attackerV2, dmg);
                GetDamagePlayer(dmg);
            }
        }
    }

    /// <summary>
    /// -1 means silent. The clip is chosen by the Player tag on first use and then cached, so a
    /// later tag change does not swap it.
    /// </summary>
    protected void GetDamageSE(int type)
    {
        if (type == -1)
        {
            return;
        }
        if (damageSfx == null)
        {
            if (base.gameObject.CompareTag("Player"))
            {
                damageSfx = Resources.Load<AudioClip>("Audio/damagePlayer");
            }
            else
            {
                damageSfx = Resources.Load<AudioClip>("Audio/damageEnemy");
            }
        }
        PersistentSingleton<SoundManager>.Instance.PlaySE(damageSfx, base.transform.position);
    }

    protected virtual void GetDamageAnim()
    {
    }

    public virtual void GetDamageDash()
    {
    }

    public virtual void GetDamageThenV2(Vector2 attackerV2, int dmg)
    {
    }

    public virtual void GetDamagePlayer(int dmg)
    {
    }

    /// <summary>
    /// Forces HP to 0, clears the flicker material and the tint, removes buffs, and runs the
    /// Deathrattle hook. It then drops rewards, but only if HaveKillRewards supplied them.
    /// </summary>
    public virtual void Death()
    {
        CurrentHP = 0;
        ReMaterial();
        ReColor();
        RemoveAllBuffs();
        Deathrattle();
        killRewards?.Drop(isFacingRight);
    }

    public void HaveKillRewards(KillRewards _killRewards)
    {
        killRewards = _killRewards;
    }

    public virtual void Deathrattle()
    {
    }

    private void ControlTimer()
    {
        // Counts the lock down each frame; on reaching zero it resets to the -1 sentinel and calls
        // CtrlTrue once.
        if (!(controlFalseTimer == -1f))
        {
            if (controlFalseTimer > 0f)
            {
                controlFalseTimer -= Time.deltaTime;
                return;
            }
            controlFalseTimer = -1f;
            CtrlTrue();
        }
    }

    public virtual void CtrlTrue()
    {
    }

    public virtual void CtrlFalse(float dur)
    {
    }

    public void AIStateOraOra()
    {
        charState = CharState.oraora;
    }

    public void AIStateNormal()
    {
        charState = CharState.normal;
    }

    public virtual void BeDamage()
    {
    }

    public virtual void BeKnockback(float attackerPositionX, int type)
    {
    }

    public virtual void BeKnockback(bool isFacingRight, int type)
    {
    }

    public virtual void BeCatch(float dur)
    {
    }

    public virtual void BeStun(float dur)
    {
    }

    /// <summary>
    /// Disables the spell for the length of wfsSpellCD, which a subclass assigns; if it is
    /// unassigned, yielding null waits a single frame.
    /// </summary>
    protected IEnumerator SpellCD()
    {
        spellEnable = false;
        yield return wfsSpellCD;
        spellEnable = true;
    }

    /// <summary>
    /// Restarts the cooldown. Any running cooldown is stopped first, so its later re-enable cannot
    /// cut the new one short.
    /// </summary>
    protected void SpellCDStop()
    {
        if (spellCoroutine != null)
        {
            StopCoroutine(spellCoroutine);
        }
        spellCoroutine = StartCoroutine(SpellCD());
    }

    protected IEnumerator Spell1CD()
    {
        spell1Enable = false;
        yield return wfsSpell1CD;
        spell1Enable = true;
    }

    protected void Spell1CDStop()
    {
        if (spell1Coroutine != null)
        {
            StopCoroutine(spell1Coroutine);
        }
        spell1Coroutine = StartCoroutine(Spell1CD());
    }

    protected IEnumerator Spell2CD()
    {
        spell2Enable = false;
        yield return wfsSpell2CD;
        spell2Enable = true;
    }

    /// <summary>
    /// Facing right, a source at or to the right of this unit counts as in front. Facing left, only
    /// a source strictly to the left does. Equal x therefore counts as in front only when facing
    /// right.
    /// </summary>
    protected bool IsFacingV2(Vector2 v2)
    {
        if (isFacingRight)
        {
            if (base.transform.position.x > v2.x)
            {
                return false;
            }
            return true;
        }
        if (base.transform.position.x > v2.x)
        {
            return true;
        }
        return false;
    }

    protected float DistanceXY(Vector2 vector2)
    {
        // Full 2D distance; the transform's z is dropped by the Vector2 conversion.
        return Vector2.Distance(vector2, base.transform.position);
    }

    protected float DistanceAbsX(Vector2 vector2)
    {
        return Mathf.Abs(vector2.x - base.transform.position.x);
    }

    protected float DistanceAbsY(Vector2 vector2)
    {
        return Mathf.Abs(vector2.y - base.transform.position.y);
    }

    /// <summary>
    /// Freezes the scene by tag. Animators on Doodads and TheWorldAnim stop, platforms halt, every
    /// AI loses control, bullets are told to stop, and then subscribers get true. Doodads,
    /// TheWorldAnim, MovingPlatform and AI objects must carry the matching component; tagged
    /// bullets without one are skipped.
    /// </summary>
    protected void TheWorld()
    {
        GameObject[] array = GameObject.FindGameObjectsWithTag("Doodads");
        foreach (GameObject doodad in array)
        {
            doodad.GetComponent<Animator>().speed = 0f;
        }
        array = GameObject.FindGameObjectsWithTag("TheWorldAnim");
        foreach (GameObject animated in array)
        {
            animated.GetComponent<Animator>().speed = 0f;
        }
        array = GameObject.FindGameObjectsWithTag("MovingPlatform");
        foreach (GameObject platform in array)
        {
            platform.GetComponent<MovingPlatform>().SetSpeedTo0();
        }
        array = GameObject.FindGameObjectsWithTag("AI");
        foreach (GameObject ai in array)
        {
            ai.GetComponent<AI>().CtrlFalse(-1f);
        }
        array = GameObject.FindGameObjectsWithTag("Bullet");
        for (int i = 0; i < array.Length; i++)
        {
            if (array[i].GetComponent<Bullet>() != null)
            {
                array[i].GetComponent<Bullet>().TheWorld();
            }
        }
        unitTheWorld?.Invoke(true);
    }

    /// <summary>
    /// Undoes TheWorld in the same order: animators go back to speed 1, platforms to their initial
    /// speed, AI control returns, bullets resume, and then subscribers get false.
    /// </summary>
    protected void TheWorldExit()
    {
        GameObject[] array = GameObject.FindGameObjectsWithTag("Doodads");
        foreach (GameObject doodad in array)
        {
            doodad.GetComponent<Animator>().speed = 1f;
        }
        array = GameObject.FindGameObjectsWithTag("TheWorldAnim");
        foreach (GameObject animated in array)
        {
            animated.GetComponent<Animator>().speed = 1f;
        }
        array = GameObject.FindGameObjectsWithTag("MovingPlatform");
        foreach (GameObject platform in array)
        {
            platform.GetComponent<MovingPlatform>().SetSpeedToInit();
        }
        array = GameObject.FindGameObjectsWithTag("AI");
        foreach (GameObject ai in array)
        {
            ai.GetComponent<AI>().CtrlTrue();
        }
        array = GameObject.FindGameObjectsWithTag("Bullet");
        foreach (GameObject bullet in array)
        {
            if (bullet.GetComponent<Bullet>() != null)
            {
                bullet.GetComponent<Bullet>().TheWorldExit();
            }
        }
        unitTheWorld?.Invoke(false);
    }

    protected void CameraShake(float duration, float strength = 0.2f)
    {
        Singleton<CameraController>.Instance.CameraShake(duration, strength);
    }

    /// <summary>
    /// Scales from the base speed rather than the current one, so effects do not stack. Base 10
    /// with mult 0.5 gives 5 for dur seconds, and a new call replaces the pending revert.
    /// </summary>
    public void SetMoveSpeedDur(float mult, float dur)
    {
        moveSpeed = initMoveSpeed * mult;
        if (moveSpeedCoroutine != null)
        {
            StopCoroutine(moveSpeedCoroutine);
        }
        moveSpeedCoroutine = StartCoroutine(ReMoveSpeedDur(dur));
    }

    private IEnumerator ReMoveSpeedDur(float dur)
    {
        yield return new WaitForSeconds(dur);
        ReMoveSpeedMult();
    }

    public void SetMoveSpeedMult(float mult)
    {
        moveSpeed = initMoveSpeed * mult;
    }

    public void ReMoveSpeedMult()
    {
        moveSpeed = initMoveSpeed;
    }

    /// <summary>
    /// Shifts base and current speed together: base 10 slowed to 5, plus 2, gives base 12 and
    /// current 7 until the next revert to 12.
    /// </summary>
    public void SetMoveSpeedPlus(int ms)
    {
        initMoveSpeed += ms;
        moveSpeed += ms;
    }

    protected void SetMoveSpeed(int i)
    {
        initMoveSpeed = i;
        moveSpeed = i;
    }

    public void AddBuff(Buff buff)
    {
        buffs.Add(buff);
    }

    public void RemoveBuff(Buff buff)
    {
        buffs.Remove(buff);
    }

    /// <summary>
    /// Lets each buff undo itself before the list is emptied.
    /// </summary>
    private void RemoveAllBuffs()
    {
        for (int i = 0; i < buffs.Count; i++)
        {
            buffs[i].RemoveBuff();
        }
        buffs.Clear();
    }

    /// <summary>
    /// The parameter and state names below must match the Animator controller exactly, including
    /// case.
    /// </summary>
    protected void SetBoolGrounded(bool b)
    {
        animator.SetBool("Grounded", b);
    }

    protected void SetIntegerCombo(int i)
    {
        animator.SetInteger("Combo", i);
    }

    protected void SetFloatMove(float f)
    {
        animator.SetFloat("Move", f);
    }

    protected void SetFloatVertical(float f)
    {
        animator.SetFloat("Vertical", f);
    }

    protected void SetFloatSkin(float f)
    {
        animator.SetFloat("Skin", f);
    }

    /// <summary>
    /// The Play wrappers jump straight to a named state, while the SetTrigger wrappers set a
    /// trigger for the controller's own transitions to consume.
    /// </summary>
    protected void PlayDamage()
    {
        animator.Play("Damage");
    }

    protected void PlayDamage_1()
    {
        animator.Play("Damage_1");
    }

    protected void PlayDamage_2()
    {
        animator.Play("Damage_2");
    }

    protected void PlayDamage1()
    {
        animator.Play("Damage1");
    }

    protected void PlayDamage1_1()
    {
        animator.Play("Damage1_1");
    }

    protected void PlayDamage1_2()
    {
        animator.Play("Damage1_2");
    }

    protected void PlayDamage1_3()
    {
        animator.Play("Damage1_3");
    }

    protected void PlayRise()
    {
        animator.Play("Rise");
    }

    protected void PlayVictory()
    {
        animator.Play("Victory");
    }

    protected void PlayIntro()
    {
        animator.Play("Intro");
    }

    protected void PlayIntro1()
    {
        animator.Play("Intro1");
    }

    protected void PlayIntro2()
    {
        animator.Play("Intro2");
    }

    protected void SetTriggerIntro1()
    {
        animator.SetTrigger("Intro1");
    }

    protected void SetTriggerDamage1()
    {
        animator.SetTrigger("Damage1");
    }

    protected void SetTriggerDeath()
    {
        animator.SetTrigger("Death");
    }

    protected void PlayDeath()
    {
        animator.Play("Death");
    }

    protected void SetTriggerIdle()
    {
        animator.SetTrigger("Idle");
    }

    protected void PlayIdle()
    {
        animator.Play("Idle");
    }

    protected void SetFloatState(float f)
    {
        animator.SetFloat("State", f + 0f);
    }

    protected void SetTriggerMove()
    {
        animator.SetTrigger("Move");
    }

    protected void PlayMove()
    {
        animator.Play("Move");
    }

    protected void PlayMove_1()
    {
        animator.Play("Move_1");
    }

    protected void PlayMove_2()
    {
        animator.Play("Move_2");
    }

    protected void PlayDash()
    {
        animator.Play("Dash");
    }

    protected void PlayTurnAround()
    {
        animator.Play("TurnAround");
    }

    protected void SetTriggerJump()
    {
        animator.SetTrigger("Jump");
    }

    protected void PlayJump()
    {
        animator.Play("Jump");
    }

    protected void PlayFall()
    {
        animator.Play("Fall");
    }

    protected void PlayBlink()
    {
        animator.Play("Blink");
    }

    protected void PlayGround()
    {
        animator.Play("Ground");
    }

    protected void SetTriggerAttack()
    {
        animator.SetTrigger("Attack");
    }

    protected void PlayAttack()
    {
        animator.Play("Attack");
    }

    protected void PlayAttack_1()
    {
        animator.Play("Attack_1");
    }

    protected void PlayAttack_2()
    {
        animator.Play("Attack_2");
    }

    protected void SetTriggerMoveAttack()
    {
        animator.SetTrigger("MoveAttack");
    }

    protected void PlayMoveAttack()
    {
        animator.Play("MoveAttack");
    }

    protected void PlayMoveAttack_1()
    {
        animator.Play("MoveAttack_1");
    }

    protected void PlayMoveAttack_2()
    {
        animator.Play("MoveAttack_2");
    }

    protected void PlayMoveAttack_3()
    {
        animator.Play("MoveAttack_3");
    }

    protected void SetTriggerJumpAttack()
    {
        animator.SetTrigger("JumpAttack");
    }

    protected void PlayJumpAttack()
    {
        animator.Play("JumpAttack");
    }

    protected void PlayJumpAttack_1()
    {
        animator.Play("JumpAttack_1");
    }

    protected void PlayJumpAttack_2()
    {
        animator.Play("JumpAttack_2");
    }

    protected void SetTriggerJumpJump()
    {
        animator.SetTrigger("JumpJump");
    }

    protected void PlayJumpJump()
    {
        animator.Play("JumpJump");
    }

    protected void PlayJumpJump_1()
    {
        animator.Play("JumpJump_1");
    }

    protected void PlayJumpJump_2()
    {
        animator.Play("JumpJump_2");
    }

    protected void SetTriggerFire()
    {
        animator.SetTrigger("Fire");
    }

    protected void SetTriggerJumpFire()
    {
        animator.SetTrigger("JumpFire");
    }

    /// <summary>
    /// This parameter name is lowercase, unlike the others.
    /// </summary>
    protected void SetFloatFiring(float i)
    {
        animator.SetFloat("firing", i);
    }

    protected void PlaySlam()
    {
        animator.Play("Slam");
    }

    protected void SetTriggerGuard()
    {
        animator.SetTrigger("Guard");
    }

    protected void SetTriggerGuard1()
    {
        animator.SetTrigger("Guard1");
    }

    protected void SetTriggerSpell()
    {
        animator.SetTrigger("Spell");
    }

    protected void PlaySpell()
    {
        animator.Play("Spell");
    }

    protected void PlaySpell_1()
    {
        animator.Play("Spell_1");
    }

    protected void PlaySpell_2()
    {
        animator.Play("Spell_2");
    }

    protected void SetTriggerSpell1()
    {
        animator.SetTrigger("Spell1");
    }

    protected void PlaySpell1()
    {
        animator.Play("Spell1");
    }

    protected void PlaySpellAir()
    {
        animator.Play("SpellAir");
    }

    protected void PlayCombo()
    {
        animator.Play("Combo");
    }

    protected void PlayComboAir()
    {
        animator.Play("ComboAir");
    }
}
