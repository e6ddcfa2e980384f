/*
 * Drives a boss built on Unit: while DecAction is set, Update calls the virtual UpdateAction every
 * frame, and Death, CtrlFalse and CtrlTrue clear or set that flag. An action starts through
 * ActionMoveTowardsTargetOffset or ActionMoveTowardsV2, which turn the boss, fire an animation
 * trigger and store actionPoint, actionStep and currentAction. The per-frame movers (straight,
 * dash, distance, jump, decelerate) return true on arrival. The jump, decelerate and distance
 * movers keep their progress in shared fields, so only one of each can run at a time. Units marked
 * by Iam3rdUnit also get a scripted knockback coroutine.
 */
using System.Collections;
using UnityEngine;


/// <summary>
/// BOSS專用
/// </summary>
public class AI : Unit
{
    [Header("AI")]
    public bool DecAction;

    /// <summary>
    /// Animation and state tags; ActionMoveTowardsV2 fires a trigger only for move, jump, attack,
    /// jumpAttack, jumpJump, spell and spell1.
    /// </summary>
    public enum Action
    {
        none,
        intro,        
        intro1,       
        move,          
        jump,          
        attack,        
        moveAttack,    
        jumpAttack,    
        jumpJump,
        spell,         
        spell1,        
        guard,         
        dash,          
    }

    /// <summary>
    /// How a point is picked: SetActionPoint treats any X type other than self as the player, and
    /// any Y type other than self or alertTarget as an absolute Y; updownRandomL/R face like
    /// left/right.
    /// </summary>
    public enum Target
    { none,
      alertTarget,
      self,
      reAlertTarget,
      left,
      right,
      value,
      updownRandomL,
      updownRandomR,
    }

    /// <summary>
    /// Values of currentState: each boss starts in normal/first and switches to rage/second once.
    /// </summary>
    protected static class State
    {
        public const int normal = 0;
        public const int rage = 1;
        public const int first = 0;
        public const int second = 1;
    }

    /// <summary>
    /// Cached so each dash-damage pause doesn't allocate a new wait object.
    /// </summary>
    readonly WaitForSeconds wfsDashDamager = new WaitForSeconds(0.5f);



    protected int currentState;  // 比較選擇用
    protected int actionSelect = -1;
    protected int actionStep = -1;
    protected Action currentAction;

    /// <summary>
    /// Found by the "Player" tag in Awake and again in Rebirth; the player helpers assume it
    /// carries PlayerControl.
    /// </summary>
    [SerializeField] protected GameObject AlertTarget;

    /// <summary>
    /// Anchor for the X clamp and the ground height that knockback lands on.
    /// </summary>
    protected Vector2 initPosition;  // 召喚時的位置


    protected int charID;

    /// <summary>
    /// One handle shared by both DashDamage overloads, so a new call cancels the pause started by
    /// either.
    /// </summary>
    protected Coroutine DashDamagerCoroutine;
    protected int thirdArcAtk;


    protected Vector2 actionPoint;
    protected float setActionPointX;
    protected float setActionPointY;

    Vector2 direction;
    float traveledDistance;
    bool isUpward;
    float jump_time;
    float jump_velocityH;
    float jump_a;
    float jump_v0;
    float jump_velocityV;
    float jump_timer;


    float dec_x;
    float dec_a;
    float dec_v;
    float decX_x;
    float dex2ax;
    float dexVt2;


    protected Vector2 deathP;

    protected bool toDoRunAway;
    protected int runAwayStep;
    
    protected bool thirdDmg;

    Vector2 knockbackV2;
    bool KnockbackIng;

    bool jumpDataIsNotSet = true;
    bool DecelerateDataIsNotSet = true;


    public override void Awake()
    {
        base.Awake();
        AlertTarget = GameObject.FindGameObjectWithTag("Player");
        SetInitPosition();
        ResetDirection();
    }

    public override void Update()
    {
        base.Update();

        if (DecAction)
        {
            UpdateAction();
        }
    }

    /// <summary>
    /// 獨立決策用
    /// </summary>
    public virtual void AutoDecision()
    {

    }
    /// <summary>
    /// 實際動作用
    /// </summary>
    public virtual void UpdateAction()
    {

    }

    /// <summary>
    /// 取得角色ID
    /// </summary>
    protected void GetCharID()
    {
        charID = TempData.GetCharacterID();
    }

