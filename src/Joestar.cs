/*
 * A player character with two modes that CharSkill switches between. In state 0, attacks play
 * melee animations, and while moving they throw one reusable ClackerVolley that must come back
 * before it can be thrown again. In state 1, attacks fire gunnerBullet shots that each cost one
 * MP, and the air jump throws a grenade. Attack and JumpAttack only check resources and start
 * animations; animation events do the actual spawning and MP spending. SetAtkRelational derives
 * all damage from the attack stat, and OnBomb answers JoestarBomb's static event by placing a
 * pooled explosion.
 */
using UnityEngine;

public class Joestar : PlayerControl
{
    [Header("Joestar")]
    [SerializeField]
    private int state;//0-銀力器 1-毒蛇 沒封印收tarot
    [SerializeField]
    private Damager[] damagers;//0-銀力器 1-毒蛇
    [SerializeField]
    private DamagerMpToGive damagerMpToGive;
    [SerializeField]
    private GameObject moveAttackBullet;//浮遊巴掌
    /// <summary>
    /// Instantiated on the first throw and reused for every later throw.
    /// </summary>
    private ClackerVolley clackerVolley;
    private int clackerVolleyDmg;
    [SerializeField]
    private AudioClip dryfire;
    [SerializeField]
    private GunnerVelocityDmg gunnerBullet;
    private bool firing;
    /// <summary>
    /// False from the throw until ClackerVolleyBack; in state 0 it gates both the move attack and
    /// the jump attack.
    /// </summary>
    private bool haveClackerVolley = true;
    [SerializeField]
    private SimpleObjectPooler card51Pooler;
    [SerializeField]
    private GunnerVelocity gunnerGrenade;
    [SerializeField]
    private AudioClip seBomb;
    [SerializeField]
    private SimpleObjectPooler effectBomb;
    private GameObject bombGo;
    private int bombDmg;

    protected override void Upgrade()
    {
        uiFlag.gameObject.SetActive(true);
        uiFlag.SetTrigger("style0");

        // Each purchased upgrade changes one component; for example, card51 swaps the bullet pool
        // for card51Pooler.
        if (TempData.GetBasicUpgrade(UpgradeBasicList.card51_1) == 1) { gunnerBullet.objectPooler = card51Pooler; }
        if (TempData.GetBasicUpgrade(UpgradeBasicList.card52_1) == 1) { GetRiskCard(52); }
        if (TempData.GetBasicUpgrade(UpgradeBasicList.card53_1) == 1) { gunnerGrenade.raycastAccurate = 3; }
        if (TempData.GetBasicUpgrade(UpgradeBasicList.card54_1) == 1) { damagerMpToGive.SetValue(3); }
        SwitchUpgradeBasic(150f, 3, 10);
        SetInitJumpData(20f, 10f);
    }

    protected override void SetAtkRelational(float _atk)
    {
        // Example with atk 10: melee 20, thrown projectile 15, state-1 damager 30, 5 per bullet,
        // and 20 per bomb.
        damagers[0].SetDmg(Mathf.RoundToInt(_atk * 2));
        clackerVolleyDmg = Mathf.RoundToInt(_atk * 1.5f);
        damagers[1].SetDmg(Mathf.RoundToInt(_atk * 3));
        gunnerBullet.Init(Mathf.RoundToInt(_atk * 0.5f));
        bombDmg = Mathf.RoundToInt(_atk * 2f);
    }

