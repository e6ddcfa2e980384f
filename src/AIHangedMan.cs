/*
 * Runs a second boss that stays asleep until its partner AIHolHorse, linked through Init, reports
 * HpLess20. At that point it plays a sound and a dialogue line, starts a coroutine that plays a
 * second line five seconds later, and calls Rebirth. While awake, each decision maps the target's
 * x to one of seven fixed stations. It attacks if it already stands at that station and otherwise
 * moves there. UpdateAction records the station when the move ends, and AnimAttack uses that index
 * to place the sword. The deaths of this boss and of its partner both call DoubleKill, and victory
 * fires on the second call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIHangedMan : AI
{
    [Header("HangedMan")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] Damager damagerAttack;
    public Transform sword;
    /// <summary>
    /// Station targets in world units. Index i here pairs with index i of swordPoints, so both
    /// arrays must keep the same length and order.
    /// </summary>
    readonly Vector2[] movePoints = new Vector2[] { new Vector2(1, 10), new Vector2(4, 10), new Vector2(7, 10), new Vector2(12, 5), new Vector2(15, 5), new Vector2(20, 10), new Vector2(23, 10) };
    readonly Vector2[] swordPoints = new Vector2[] { new Vector2(1, 4), new Vector2(4, 4), new Vector2(7, 4), new Vector2(12, 4), new Vector2(15, 4), new Vector2(20, 4), new Vector2(23, 4) }; 
    bool sleep = true;
    /// <summary>
    /// Starts at -1, which never equals a found station index, so the first awake decision always
    /// moves.
    /// </summary>
    int currentPoint = -1;
    /// <summary>
    /// If the target's x is at or beyond the last threshold (24.5), no station matches and the
    /// previous value is kept.
    /// </summary>
    int playerPoint;
    AIHolHorse holHorse;
    int doubleKill;
    
    protected override void Upgrade()
    {
        ThirdUpgradeBasic(0.15f);
        damagerAttack.SetDmg(Mathf.RoundToInt(thirdArcAtk * 1f));
    }

    public void Init(AIHolHorse _holHorse)
    {
        holHorse = _holHorse;
    }

    public override void AutoDecision()
    {
        // The currentState check makes this wake-up run only once. It reads holHorse, so Init must
        // have been called before the first decision.
        if(currentState == 0 && holHorse.HpLess20())
        {
            currentState = 1;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
            Singleton<DialogueBox>.Instance.StartDialogue(311);
            StartCoroutine(BossSE1());

            sleep = false;

            Rebirth();
        }

        if (sleep) { return; }
        if (!DecAction) { return; }

        float x = AlertTarget.transform.position.x;
        
        for (int i = 0; i < movePoints.Length; i++)
        {
            // The first station whose x plus 1.5 exceeds the target's x wins. For example, target
            // x 9 fails 2.5, 5.5 and 8.5, then passes 13.5, so playerPoint is 3.
            if(x < movePoints[i].x + 1.5)
            {
                playerPoint = i;
                break;
            }
        }

        if (playerPoint == currentPoint)
        {
            PlayAttack();
        }
        else
        {
            PlayMove();
            // The station is passed both as the destination and as the action point that
            // UpdateAction steers toward.
            ActionMoveTowardsV2(movePoints[playerPoint], Action.none, movePoints[playerPoint], 0, Action.move);
        }
    }

    public override void UpdateAction()
    {
        if (currentAction == Action.move)
        {
            // Only once StraightTowardsV2 returns true is the station recorded, so an interrupted
            // move leaves currentPoint on the old station.
            if(StraightTowardsV2(actionPoint, 1.5f))
            {
                currentPoint = playerPoint;
                currentAction = Action.none;

                PlayIdle();
            }
        }
    }

    IEnumerator BossSE1()
    {
        yield return new WaitForSeconds(5f);
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        Singleton<DialogueBox>.Instance.StartDialogue(312);
    }

    void AnimAttack()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[0], transform.position);
        // An attack is only chosen when currentPoint equals a found station index, so this index
        // lies within swordPoints.
        sword.position = swordPoints[currentPoint];
    }

    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(bossSE[1], transform.position);
        DoubleKill();
    }

    /// <summary>
    /// Called once for each death of the pair. Victory fires only when the count reaches exactly 2,
    /// so any later call does nothing.
    /// </summary>
    public void DoubleKill()
    {
        doubleKill++;

        if(doubleKill == 2)
            LevelManager.onVictory?.Invoke();
    }
}