    protected void SetInitPosition()
    {
        initPosition = transform.position;
    }



    public virtual void BossIntroEnter()
    {
        ///待override----Boss介紹用
    }

    /// <summary>
    /// boss初次出場
    /// </summary>
    public void BossIntro()
    {
        BossIntroEnter();
        Singleton<SliderBoss>.Instance.PlayAnimToOn();   //播放血條動畫      
        StartCoroutine(IntroExit());
    }
    /// <summary>
    /// Intro 
    /// </summary>
    IEnumerator IntroExit()
    {
        yield return new WaitForSeconds(3);
        Rebirth();
    }
    /// <summary>
    /// boss再次出現
    /// </summary>
    public void BossIntroRebirth()
    {
        BossIntroEnter();
        Rebirth();

    }


    /// <summary>
    /// Turns the damager off for 0.5 s and back on only if still alive; calling again during the
    /// pause restarts the full 0.5 s.
    /// </summary>
    protected void DashDamage(Damager dashDamager)
    {
        if (DashDamagerCoroutine != null)
        {
            StopCoroutine(DashDamagerCoroutine);
        }
        DashDamagerCoroutine = StartCoroutine(SetDashDamage(dashDamager));
    }

    protected IEnumerator SetDashDamage(Damager damager)
    {
        damager.enabled = false;
        yield return wfsDashDamager;      
        if (CurrentHP > 0)
            damager.enabled = true;
    }

    protected void DashDamage(DamagerTrigger dashDamager)
    {
        if (DashDamagerCoroutine != null)
        {
            StopCoroutine(DashDamagerCoroutine);
        }
        DashDamagerCoroutine = StartCoroutine(SetDashDamage(dashDamager)); 
    }

    protected IEnumerator SetDashDamage(DamagerTrigger damager)
    {
        damager.WorkingFalse();
        yield return wfsDashDamager;
        if (CurrentHP > 0)
            damager.WorkingTrue();
    }




    /// <summary>
    /// Animator speed is forced to 1 because CtrlFalse may have frozen it at 0, which would stall
    /// the death animation.
    /// </summary>
    public override void Death()
    {
        base.Death();
        //關掉動畫
        if (animator != null)
        {
            SetTriggerDeath();
            animator.speed = 1;
        }
        //關掉傷害觸發
        if (boxCollider2D != null)
        {
            boxCollider2D.enabled = false;
        }
        DecAction = false;
        currentAction = Action.none;
    }

    /// <summary>
    /// Boss再次出現
    /// </summary>
    public void Rebirth()
    {
        //開啟傷害觸發
        if (boxCollider2D != null)
        {
            boxCollider2D.enabled = true;
        }
        InitHP();
        AlertTarget = GameObject.FindGameObjectWithTag("Player");
        ReJumpTowards();
        CtrlTrue();
    }    

    public override void CtrlTrue()
    {
        if (CurrentHP > 0)
        {
            DecAction = true; //開啟Boss決策
        }
        if (animator != null)
        {
            animator.speed = 1;
        }
    }

    /// <summary>
    /// A duration of -1 always overwrites the timer; any other value only lengthens it, e.g. timer
    /// 2 and dur 1 keeps 2. The boss stops deciding and its animator freezes.
    /// </summary>
    public override void CtrlFalse(float dur)
    {
        if (dur == -1)
        {
            controlFalseTimer = dur;
        }
        else
        {
            if (dur > controlFalseTimer)
            {
                controlFalseTimer = dur;
            }
        }

        DecAction = false; //關閉Boss決策
        if (animator != null)
        {
            animator.speed = 0;
        }     
    }

    /// <summary>
    /// For units marked by Iam3rdUnit it also drops Bulwark and the current action, so the
    /// interrupted action isn't resumed.
    /// </summary>
    public void CtrlFalseActionNone(float dur)
    {
        CtrlFalse(dur);
        if (thirdDmg)
        {
            Bulwark = false;

            currentAction = Action.none;
        }

    }

    protected void PlayerBeTheWorld(float dur)
    {
        AlertTarget.GetComponent<PlayerControl>().BeTheWorld(dur);
    }

    protected void PlayerPull(int type, Vector2 v2, float ms)
    {
        AlertTarget.GetComponent<PlayerControl>().Pull(type, v2, ms);
    }

