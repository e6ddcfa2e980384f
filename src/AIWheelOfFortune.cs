/*
 * Boss that alternates moving across the arena with attacks, switching between a gunfire attack
 * and a spell on alternate turns. Below half health it enters state 1, which allows extra shots in
 * AnimAttackFire and the second oil gunner in AnimSpellOil. Each move goes to the end point on the
 * other side of the middle; the AnimMove1 animation event starts it and UpdateAction finishes it.
 */
using UnityEngine;

public class AIWheelOfFortune : AI
{
    [Header("WheelOfFortune")]
    [SerializeField] AudioClip[] bossSE;
    [SerializeField] GunnerVelocity gunnerBullet;
    [SerializeField] GunnerVelocity gunnerOil;
    [SerializeField] GunnerVelocity gunnerOil1;

    bool attack0 = true;
    /// <summary>
    /// Left end, middle and right end; the middle x of 12.5 decides which end is the opposite one.
    /// </summary>
    Vector2[] moveV2 = new Vector2[3] { new Vector2(1, 4), new Vector2(12.5f, 4), new Vector2(24, 4) };

    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(8));
        ThirdUpgradeBasic();
    }

    public override void AutoDecision()
    {
        if (!DecAction)
        {
            return;
        }
        // State rises to 1 once and is never lowered here.
        if (HpLessThan(0.5f) && currentState == 0)
        {
            currentState = 1;
        }
        // Every other decision is a move (0), and attack0 alternates the turns in between;
        // starting from 0 the order is attack, move, spell, move, attack.
        if (actionSelect == 0)
        {
            if (attack0)
            {
                actionSelect = 1;
            }
            else
            {
                actionSelect = 2;
            }
            attack0 = !attack0;
        }
        else
        {
            actionSelect = 0;
        }
        if (actionSelect == 0)
        {
            // For example, at x 20 the boss faces the left end (1, 4), and at x 5 it faces the
            // right end (24, 4).
            if (transform.position.x > moveV2[1].x)
            {
                LookAtVector2(moveV2[0]);
            }
            else
            {
                LookAtVector2(moveV2[2]);
            }
            PlayMove_1();
        }
        else if (actionSelect == 1)
        {
            LookAtTarget(AlertTarget);
            SetTriggerAttack();
        }
        else if (actionSelect == 2)
        {
            SetTriggerSpell();
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.move)
        {
            if (StraightTowardsV2(actionPoint, 1f, 0))
            {
                ActionToIdle();
            }
        }
    }

    void AnimMove1()
    {
        if(transform.position.x > moveV2[1].x)
        {
            ActionMoveTowardsV2(moveV2[0],Action.move, moveV2[0], 0, Action.move);
        }
        else
        {
            ActionMoveTowardsV2(moveV2[2], Action.move, moveV2[2], 0, Action.move);
        }
    }

    void AnimMove()
    {     
        gunnerOil.Fire(isFacingRight, null);
    }

    void AnimAttackFire(int i)
    {
        // Fires only when the event's index is at most currentState; in state 0 only index 0
        // fires, and in state 1 index 1 fires as well.
        if (i <= currentState)
        {
            gunnerBullet.Fire(isFacingRight, null);
        }
    }

    void AnimSpell()
    {
        // Ignites every active Combustible found in the scene at the moment of the spell.
        foreach (Combustible f in FindObjectsOfType<Combustible>())
        {
            if (f.GetComponent<Combustible>() != null)
            {
                f.Ignition();
            }
        }
    }

    void AnimSpellOil()
    {
        if (currentState == 1)
        {
            gunnerOil1.Fire(isFacingRight, null);
        }
    }

    public override void BossIntroEnter()
    {
        PlayIntro();
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(110);
    }

    public override void Deathrattle()
    {
        LevelManager.onVictory?.Invoke();
    }
}
