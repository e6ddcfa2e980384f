/*
 * Runs a stationary boss that does nothing until BossIntroEnter plays its intro and clears sleep.
 * After that, each decision advances actionSelect through the fixed cycle 2, 1, 3, 0. Each step
 * opens the eye or the mouth, spawns art at that attack's anchor where needed, and starts the
 * matching animation. The Anim callbacks fire the configured gunners and close the mouth or reopen
 * the eye again. Independently, every UpdateAction slides the two pupils toward one of three
 * position pairs. The pair is chosen by where the target stands relative to edges computed from
 * the spawn point in Start.
 */
using UnityEngine;

public class AIHighPriestess1 : AI
{
    [Header("HighPriestess")]
    [SerializeField] private AudioClip[] bossSE;
    [SerializeField] private GameObject art;
    [SerializeField] private GunnerVelocityDmg attackGunner;
    [SerializeField] private Transform attackArtP;
    public Transform moveAttackShootPoint;
    public Transform[] moveAttackPoints;
    [SerializeField] private GunnerVelocityDmg moveAttackGunner;
    [SerializeField] private GunnerVelocityDmg jumpAttackGunner;
    [SerializeField] private Transform jumpAttackArtP;
    [SerializeField] private GunnerVelocityDmg jumpJumpGunner;
    [SerializeField] private Transform jumpJumpArtP;
    public Animator eye;
    public Animator mouth;
    public GameObject eddy;
    public Transform[] eyeTransforms;
    bool sleep = true;
    /// <summary>
    /// Pupil targets. Indices 0 to 2 are the left pupil looking left, centre and right; indices 3
    /// to 5 are the same three for the right pupil.
    /// </summary>
    Vector2[] eyesV2 = new Vector2[6];
    /// <summary>
    /// Horizontal edges 4.5 units either side of the spawn x, used to choose which way the pupils
    /// look.
    /// </summary>
    float[] edgeX = new float[2];

    void Start()
    {
        // The positions are captured once from the spawn transform, so the pupil targets do not
        // follow the boss if it is moved later.
        EyeInit();
    }

    protected override void Upgrade()
    {
        // MaximumHP is assigned after ThirdUpgradeBasic, so 12 is the value that remains, matching
        // the slider size.
        SetHpSlider(Singleton<SliderBoss>.Instance.InitHpSlider(12));
        ThirdUpgradeBasic(1f);
        MaximumHP = 12;
        // Each damage value is thirdArcAtk times a factor, rounded. For example, thirdArcAtk 10
        // gives 15 for the 1.5 gunners and 5 for moveAttackGunner.
        attackGunner.Init(Mathf.RoundToInt(thirdArcAtk * 1.5f));
        moveAttackGunner.Init(Mathf.RoundToInt(thirdArcAtk * 0.5f));
        jumpAttackGunner.Init(Mathf.RoundToInt(thirdArcAtk * 1.5f));
        jumpJumpGunner.Init(Mathf.RoundToInt(thirdArcAtk * 1.5f));
    }

    public override void AutoDecision()
    {
        if (sleep) { return; }
        if (!DecAction) { return; }

        // The first awake decision only opens the eye. The dialogue at state 2 can therefore come
        // at the earliest on the next decision, once HpLessThan(0.99f) holds.
        if (currentState == 0)
        {
            currentState = 1;
            eye.SetTrigger("Open");
        }
        else if (currentState == 1 && HpLessThan(0.99f))
        {
            currentState = 2;
            PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
            Singleton<DialogueBox>.Instance.StartDialogue(86);
        }

        // The cycle is 2 to 1 to 3 to 0 and back to 2. Any value other than 1, 2 or 3 falls to the
        // last branch and becomes 2.
        if(actionSelect == 2)
        {
            actionSelect = 1;
        }
        else if (actionSelect == 1)
        {
            actionSelect = 3;
        }
        else if (actionSelect == 3)
        {
            actionSelect = 0;
        }
        else
        {
            actionSelect = 2;
        }

        if (actionSelect == 0)
        {
            // Only this attack shows the eddy; AnimAttack1 hides it again together with closing
            // the mouth.
            mouth.SetTrigger("Open");
            eddy.SetActive(true);
            Instantiate(art, attackArtP.position, Quaternion.identity);
            PlayAttack();
        }
        else if(actionSelect == 1)
        {
            // The move attack closes the eye here, and AnimMoveAttack1 reopens it.
            CameraShake(5f, 0.2f);

            eye.SetTrigger("Close");
            PlayMoveAttack();
        }
        else if (actionSelect == 2)
        {
            mouth.SetTrigger("Open");
            Instantiate(art, jumpAttackArtP.position, Quaternion.identity);
            PlayJumpAttack();
        }
        else if (actionSelect == 3)
        {
            mouth.SetTrigger("Open");
            Instantiate(art, jumpJumpArtP.position, Quaternion.identity);
            PlayJumpJump();
        }
    }