    /// <summary>
    /// Swaps tagged tilemaps and sprites to the inverted material and restores them after a fixed 5
    /// seconds.
    /// </summary>
    protected void MapTheWorld(float dur)
    {
        Singleton<TheWorldColorS>.Instance.TheWorld();
        StartCoroutine(MapTheWorldExit());
    }
    IEnumerator MapTheWorldExit()
    {
        yield return new WaitForSeconds(5);
        Singleton<TheWorldColorS>.Instance.TheWorldExit();
    }


    /// <summary>
    /// HP is the difficulty multiplier times 1000 times hpMult, e.g. 1.5 × 1000 × 2 = 3000; attack
    /// is the multiplier times 10, rounded.
    /// </summary>
    protected void ThirdUpgradeBasic(float hpMult = 1)
    {
        //-------------指定boss血量
        MaximumHP = Mathf.RoundToInt(TempData.GetBossHPMultiply() * 1000 * hpMult);//難度
        thirdArcAtk = Mathf.RoundToInt(TempData.GetBossAtkMultiply() * 10);
    }



    /// <summary>
    /// X offset is mirrored by facing: facing left, offsetX 3 and player x 10 give 7. Only
    /// limitType -1 skips the clamp, so 0 and 1 both clamp, using the range of whichever
    /// LimitActionPointX override the object has.
    /// </summary>
    private void SetActionPoint(Target typeX, float offsetX, Target typeY, float offsetY, int limitType)
    {
        if (typeX == Target.self)
        {
            setActionPointX = transform.position.x + offsetX * (isFacingRight ? 1 : -1);
        }
        else
        {
            setActionPointX = AlertTarget.transform.position.x + offsetX * (isFacingRight ? 1 : -1);
        }
        if (limitType != -1)
            LimitActionPointX();

        if (typeY == Target.self)
        {
            setActionPointY = transform.position.y + offsetY;
        }
        else if (typeY == Target.alertTarget)
        {
            setActionPointY = AlertTarget.transform.position.y + offsetY;
        }
        else
        {
            setActionPointY = offsetY;
        }
        actionPoint = new Vector2(setActionPointX, setActionPointY);
    }

    protected virtual void LimitActionPointX()
    {
        // Keeps the point between 19 units left and 4 units right of the spawn, e.g. spawn x 0 and
        // point 6 give 4.
        setActionPointX = Mathf.Clamp(setActionPointX, initPosition.x - 19, initPosition.x + 4);
    }

    /// <summary>
    /// Point `distance` away along the unit vector toward pointB: from (0,0) toward (3,4) with
    /// distance 10 gives (6,8).
    /// </summary>
    protected void SetActionPointDir(Vector2 pointB,float distance)
    {
        direction = pointB - new Vector2(transform.position.x, transform.position.y);
        actionPoint = new Vector2(transform.position.x, transform.position.y) + distance * (direction / Mathf.Sqrt(direction.x * direction.x + direction.y * direction.y));
    }

    protected void ActionMoveTowardsTargetOffsetBoss(Target lookAt, Action anim, Target typeX, float offsetX, Target typeY, float offsetY, int step, Action updateAction)
    {
        ActionMoveTowardsTargetOffset(lookAt, anim, typeX, offsetX, typeY, offsetY, step, updateAction, 0);
    }

    protected void ActionMoveTowardsTargetOffsetNL(Target lookAt, Action anim, Target typeX, float offsetX, Target typeY, float offsetY, int step, Action updateAction)
    {
        ActionMoveTowardsTargetOffset(lookAt, anim, typeX, offsetX, typeY, offsetY, step, updateAction, -1);
    }

    protected void ActionMoveTowardsTargetOffsetRoom(Target lookAt, Action anim, Target typeX, float offsetX, Target typeY, float offsetY, int step, Action updateAction)
    {
        ActionMoveTowardsTargetOffset(lookAt, anim, typeX, offsetX, typeY, offsetY, step, updateAction, 1);
    }

