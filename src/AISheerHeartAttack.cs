/*
 * Drives a summoned minion that walks up to strike the target and, every third decision, sets off
 * a bomb. AutoDecision picks the action and starts a movement, UpdateAction advances it by
 * actionStep on each call, and the animation functions send the bomb out through the static
 * KillerQueenBomb.onBomb event. spellType carries the choice made in AutoDecision over to
 * AnimSpellExit.
 */
using UnityEngine;

public class AISheerHeartAttack : AI {
    [Header("SheerHeartAttack")]
    [SerializeField] AudioClip[] bossSE;
    [SerializeField] Damager damagerAttack;

    /// <summary>
    /// Called right after the minion is instantiated; sets getDamageTrigger, move speed 8 and the
    /// damage dealt by damagerAttack.
    /// </summary>
    public void Init(int dmg) {
        getDamageTrigger = true;
        SetMoveSpeed(8);
        damagerAttack.SetDmg(dmg);
    }

    /// <summary>
    /// attackTimes counts normal attacks since the last bomb; spellType records whether the bomb
    /// went off in place (0) or after moving to the target (1).
    /// </summary>
    int attackTimes = 0;
    int spellType = 0;
    public override void AutoDecision() {
        if (!DecAction) {
            return;
        }

        //发射爆弹
        if (actionSelect == 0 && attackTimes == 2) {
            attackTimes = 0;
            actionSelect = 1;
        }
        //普通攻击
        else {
            ++attackTimes;
            actionSelect = 0;
        }

        //执行动作
        if (actionSelect == 0) {
            damagerAttack.ClearIgnoreList();
            PlayAttack();
            ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.self, 5, Target.self, 0, 0, Action.attack);
        }
        else if (actionSelect == 1) {//爆
            // Within 1 unit horizontally the bomb animation starts on the spot; otherwise the
            // minion plays its attack and moves with Action.spell, and UpdateAction starts the
            // bomb on arrival.
            if (DistanceAbsX(AlertTarget.transform.position) < 1) {//靠近目标点
                spellType = 0;
                PlaySpell();
            }
            else {//在前方
                spellType = 1;
                damagerAttack.ClearIgnoreList();
                PlayAttack();
                ActionMoveTowardsTargetOffsetNL(Target.alertTarget, Action.none, Target.alertTarget, 0, Target.self, 0, 0, Action.spell);
            }
        }
    }

    public override void UpdateAction() {
        if (currentAction == Action.attack) {
            if (actionStep == 0) {//移动到目标身前攻击
                if (DecTowardsV2(actionPoint, moveSpeed, moveSpeed * 1.5f)) {
                    if (IsFacingV2(AlertTarget.transform.position)) {
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.alertTarget, 2, Target.self, 0, 1, Action.attack);
                    }
                    else {
                        ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 5, Target.self, 0, 1, Action.attack);
                    }
                }
            }
            else if (actionStep == 1) {//返回原来点
                if (DecTowardsV2(actionPoint, moveSpeed * 1.5f, moveSpeed)) {
                    currentAction = Action.none;
                    PlayGround();
                }
            }
        }
        else if (currentAction == Action.spell) {
            // Spell steps 0 and 1 approach and then jump to the point before PlaySpell; step 2 is
            // queued only by AnimSpellExit when spellType is 1.
            if (actionStep == 0) {//直线靠近朝向点
                if (DashTowardsPlayer(0, 1.5f)) {
                    ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 1f, Target.self, 1, 1, Action.spell);
                }
            }
            else if (actionStep == 1) {//靠近点
                if (JumpTowardsV2(actionPoint)) {
                    currentAction = Action.none;
                    PlaySpell();
                }
            }
            else if (actionStep == 2) {//离开点
                if (JumpTowardsV2(actionPoint)) {
                    currentAction = Action.none;
                }
            }
        }
    }

    /// <summary>
    /// Every hit on a living minion is refused: it plays the shield sound, calls
    /// SetMoveSpeedDur(0.5f, 0.2f) and returns false; at CurrentHP 0 or below it returns false and
    /// does neither.
    /// </summary>
    public override bool Damageable(Vector2 attackerV2, int damage) {
        if (CurrentHP <= 0) {
            return false;
        }
        PersistentSingleton<SoundManager>.Instance.PlaySeShield(transform.position);
        SetMoveSpeedDur(0.5f, 0.2f);
        return false;
    }


    //↓-----------------------[动画函数]-----------------------↓
    void AnimSpellSe() {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
    }
    /// <summary>
    /// Sends the minion's position to every onBomb subscriber; with spellType 1 it also queues
    /// spell step 2, the jump away that UpdateAction handles.
    /// </summary>
    void AnimSpellExit() {
        KillerQueenBomb.onBomb.Invoke(transform.position);
        if (spellType == 1) {
            ActionMoveTowardsTargetOffsetNL(Target.none, Action.none, Target.self, 1, Target.self, -1, 2, Action.spell);
        }
    }
    void AnimSpellExitAudio() {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
    }
    //↑-----------------------[动画函数]-----------------------↑
}
