/*
 * Runs a two-phase boss that cycles melee, a lobbed throw, a grab that detonates on the caught
 * unit and a jump with a counter window, and below half HP summons an AISheerHeartAttack minion.
 * While enabled it listens to the static KillerQueenBomb.onBomb, so bombs from KillerQueenBomb
 * objects, the minion and its own grab all end in OnBomb, which spawns a pooled explosion carrying
 * bombDmg. AutoDecision picks actionSelect and starts a move or animation, UpdateAction finishes
 * movements, and the animation functions fire, check grabs and open the counter window that
 * Damageable reads.
 */
using UnityEngine;

public class AIYoshikageKira : AI {
    [Header("YoshikageKira")]
    [SerializeField] AudioClip[] bossSE;

    [SerializeField] Damager damagerAttack;
    [SerializeField] GunnerVelocity gunnerMoveAttack;
    [SerializeField] DamagerTriggerCatch jumpAttackCatch;
    [SerializeField] DamagerTriggerKnockback jumpJumpDamager;

    [SerializeField] GameObject sheerHeartAttack;
    AISheerHeartAttack aiSheerHeartAttack;
    int aiSheerHeartAttackDmg;

    /// <summary>
    /// spellV2[0] is where the boss walks to, returns to and spawns the minion; spellV2[1] is where
    /// it is placed while the spell plays.
    /// </summary>
    readonly Vector2[] spellV2 = new Vector2[] { new Vector2(25, 4), new Vector2(25, 25) };

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps the static event from calling
    /// OnBomb on a disabled or destroyed boss.
    /// </summary>
    private void OnEnable() {
        KillerQueenBomb.onBomb += OnBomb;
    }

    private void OnDisable() {
        KillerQueenBomb.onBomb -= OnBomb;
    }

    [SerializeField] AudioClip seBomb;
    [SerializeField] SimpleObjectPooler effectBomb;
    GameObject bombGo;
    int bombDmg;
    /// <summary>
    /// Each call takes a fresh pooled explosion, moves it to v2 and gives it knockback damage
    /// bombDmg with this boss as source before activating it.
    /// </summary>
    public void OnBomb(Vector2 v2) {//引用丈夫
        PersistentSingleton<SoundManager>.Instance.PlaySE(seBomb, transform.position);
        bombGo = effectBomb.GetPooledGameObject();
        bombGo.transform.position = v2;
        bombGo.GetComponent<DamagerTriggerKnockback>().InitKnockback3(this, bombDmg);
        bombGo.SetActive(true);
    }