    /// <summary>
    /// Facing is set before SetActionPoint because the X offset is mirrored by it. reAlertTarget
    /// looks away from the player: a boss right of the player looks further right.
    /// </summary>
    protected void ActionMoveTowardsTargetOffset(Target lookAt, Action anim, Target typeX, float offsetX, Target typeY, float offsetY, int step, Action updateAction, int limitType)
    {
        Vector2 lookAtTarget;
        switch (lookAt)
        {
            case Target.none:
                lookAtTarget = transform.position;
                break;
            case Target.alertTarget:
                lookAtTarget = AlertTarget.transform.position;
                break;
            case Target.reAlertTarget:
                if (transform.position.x - AlertTarget.transform.position.x > 0)
                {
                    lookAtTarget = transform.position + Vector3.right;
                }
                else
                {
                    lookAtTarget = transform.position + Vector3.left;
                }
                break;
            case Target.self:
                lookAtTarget = transform.position;
                break;            
            case Target.left:
            case Target.updownRandomL:
                lookAtTarget = transform.position + Vector3.left;
                break;
            case Target.right:
            case Target.updownRandomR:
                lookAtTarget = transform.position + Vector3.right;
                break;
            default:
                lookAtTarget = transform.position;
                break;
        }
        LookAtVector2(lookAtTarget);
        SetActionPoint(typeX, offsetX, typeY, offsetY, limitType);
        ActionMoveTowardsV2(lookAtTarget, anim, actionPoint, step, updateAction);
    }

    /// <summary>
    /// anim = move jump attack jumpAttack spell
    /// </summary>
    protected void ActionMoveTowardsV2(Vector2 lookAt, Action anim, Vector2 vector2, int step, Action updateAction) 
    {
        LookAtVector2(lookAt);
        
        switch (anim)
        {
            case Action.move:
                SetTriggerMove();
                break;
            case Action.jump:
                SetTriggerJump();
                break;
            case Action.attack:
                SetTriggerAttack();
                break;
            case Action.jumpAttack:
                SetTriggerJumpAttack();
                break;
            case Action.jumpJump:
                SetTriggerJumpJump();
                break;
            case Action.spell:
                SetTriggerSpell();
                break;
            case Action.spell1:
                SetTriggerSpell1();
                break;
            case Action.none:

                break;
            case Action.intro:

                break;
            case Action.intro1:

                break;
        }

        // Stored after the trigger; actionStep and currentAction are what per-frame code such as
        // RogueGoHome checks.
        actionPoint = vector2;
        actionStep = step;
        currentAction = updateAction;
    }

    protected void LinearTowardsV2(Vector2 vector2,float mult = 1)
    {
        // Moves moveSpeed × mult units per second and stops exactly on the point rather than
        // overshooting.
        transform.position = Vector2.MoveTowards(transform.position, vector2, Time.deltaTime * moveSpeed * mult);
    }

    /// <summary>
    /// Moves first, then tests; with dis 0 it only reports true once MoveTowards lands exactly on
    /// the point.
    /// </summary>
    protected bool StraightTowardsV2(Vector2 vector2, float mult = 1, float dis = 0)
    {
        LinearTowardsV2(vector2, mult);
        if (DistanceXY(vector2) <= dis)
        {
            return true;
        }
        return false;
    }
    
    protected bool DashTowardsPlayer(int targetX = 0,float mult = 1)
    {
        SetActionPoint(Target.alertTarget, targetX, Target.self, 0,-1);
        return Dtp(mult);
    }
    protected bool DashTowardsPlayerRougeRoom(int targetX, float mult)
    {
        SetActionPoint(Target.alertTarget, targetX, Target.self, 0, 1);
        return Dtp(mult);
    }

