/*
 * Runs a boss that teleports between fixed arena points and summons helper units. AutoDecision
 * sets actionSelect and always starts PlayMove: the value is 0 when the spell condition is met, 1
 * on the next turn, then 2 until the spell comes round again. The Anim* methods read that same
 * actionSelect to place a warning marker, move the boss, and start the matching attack.
 * AnimMoveTips must run before AnimMoveMove for choice 1, because it stores the target-relative
 * point that the move then uses. Helpers are parented under summonParent so Deathrattle can
 * disable them together, and Victory runs when LevelManager.onLose fires.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class AIJudgement : AI
{
    /// <summary>
    /// Fixed world points: attackV2 is the boss's spot for the stationary attack, attackSummonV2 is
    /// where summon[4] and the helper AIs appear, jumpAttackV2 is the jump-attack spot, and outP is
    /// where AnimMoveOut parks the boss.
    /// </summary>
    readonly Vector2 attackV2 = new(12.5f, 11f);
    readonly Vector2 attackSummonV2 = new(20f, 4f);
    /// <summary>
    /// Six spots used for both the warning markers and the gunnerSummon volley; the loops below
    /// index 0 to 5, so this array needs at least six entries.
    /// </summary>
    readonly Vector2[] candleV2 = { new(2f, 4f), new(4f, 4f), new(6f, 4f), new(19f, 4f), new(21f, 4f), new(23f, 4f) };
    readonly Vector2 jumpAttackV2 = new(12.5f, 9f);
    readonly Vector2 outP = new(12.5f, 25f);

    [Header("Judgement")]
    [SerializeField] AudioClip[] bossSE;
    [SerializeField] Transform summonParent;
    [SerializeField] GameObject[] summon;
    [SerializeField] Damager moveAttackDamager;

    /// <summary>
    /// Written by AnimMoveTips as (target x + 2, target y) and read by AnimMoveMove, so the boss
    /// lands where the marker was shown.
    /// </summary>
    Vector2 moveAttackV2;

    [SerializeField] GunnerSummon gunnerSummon;

    void OnEnable()
    {
        // Removing the handler in OnDisable keeps a disabled boss from playing Victory on onLose.
        LevelManager.onLose += Victory;
    }
    void OnDisable()
    {
        LevelManager.onLose -= Victory;
    }
    protected override void Upgrade()
    {
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(11));
        GetCharID();

        wfsSpellCD = new WaitForSeconds(15f);

        ThirdUpgradeBasic(0.8f);
        SetMoveSpeed(8);
        // With thirdArcAtk 30 the move-attack damager deals 15.
        moveAttackDamager.SetDmg(Mathf.RoundToInt(thirdArcAtk * 0.5f));
    }
    public override void AutoDecision()
    {
        if (!DecAction)     //判断此角色可否动作
        {
            return;
        }

        if (currentState == 0)
        {
            currentState = 1;
            SetFloatState(1f);
        }

        // SpellCD starts on the same turn the spell is chosen; after it the sequence is 1, then 2
        // on every later turn until spellEnable holds again.
        if (spellEnable)            //开启必杀条件
        {
            StartCoroutine(SpellCD());
            actionSelect = 0;
        }
        else if (actionSelect == 0)
        {
            actionSelect = 1;
        }
        else
        {
            actionSelect = 2;
        }

        // All three branches start the same move animation; the choice only matters to the Anim*
        // methods that read actionSelect afterwards.
        if (actionSelect == 0)
        {
            PlayMove();                     //AI原地连接攻击
            return;
        }
        else if (actionSelect == 1)     //移动攻击
        {
            PlayMove();
            return;
        }
        else if (actionSelect == 2)   //跳墙攻击
        {
            PlayMove();
        }
    }
    void AnimMoveOut()
    {
        transform.position = outP;
    }
    void AnimMoveTips()
    {
        if(actionSelect == 0)
        {
            // summon[3] is the marker spawned where the boss is about to appear.
            Instantiate(summon[3], attackV2, Quaternion.identity);
        }
        else if (actionSelect == 1)
        {
            moveAttackV2 = new Vector2(AlertTarget.transform.position.x + 2, AlertTarget.transform.position.y);
            Instantiate(summon[3], moveAttackV2, Quaternion.identity);
        }
        else if (actionSelect == 2)
        {
            Instantiate(summon[3], jumpAttackV2, Quaternion.identity);
        }
    }
    void AnimMoveMove()
    {
        if (actionSelect == 0)
        {
            transform.position = attackV2;
        }
        else if (actionSelect == 1)
        {
            transform.position = moveAttackV2;
            LookAtTarget(AlertTarget);
        }
        else if (actionSelect == 2)
        {
            transform.position = jumpAttackV2;
        }
    }
    void AnimMoveEnd()
    {
        if (actionSelect == 0)
        {
            PlayAttack();
        }
        else if (actionSelect == 1)
        {
            PlayMoveAttack();
        }
        else if (actionSelect == 2)
        {
            PlayJumpAttack();
        }
    }
    void AnimAttack()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[3]);
        Instantiate(summon[4], attackSummonV2, Quaternion.identity);
    }
    int summonID;
    void AnimAttackSummon()
    {
        // The reset happens before the call, so helper indices cycle 0, 1, 2, 0, ... and SummonAI
        // never receives 3.
        if (summonID == 3)
        {
            summonID = 0;
        }
        SummonAI(summonID);
        summonID++;
    }
    AI mimic;
    AI sister;
    AI avdol;
    void SummonAI(int i)
    {
        if (i == 0)
        {
            GameObject ai = Instantiate(summon[0], attackSummonV2, Quaternion.identity);
            // Parenting under summonParent is what lets Deathrattle hide every helper with one
            // SetActive call.
            ai.transform.parent = summonParent;
            mimic = ai.GetComponent<AI>();
            mimic.Rebirth();
        }
        else if (i == 1)
        {
            GameObject ai = Instantiate(summon[1], attackSummonV2, Quaternion.identity);
            ai.transform.parent = summonParent;
            sister = ai.GetComponent<AI>();
            sister.Rebirth();
        }
        else if (i == 2)
        {
            GameObject ai = Instantiate(summon[2], attackSummonV2, Quaternion.identity);
            ai.transform.parent = summonParent;
            avdol = ai.GetComponent<AI>();
            avdol.Rebirth();
        }
    }
    void AnimClearIgnoreList()
    {
        moveAttackDamager.ClearIgnoreList();
    }
    void AnimJumpAttackTips()
    {
        for (int i = 0; i < 6; i++)
        {
            Instantiate(summon[3], candleV2[i], Quaternion.identity);
        }
    }
    void AnimJumpAttackSummon()
    {
        for (int i = 0; i < 6; i++)
        {
            // The single gunnerSummon is moved to each candle spot and fired there, giving one
            // shot per spot.
            gunnerSummon.transform.position = candleV2[i];
            gunnerSummon.Fire();
        }
    }
    public override void BossIntroEnter()
    {
        // charID 3 gets bossSE[1] (played with a 6.2 second argument) and dialogue 81; any other
        // charID gets bossSE[0] and dialogue 80.
        if(charID == 3)
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSEwfs(bossSE[1], 6.2f);
            Singleton<DialogueBox>.Instance.StartDialogue(81);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
            Singleton<DialogueBox>.Instance.StartDialogue(80);
        }
        
        PlayIntro();
    }
    void Victory()
    {
        PlayVictory();
    }
    public override void Deathrattle()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
        // Helpers and gunner output are cleared before onVictory is raised.
        summonParent.gameObject.SetActive(false);
        gunnerSummon.ListActiveFalse();
        LevelManager.onVictory?.Invoke();
    }
}