    public override void UpdateAction()
    {
        Eye();
    }

    void AnimAttackFire()
    {
        // Random.Range with integers excludes the maximum, so the offset is -2, -1, 0 or 1 units
        // from the boss's x. The gunner keeps its own y.
        int offset = Random.Range(-2, 2);
        attackGunner.transform.position = new Vector2(transform.position.x + offset, attackGunner.transform.position.y);
        attackGunner.Fire(true);
    }

    void AnimAttack1()
    {
        mouth.SetTrigger("Close");
        eddy.SetActive(false);
    }


    void AnimMoveAttackShoot()
    {
        // Here the offset ranges from -2 to 2.
        int offset = Random.Range(-2, 3);
        moveAttackShootPoint.position = new Vector2(transform.position.x + offset, moveAttackShootPoint.position.y);

        // A single gunner is reused by moving it to each point in turn and firing, which gives one
        // shot per entry in moveAttackPoints.
        for (int i = 0; i < moveAttackPoints.Length; i++)
        {
            moveAttackGunner.transform.position = moveAttackPoints[i].position;
            moveAttackGunner.Fire(true);
        }
    }

    void AnimMoveAttack1()
    {
        eye.SetTrigger("Open");
    }

    void AnimJumpAttackShoot()
    {
        jumpAttackGunner.Fire(true);
    }

    void AnimJumpAttack1()
    {
        mouth.SetTrigger("Close");
    }

    void AnimJumpJumpFire()
    {
        // This is the only shot that is given a target transform, so it is aimed at the current
        // AlertTarget.
        jumpJumpGunner.Fire(true, AlertTarget.transform);
    }

    void AnimJumpJump1()
    {
        mouth.SetTrigger("Close");
    }

    public override void BossIntroEnter()
    {

        PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
        Singleton<DialogueBox>.Instance.StartDialogue(85);

        PlayIntro();
        // Until this runs, both AutoDecision and Eye return at once.
        sleep = false;
    }

    public override void Deathrattle()
    {
        // The eddy is hidden on death as well, since death may come before AnimAttack1 has turned
        // it off.
        eddy.SetActive(false);

        eye.SetTrigger("Death");
        mouth.SetTrigger("Death");

        LevelManager.onVictory?.Invoke();
    }

    void EyeInit()
    {
        eyesV2[0] = new Vector2(this.transform.position.x - 3, this.transform.position.y + 1.575f);
        eyesV2[1] = new Vector2(this.transform.position.x - 2.5f, this.transform.position.y + 1.5f);
        eyesV2[2] = new Vector2(this.transform.position.x - 1.75f, this.transform.position.y + 1.575f);
        eyesV2[3] = new Vector2(this.transform.position.x + 1.75f, this.transform.position.y + 1.575f);
        eyesV2[4] = new Vector2(this.transform.position.x + 2.5f, this.transform.position.y + 1.5f);
        eyesV2[5] = new Vector2(this.transform.position.x + 3, this.transform.position.y + 1.575f);

        edgeX[0] = this.transform.position.x - 4.5f;
        edgeX[1] = this.transform.position.x + 4.5f;
    }

    void Eye()
    {
        if (sleep) { return; }
        // The comparisons are strict. With spawn x 10 the edges are 5.5 and 14.5: a target at 16
        // turns the pupils to indices 2 and 5, while a target at exactly 14.5 gets the centre
        // pair, 1 and 4.
        if(AlertTarget.transform.position.x > edgeX[1])
        {
            // Moves at one unit per second, scaled by frame time so the speed does not depend on
            // frame rate.
            eyeTransforms[0].position = Vector2.MoveTowards(eyeTransforms[0].position, eyesV2[2], Time.deltaTime * 1f);
            eyeTransforms[1].position = Vector2.MoveTowards(eyeTransforms[1].position, eyesV2[5], Time.deltaTime * 1f);
        }
        else if (AlertTarget.transform.position.x > edgeX[0])
        {
            eyeTransforms[0].position = Vector2.MoveTowards(eyeTransforms[0].position, eyesV2[1], Time.deltaTime * 1f);
            eyeTransforms[1].position = Vector2.MoveTowards(eyeTransforms[1].position, eyesV2[4], Time.deltaTime * 1f);
        }
        else
        {
            eyeTransforms[0].position = Vector2.MoveTowards(eyeTransforms[0].position, eyesV2[0], Time.deltaTime * 1f);
            eyeTransforms[1].position = Vector2.MoveTowards(eyeTransforms[1].position, eyesV2[3], Time.deltaTime * 1f);
        }
    }
}