    public void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable stops the static event from reaching a
        // disabled player.
        JoestarBomb.onBomb += OnBomb;
    }
    public void OnDisable()
    {
        JoestarBomb.onBomb -= OnBomb;
    }

    public void OnBomb(Vector2 v2)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(seBomb, transform.position);
        // Damage is written to each pooled explosion before activation, so it always reflects the
        // current bombDmg.
        bombGo = effectBomb.GetPooledGameObject();
        bombGo.transform.position = v2;
        bombGo.GetComponent<Damager>().SetDmg(bombDmg);
        bombGo.SetActive(true);
    }


    protected override void Attack()
    {
        if (state == 0)
        {
            if (AttackCD()) { return; }

            // Moving with the projectile in hand throws it; standing still, or moving while it is
            // still out, plays the normal attack.
            if (moving && haveClackerVolley)
            {
                if (audioMoveAttack.Length != 0) { PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioMoveAttack[Random.Range(0, audioMoveAttack.Length)]); }
                PlayMoveAttack();
            }
            else
            {
                if (audioAttack.Length != 0) { PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioAttack[Random.Range(0, audioAttack.Length)]); }
                PlayAttack();
            }
        }
        else if (state == 1)
        {
            // This check only decides between starting fire and the dry-fire sound; MP is spent
            // per shot in AnimFire, and firing stays on until BButtonUp.
            if (playerMP.EnoughMP(1))
            {
                firing = true;
                SetFloatFiring(1f);
                SetTriggerFire();
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlaySE(dryfire, transform.position);
            }
        }
    }

    protected override void JumpAttack()
    {
        if (state == 0)
        {
            if (haveClackerVolley) { PlayJumpAttack(); }
        }
        else if (state == 1)
        {
            if (playerMP.EnoughMP(1))
            {
                firing = true;
                SetFloatFiring(1f);
                SetTriggerJumpFire();
            }
            else
            {
                PersistentSingleton<SoundManager>.Instance.PlaySE(dryfire, transform.position);
            }
        }
    }
    /// <summary>
    /// Releasing the button ends the continuous fire started by Attack or JumpAttack.
    /// </summary>
    protected override void BButtonUp()
    {
        if (firing)
        {
            firing = false;
            SetFloatFiring(-1f);
            SetTriggerIdle();
        }
    }

    protected override void JumpJump()
    {
        if (state == 0)
        {
            PlayJumpJump();
            if (audioJumpJump.Length != 0) { PersistentSingleton<SoundManager>.Instance.PlayPlayerAudioInter(audioJumpJump[0]); }
            vy = airJumpVelocity;
            --curAirJumpTime;
        }
        else if (state == 1)
        {
            // In state 1 the air jump needs upgradeSpellCost MP, which AnimJumpJumpFire spends
            // when the grenade is thrown.
            if (playerMP.EnoughMP(upgradeSpellCost))
            {
                PlayJumpJump();
                vy = airJumpVelocity;
                --curAirJumpTime;
            }
        }
    }

    /// <summary>
    /// Toggles the mode and keeps the UI flag and the animator's state float in step with it.
    /// </summary>
    protected override void CharSkill()
    {
        if (state == 0)
        {
            state = 1;
            uiFlag.SetTrigger("style1");
            SetFloatState(1f);
        }
        else if (state == 1)
        {
            state = 0;
            uiFlag.SetTrigger("style0");
            SetFloatState(0f);
        }
    }

    private void AnimMoveAttack()//由動畫event呼叫
    {
        haveClackerVolley = false;
        if (clackerVolley == null)
        {
            clackerVolley = Instantiate(moveAttackBullet, transform.position, Quaternion.identity).GetComponent<ClackerVolley>();
        }
        else
        {
            clackerVolley.gameObject.transform.position = transform.position;
            clackerVolley.gameObject.SetActive(true);
        }
        // The target point is 10 units ahead at the current height; for example, x 3 facing left
        // gives -7.
        float tx = transform.position.x + (isFacingRight ? 10f : -10f);
        // Passing true makes the projectile clear its hit list at the turning point so it can
        // strike again on its return.
        clackerVolley.StartMove(this, new Vector2(tx, transform.position.y), clackerVolleyDmg, true);
    }
    /// <summary>
    /// Called by ClackerVolley when it reaches this player, which re-enables throwing.
    /// </summary>
    public void ClackerVolleyBack()
    {
        haveClackerVolley = true;
    }

    private void AnimFire()//由動畫event呼叫
    {
        if (playerMP.EnoughMP(1))
        {
            // Casting truncates toward zero, so the angle is almost always -1, 0 or 1.
            gunnerBullet.shootAngle = (int)Random.Range(-2f, 2f);
            gunnerBullet.Fire(isFacingRight);
            playerMP.CostMP(1);
        }
        else
        {
            // When MP runs out mid-burst, this returns to idle so the fire animation stops.
            SetTriggerIdle();
        }
    }

    private void AnimJumpJumpFire()//由動畫event呼叫
    {
        gunnerGrenade.Fire(isFacingRight);
        playerMP.CostMP(upgradeSpellCost);
    }
}