    /// <summary>
    /// If the boss isn't facing the dash point it reports done at once without moving; otherwise it
    /// is done within 0.5 units.
    /// </summary>
    bool Dtp(float mult)
    {
        if (IsFacingV2(actionPoint))
        {
            LinearTowardsV2(actionPoint, mult);
            if (DistanceXY(actionPoint) <= 0.5f)
            {
                return true;
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// 方向及距離前進
    /// </summary>
    protected bool DirTowardsV2(Vector2 vector2, float mult, float distance)
    {
        // Progress counts the nominal step, not the real movement, so it keeps counting after the
        // point is reached. Example: moveSpeed 5, mult 2, distance 3 at 60 fps adds about 0.167
        // per frame. The call after the total reaches 3 resets the counter and returns true.
        if (traveledDistance < distance)
        {
            LinearTowardsV2(vector2, mult);
            traveledDistance += Time.deltaTime * moveSpeed * mult;
            return false;
        }
        else
        {
            traveledDistance = 0;
            return true;
        }
    }

    protected bool JumpTowardsV2(Vector2 vector2, float mult = 1)
    {
        return JumpTowardsV2D(vector2, mult, moveSpeed);
    }

    bool JumpTowardsV2Knockback(Vector2 vector2, float mult)
    {
        return JumpTowardsV2D(vector2, mult, 10);
    }

    /// <summary>
    /// Forces the next jump call to recompute its arc from the current position.
    /// </summary>
    void ReJumpTowards()
    {
        jumpDataIsNotSet = true;
    }

    /// <summary>
    /// The first call plans the arc: time = straight distance / (speed × mult), horizontal speed is
    /// constant, and jump_a = 2·dy/t². From (0,0) to (3,4) at speed 5: t = 1, vH = 3, a = 8.
    /// Rising, v0 = 8 and the acceleration flips to -8, so vertical speed falls to 0 at arrival
    /// after rising exactly 4. Falling starts at 0 and speeds up. The last step snaps onto the
    /// target, and the flag flips back so the next jump plans anew.
    /// </summary>
    bool JumpTowardsV2D(Vector2 vector2, float mult, float speed)
    {
        if (jumpDataIsNotSet)
        {
            //y方向參數
            if (vector2.y > transform.position.y)
                isUpward = true;
            else
                isUpward = false;
            jump_time = Vector2.Distance(vector2, transform.position) / (speed * mult);
            jump_velocityH = (vector2.x - transform.position.x) / jump_time;
            jump_a = (vector2.y - transform.position.y) * 2 / (jump_time * jump_time);
            if (isUpward)
            {
                jump_v0 = jump_a * jump_time;
                jump_a = -jump_a;
            }
            else
            {
                jump_v0 = 0;
            }
            jump_timer = 0;

            jumpDataIsNotSet = !jumpDataIsNotSet;
        }

        if (jump_timer < jump_time)
        {
            jump_timer += Time.deltaTime;
            jump_velocityV = jump_v0 + jump_a * jump_timer;
            transform.position = new Vector2(transform.position.x + Time.deltaTime * jump_velocityH, transform.position.y + Time.deltaTime * jump_velocityV);
            return false;
        }
        transform.position = vector2;
        jumpDataIsNotSet = !jumpDataIsNotSet;
        return true;
    }

    /// <summary>
    /// Plans a constant deceleration so speed goes from v0 at the start to vt at the point: a =
    /// (vt² − v0²) / 2x and speed at remaining distance d is √(vt² − 2ad). With x 10, v0 13, vt 3:
    /// a = −8; at d 10 speed is 13, at d 5 about 9.43. Speed is applied as a ratio to initMoveSpeed
    /// times moveSpeed. Within 0.2 units it snaps and resets for the next call.
    /// </summary>
    protected bool DecTowardsV2(Vector2 vector2,float v0, float vt = 3)
    {
        if (DecelerateDataIsNotSet)
        {
            //distance
            dec_x = Vector2.Distance(vector2, transform.position);
            //Accel
            dec_a = (vt * vt - v0 * v0) / (2 * dec_x);

            DecelerateDataIsNotSet = !DecelerateDataIsNotSet;

            dexVt2 = vt * vt;
        }

        if (Vector2.Distance(vector2, transform.position) <0.2f)
        {
            transform.position = vector2;
            DecelerateDataIsNotSet = !DecelerateDataIsNotSet;
            return true;
        }
        decX_x = Vector2.Distance(vector2, transform.position);
        dex2ax = 2 * dec_a * decX_x;
        dec_v = Mathf.Sqrt(dexVt2 - dex2ax);

        float J = dec_v / initMoveSpeed;

        transform.position = Vector2.MoveTowards(transform.position, vector2, Time.deltaTime * moveSpeed *J);

        return false;
    }
    /// <summary>
    /// 轉向面對該點
    /// </summary>
    protected void LookAtVector2(Vector2 v2)
    {      
        // Equal X keeps the current facing.
        if (v2.x > transform.position.x)
        {
            isFacingRight = true;
        }
        else if (v2.x < transform.position.x)
        {
            isFacingRight = false;
        }
        ResetDirection();
    }

    protected void LookAtTarget(GameObject target)
    {
        if (target != null)
        {
            LookAtVector2(target.transform.position);
        }
    }
    /// <summary>
    /// 轉身
    /// </summary>
    protected void TurnAround()
    {
        isFacingRight = !isFacingRight;
        ResetDirection();
    }

    /// <summary>
    /// 重................設計為正面朝左
    /// </summary>
    protected void ResetDirection()
    {
        // Facing left is shown by a 180° turn about Y, which mirrors the object and its children.
        if (isFacingRight == true)
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
        }
        else
        {
            transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        }
    }

    /// <summary>
    /// Walks to deathP and destroys the object once within 0.5 units.
    /// </summary>
    protected IEnumerator RunAway(float mult = 1)
    {
        while (Vector2.Distance(deathP, transform.position) > 0.5f)
        {
            transform.position = Vector2.MoveTowards(transform.position, deathP, Time.deltaTime * moveSpeed * mult);
            yield return null;
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Uses a much tighter 0.01 stop before PlayDeath so the death plays on the exact spot.
    /// </summary>
    protected IEnumerator RunAwayPlayDeath(float mult)
    {
        while (Vector2.Distance(deathP, transform.position) > 0.01f)
        {
            transform.position = Vector2.MoveTowards(transform.position, deathP, Time.deltaTime * moveSpeed * mult);
            yield return null;
        }
        PlayDeath();
    }

    /// <summary>
    /// Ends the current action and returns to Idle, where the next decision is taken.
    /// </summary>
    protected void ActionToIdle()
    {
        currentAction = Action.none;
        PlayIdle();
    }

    protected void Iam3rdUnit()
    {
        thirdDmg = true;
    }

    protected void PlayDamageRandom()
    {
        switch (Random.Range(0, 3))
        {
            case 0:
                PlayDamage();
                break;
            case 1:
                PlayDamage_1();
                break;
            case 2:
                PlayDamage_2();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Only for units marked by Iam3rdUnit, and ignored while a knockback is already running.
    /// Facing the player first makes every hop go away from the player.
    /// </summary>
    public void KnockbackLookAtMe()
    {
        if (!thirdDmg)
            return;
        if (!KnockbackIng)
        {
            KnockbackIng = true;
            LookAtTarget(AlertTarget);
            StartCoroutine(IEKnockback(isFacingRight));

        }
    }
    /// <summary>
    /// Four hops at jump speed 10: back 1.5 and up 1.5, a fall to spawn height, a small hop up 0.5,
    /// then back to spawn height. ReJumpTowards first so an unfinished jump isn't resumed.
    /// </summary>
    protected IEnumerator IEKnockback(bool fr)
    {
        ReJumpTowards();
        PlayDamage1();

        knockbackV2 = new Vector2(transform.position.x + (fr ? -1.5f : 1.5f), transform.position.y + 1.5f);
        while (!JumpTowardsV2Knockback(knockbackV2, 1))
        {
            yield return null;
        }


        PlayDamage1_1();

        // The fall covers as much ground as height lost, and speeds up 0.1 per unit above 1.5: a
        // height of 3.5 gives mult 1.2.
        float sizeChange = transform.position.y - initPosition.y;
        knockbackV2 = new Vector2(transform.position.x + (fr ? (sizeChange * -1) : sizeChange), initPosition.y);

        float mult = 1 + (sizeChange - 1.5f) * 0.1f; // 設計搭配1個方塊

        while (!JumpTowardsV2Knockback(knockbackV2, mult))
        {
            yield return null;
        }

        PlayDamage1_2();
        knockbackV2 = new Vector2(transform.position.x + (fr ? -1 : 1), initPosition.y + 0.5f);
        while (!JumpTowardsV2Knockback(knockbackV2, 1))
        {
            yield return null;
        }

        knockbackV2 = new Vector2(transform.position.x + (fr ? -1 : 1), initPosition.y);
        while (!JumpTowardsV2Knockback(knockbackV2, 1))
        {
            yield return null;
        }



        // At zero HP a runaway unit rises and sets runAwayStep 1; otherwise it stays down with
        // PlayDamage1_3. Living units rise.
        if (CurrentHP == 0)
        {
            if (toDoRunAway)
            {
                PlayRise();
                runAwayStep = 1;
            }
            else
            {
                PlayDamage1_3();
            }
        }
        else
        {
            PlayRise();
        }

        KnockbackIng = false;

    }

}
