/*
 * Runs a boss that attacks in a fixed cycle. AutoDecision plays its next pattern and tells the
 * companion AISansAttacker to play the matching one, and the attacker spawns the projectiles.
 * Damage first drains a mana pool through BossMP: while any mana remains, each hit is absorbed and
 * makes the boss dodge, and only an empty pool lets Damageable return true. moving and missAnim
 * are shared between Damageable and UpdateAction: a dodge starts the move and, when missAnim is
 * on, fades the idle sprite, and arrival restores both.
 */
using System;
using UnityEngine;

public class AISans: AI
{
    [Header("AISans")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private BossMP bossMP;
    [SerializeField] private AISansAttacker aISansAttacker;
    [SerializeField] private GameObject[] warningSpear;
    [SerializeField] private GunnerVelocity gunnerSpearSpell1;
    [SerializeField] private SpriteRenderer idleSpriteRenderer;
    [SerializeField] private SpriteRenderer missSpriteRenderer;
    [SerializeField] private Sprite[] missSprites;
    /// <summary>
    /// Set when a dodge starts and cleared on arrival. Further hits during a dodge still drain mana
    /// but do not start another move.
    /// </summary>
    private bool moving;
    /// <summary>
    /// When on, dodges hide the idle sprite and show a random miss sprite.
    /// </summary>
    private bool missAnim;
    private DamagerTriggerDot damagerTriggerDot;

    protected void OnEnable()
    {
        LevelManager.onLose += Victory;
    }

    protected void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }
    
    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(32));
        bossMP.SetMpSlider(Singleton<SliderBoss>.Instance.InitMpSlider());
        // The mana cap scales with the boss HP multiplier: 1.5 gives 1500, and any fractional
        // result is truncated by the int cast.
        bossMP.SetMaxMpMax((int)(TempData.GetBossHPMultiply() * 1000f));
    }

    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // Starting from -1, the first pattern is 5. After that the cycle runs 1, 2, 3, 4, 0 and
        // back to 1, and 5 or any unlisted value also leads to 1.
        if (actionSelect == -1)
        {
            actionSelect = 5;
        }
        else if (actionSelect == 1)
        {
            actionSelect = 2;
        }
        else if (actionSelect == 2)
        {
            actionSelect = 3;
        }
        else if (actionSelect == 3)
        {
            actionSelect = 4;
        }
        else if (actionSelect == 4)
        {
            actionSelect = 0;
        }
        else
        {
            actionSelect = 1;
        }
        if (actionSelect == 0)
        {
            PlayAttack();
            aISansAttacker.PlayAnim(0);
        }
        else if (actionSelect == 1)
        {
            PlayMoveAttack();
            aISansAttacker.PlayAnim(1);
        }
        else if (actionSelect == 2)
        {
            PlayJumpAttack();
            aISansAttacker.PlayAnim(2);
        }
        else if (actionSelect == 3)
        {
            PlayJumpJump();
            aISansAttacker.PlayAnim(3);
        }
        else if (actionSelect == 4)
        {
            // Pattern 4 is played by the boss alone; the attacker gets no call for it.
            PlaySpell();
        }
        else if (actionSelect == 5)
        {
            PlaySpell1();
            aISansAttacker.PlayAnim(5);
        }
    }

    public override void UpdateAction()
    {
        // Ends the dodge on arrival; move is the only action UpdateAction handles.
        if (currentAction == Action.move && StraightTowardsV2(actionPoint, 1f))
        {
            if (missAnim)
            {
                idleSpriteRenderer.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
                missSpriteRenderer.sprite = missSprites[0];
            }
            currentAction = Action.none;
            moving = false;
        }
    }

    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        if (CurrentHP <= 0)
        {
            return false;
        }
        // Switches the idle animation to its second state once, the first time a hit is checked
        // with HP below 35%.
        if (currentState == 0 && HpLessThan(0.35f))
        {
            currentState = 1;
            idleSpriteRenderer.gameObject.GetComponent<Animator>().SetFloat("state", 1f);
        }
        // While mana remains, the hit costs mana equal to its damage and the method returns false,
        // so HP is untouched. FloatNumber is passed -1 rather than the damage.
        if (bossMP.GetCurrentMP() > 0)
        {
            bossMP.UpdataMP(-1 * damage);
            Singleton<FloatImg>.Instance.FloatNumber(base.transform.position, -1);
            if (!moving)
            {
                moving = true;
                if (missAnim)
                {
                    // Alpha 0 hides the idle sprite. Range(1, 4) picks miss sprite 1, 2 or 3,
                    // leaving index 0 as the resting sprite that UpdateAction restores.
                    idleSpriteRenderer.color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
                    missSpriteRenderer.sprite = missSprites[UnityEngine.Random.Range(1, 4)];
                }
                // Picks the dodge direction. A target more than 5 away in X gets the target-based
                // move with offset 2 or 3. Otherwise, the boss shifts by 2 or 3 when it is right
                // of x 12.5, and by -4 or -3 when it is left of it, since integer Random.Range
                // excludes its upper bound.
                if (DistanceAbsX(AlertTarget.transform.position) > 5f)
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.alertTarget, Action.none, Target.self, UnityEngine.Random.Range(2, 4), Target.self, 0f, 0, Action.move);
                }
                else if (base.transform.position.x > 12.5f)
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, UnityEngine.Random.Range(2, 4), Target.self, 0f, 0, Action.move);
                }
                else
                {
                    ActionMoveTowardsTargetOffsetBoss(Target.none, Action.none, Target.self, UnityEngine.Random.Range(-4, -2), Target.self, 0f, 0, Action.move);
                }
            }
            return false;
        }
        return true;
    }

    private void AnimSpell1Sprite()
    {
        // Hands the base class the idle renderer as spriteRenderer and turns on the miss sprites.
        spriteRenderer = idleSpriteRenderer;
        missAnim = true;
    }

    private void AnimMissAnimOn()
    {
        missAnim = true;
    }

    private void AnimMissAnimOff()
    {
        missAnim = false;
    }

    /// <summary>
    /// Each pull moves the player toward a fixed line with strength 50. Bottom and top keep the
    /// target's X and use y 4 or 12.5; left and right keep its Y and use x 1 or 24.
    /// </summary>
    private void AnimPullBottom()
    {
        PlayPullSe();
        PlayerPull(1, new Vector2(AlertTarget.transform.position.x, 4f), 50f);
    }

    private void AnimPullTop()
    {
        PlayPullSe();
        PlayerPull(1, new Vector2(AlertTarget.transform.position.x, 12.5f), 50f);
    }

    private void AnimPullLeft()
    {
        PlayPullSe();
        PlayerPull(1, new Vector2(1f, AlertTarget.transform.position.y), 50f);
    }

    private void AnimPullRight()
    {
        PlayPullSe();
        PlayerPull(1, new Vector2(24f, AlertTarget.transform.position.y), 50f);
    }

    private void PlayPullSe()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], base.transform.position);
    }

    private void AnimWarningLeft()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[2], base.transform.position);
        // Warnings reuse preplaced spear objects: the left one has a fixed spot, and the bottom
        // one follows the target's X at y 3.5.
        warningSpear[0].transform.position = new Vector2(1f, 8f);
        warningSpear[0].SetActive(true);
    }

    private void AnimWarningBottom()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[2], base.transform.position);
        warningSpear[1].transform.position = new Vector2(AlertTarget.transform.position.x, 3.5f);
        warningSpear[1].SetActive(true);
    }

    private void AnimSpell1Fire()
    {
        PlayPullSe();
        gunnerSpearSpell1.transform.position = new Vector2(10f, 15f);
        gunnerSpearSpell1.Fire(true);
    }
    
    public override void BossIntroEnter()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(240);
        PlayIntro();
        aISansAttacker.PlayAnim(6);
    }

    private void Victory()
    {
        currentAction = Action.none;
        PlayVictory();
    }

    /// <summary>
    /// Stops mana regeneration once the boss is dead.
    /// </summary>
    public override void Deathrattle()
    {
        LevelManager.onVictory?.Invoke();
        bossMP.SetRegening(false);
    }
}