    /// <summary>
    /// All damage scales from thirdArcAtk: for 20 the melee deals 10, the grab 20, the jump
    /// knockback 40, the minion 20 and each explosion 60.
    /// </summary>
    protected override void Upgrade() {//47
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(47));
        GetCharID();
        ThirdUpgradeBasic(1f);
        SetMoveSpeed(8);
        damagerAttack.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        jumpAttackCatch.InitCatch(this, Mathf.RoundToInt(thirdArcAtk * 1f), 1.5f);
        jumpJumpDamager.InitKnockback1(this, Mathf.RoundToInt(thirdArcAtk * 2f));
        aiSheerHeartAttackDmg = Mathf.RoundToInt(thirdArcAtk * 1f);
        bombDmg = Mathf.RoundToInt(thirdArcAtk * 3f);
    }

    /// <summary>
    /// Set only in BossIntroEnter for charID 0; the first decision after HP drops below 99% plays
    /// the extra line once and clears it.
    /// </summary>
    bool jot90 = false;//丈夫血量低于阈值时进入状态2和出现提示
    public override void AutoDecision() {
        if (!DecAction) {
            return;
        }

        //丈夫低血量提示
        if (jot90 && HpLessThan(0.99f)) {
            jot90 = false;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(176);
        }

        //进入状态2
        if (currentState == 0 && HpLessThan(0.5f)) {
            currentState = 1;
            actionSelect = 4;//移动到设置火箭地点
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
            Singleton<DialogueBox>.Instance.StartDialogue(179);
        }
        //选择动作
        else {
            if (actionSelect == 0) {
                actionSelect = 1;//跳向目标附近准备攻击
            }
            else if (actionSelect == 1) {
                actionSelect = 2;//远程攻击投衣服鸽子
            }
            else if (actionSelect == 2) {
                actionSelect = 3;//跳越过目标点准备攻击
            }
            else {
                actionSelect = 0;//近战攻击

            }
        }

        //执行动作
        if (actionSelect == 0) {
            // Closer than 4 units horizontally it attacks at once; otherwise it walks in and
            // UpdateAction plays the attack once DashTowardsPlayer(-2) reports arrival.
            if (DistanceAbsX(AlertTarget.transform.position) < 4) {
                LookAtTarget(AlertTarget);
                PlayAttack();
            }
            else {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget, -2, Target.self, 0, 0, Action.attack);
            }
        }
        else if (actionSelect == 1) {
            // Within 2 units it first jumps away in two Action.moveAttack steps and throws on
            // landing; otherwise it throws from where it stands.
            if (DistanceAbsX(AlertTarget.transform.position) < 2) {
                PlayJump();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, -3, Target.self, 2, 0, Action.moveAttack);
            }
            else {
                LookAtTarget(AlertTarget);
                PlayMoveAttack();
            }
        }
        else if (actionSelect == 2) {
            if (DistanceAbsX(AlertTarget.transform.position) < 3) {
                LookAtTarget(AlertTarget);
                PlayJumpAttack();
            }
            else {
                PlayMove();
                ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.alertTarget,-2, Target.self, 0, 0, Action.jumpAttack);
            }
        }
        else if (actionSelect == 3) {
            LookAtTarget(AlertTarget);
            PlayJumpJump();
        }
        else if (actionSelect == 4) {
            PlayMove();
            ActionMoveTowardsV2(spellV2[0], Action.none, spellV2[0], 0, Action.spell);
        }
    }

    public override void UpdateAction() {
        if (currentAction == Action.attack) {
            if (actionStep == 0) {//移动到目标身前攻击
                if (DashTowardsPlayer(-2)) {
                    currentAction = Action.none;
                    PlayAttack();
                }
            }
        }
        else if (currentAction == Action.moveAttack) {
            if (actionStep == 0) {
                if (JumpTowardsV2(actionPoint)) {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, -3, Target.self, -2, 1, Action.moveAttack);
                }
            }
            else if (actionStep == 1) {
                if (JumpTowardsV2(actionPoint)) {
                    currentAction = Action.none;
                    PlayMoveAttack();
                }
            }
        }
        else if (currentAction == Action.jumpAttack) {
            if (actionStep == 0) {//移动到目标身前攻击
                if (DashTowardsPlayer(-2)) {
                    currentAction = Action.none;
                    PlayJumpAttack();
                }
            }
        }
        else if (currentAction == Action.spell) {
            if (actionStep == 0) {
                if (StraightTowardsV2(actionPoint, 1f, 0)) {//移动到指定位置
                    currentAction = Action.none;
                    transform.position = spellV2[1];
                    PlaySpell();
                }
            }
        }
    }

    /// <summary>
    /// While the jump animation's counter window is open and the boss faces the alert target, a hit
    /// is refused, the current action dropped and JumpJump_1 played; the window closes, so one
    /// window counters one hit. Every other hit on a living boss is accepted.
    /// </summary>
    public override bool Damageable(Vector2 attackerV2, int damage) {
        if (CurrentHP <= 0) {
            return false;
        }
        if (DecAction && getDamageTrigger && IsFacingV2(AlertTarget.transform.position)) {
            currentAction = Action.none;
            getDamageTrigger = false;
            LookAtTarget(AlertTarget);
            PlayJumpJump_1();//突袭
            return false;
        }
        return true;
    }



    //↓-----------------------[动画函数]-----------------------↓
    void AnimAttackClear() {
        damagerAttack.ClearIgnoreList();
    }
    /// <summary>
    /// The throw steepens as the target gets closer: under 4 units 85, under 7 units 75, otherwise
    /// 60; at distance 5 it fires at 75.
    /// </summary>
    void AnimMoveAttackFire() {
        float distance = DistanceAbsX(AlertTarget.transform.position);
        if (distance < 4) {
            gunnerMoveAttack.shootAngle = 85;
        }
        else if (distance < 7) {
            gunnerMoveAttack.shootAngle = 75;
        }
        else {
            gunnerMoveAttack.shootAngle = 60;
        }
        gunnerMoveAttack.Fire(isFacingRight);
    }
    /// <summary>
    /// Moves on to JumpAttack_1 only when the grab trigger has caught a unit; AnimJumpAttackBomb
    /// then detonates at that unit.
    /// </summary>
    void AnimJumpAttackCheck() {
        if (jumpAttackCatch.GetLastUnit() != null) {
            PlayJumpAttack_1();
        }
    }
    void AnimJumpAttackBomb() {
        OnBomb(jumpAttackCatch.GetLastUnit().transform.position);
    }
    void AnimJumpJumpEnter() {
        getDamageTrigger = true;
    }
    void AnimJumpJumpExit() {
        getDamageTrigger = false;
    }
    /// <summary>
    /// While aiSheerHeartAttack is set no second minion is made; Deathrattle destroys it.
    /// </summary>
    void AnimSpellSummon() {//召唤危险男人·其二
        if (aiSheerHeartAttack != null) {
            return;
        }
        aiSheerHeartAttack = Instantiate(sheerHeartAttack, spellV2[0], Quaternion.identity).GetComponent<AISheerHeartAttack>();
        aiSheerHeartAttack.Init(aiSheerHeartAttackDmg);
        aiSheerHeartAttack.Rebirth();
    }
    void AnimSpellExit() {
        transform.position = spellV2[0];
    }
    //↑-----------------------[动画函数]-----------------------↑

    public override void BossIntroEnter() {
        if (charID == 0) {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(175);
            jot90 = true;

        }
        else {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(170);
        }
        PlayIntro();
    }

    /// <summary>
    /// The boss turns toward a point 10 units right of its start and runs off, and any summoned
    /// minion is destroyed before victory is raised.
    /// </summary>
    public override void Deathrattle() {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[4]);
        Singleton<DialogueBox>.Instance.StartDialogue(181);
        transform.position = new Vector2(transform.position.x, initPosition.y);
        deathP = new Vector2(initPosition.x + 10, initPosition.y);
        LookAtVector2(deathP);
        StartCoroutine(RunAway(2));
        if (aiSheerHeartAttack != null) {
            Destroy(aiSheerHeartAttack.gameObject);
        }
        LevelManager.onVictory?.Invoke();
    }
}
