/*
 * Spawns the projectiles for each AISans pattern. PlayAnim maps the pattern number that AISans
 * chooses to an animation, and the Anim methods fire objects from fixed points through the Gunner
 * components. The platforms and GB objects summoned here are moved by their own AISansPlatform and
 * AISansGb scripts, which are set up right after activation. The left flag alternates the side of
 * the platform pattern's GB each time it fires.
 */
using UnityEngine;

public class AISansAttacker : AI
{
    private Vector2[] attackPlatformV2 = new Vector2[]
    {
        new Vector2(27f, 5f),
        new Vector2(-2f, 7.5f)
    };

    private readonly Vector2[] attackGBV2 = new Vector2[]
    {
        new Vector2(-1f, 15f),
        new Vector2(26f, 15f)
    };

    private readonly Vector2[] moveAttackV2 = new Vector2[]
    {
        new Vector2(-1f, 0f),
        new Vector2(26f, 0f)
    };

    private readonly Vector2[] jumpAttackV2 = new Vector2[]
    {
        new Vector2(-25f, 3f),
        new Vector2(-3f, 5f)
    };

    private readonly Vector2[] jumpJumpV2 = new Vector2[]
    {
        new Vector2(-1f, 0f),
        new Vector2(26f, 0f)
    };

    [SerializeField] private AudioClip gbse;
    [SerializeField] private GunnerSummon gunnerSummonPlatform;
    [SerializeField] private GunnerSummon gunnerSummonGB;
    [SerializeField] private GunnerSummon gunnerSummonGB1;
    [SerializeField] private Animator tilemap;
    [SerializeField] private GunnerVelocity gunnerSpearMoveAttack;
    [SerializeField] private GunnerVelocity gunnerSpearJumpAttack;
    [SerializeField] private GunnerVelocity[] gunnerSpearJumpJump;
    private GameObject platform;
    private bool left;
    private GameObject spellgb1;
    private Vector2[] SpearSpell1GBV2 = new Vector2[]
    {
        new Vector2(12.5f, 15f),
        new Vector2(26f, 15f)
    };

    /// <summary>
    /// Pattern 4, and any number not listed, plays nothing; 6 is the intro.
    /// </summary>
    public void PlayAnim(int i)
    {
        if (i == 0)
        {
            PlayAttack();
            return;
        }
        if (i == 1)
        {
            PlayMoveAttack();
            return;
        }
        if (i == 2)
        {
            PlayJumpAttack();
            return;
        }
        if (i == 3)
        {
            PlayJumpJump();
            return;
        }
        if (i == 5)
        {
            PlaySpell1();
            return;
        }
        if (i == 6)
        {
            PlayIntro();
        }
    }

    private void AnimIntroMap()
    {
        tilemap.Play("On");
    }

    /// <summary>
    /// Two width-2 platforms at speed 8 travel 40 units in opposite directions from opposite spawn
    /// points. The platform field is reused and holds only the last object spawned.
    /// </summary>
    private void AnimFirePlatform()
    {
        gunnerSummonPlatform.transform.position = attackPlatformV2[0];
        platform = gunnerSummonPlatform.FireGO();
        platform.SetActive(true);
        platform.GetComponent<AISansPlatform>().MoveTo(8, 2, -40);
        gunnerSummonPlatform.transform.position = attackPlatformV2[1];
        platform = gunnerSummonPlatform.FireGO();
        platform.SetActive(true);
        platform.GetComponent<AISansPlatform>().MoveTo(8, 2, 40);
        // The GB spawns on the side named by left, and AISansGb.MoveTo picks a target height on
        // that same side. Flipping left afterwards alternates the side on each firing.
        gunnerSummonGB.transform.position = attackGBV2[left ? 0 : 1];
        PersistentSingleton<SoundManager>.Instance.PlaySE(gbse, gunnerSummonGB.transform.position);
        platform = gunnerSummonGB.FireGO();
        platform.SetActive(true);
        platform.GetComponent<AISansGb>().MoveTo(left);
        left = !left;
    }

    private void AnimMoveAttackFire()
    {
        // One spear gunner is moved and fired twice, so spears leave both ends at once, facing
        // opposite ways.
        gunnerSpearMoveAttack.transform.position = moveAttackV2[0];
        gunnerSpearMoveAttack.Fire(true);
        gunnerSpearMoveAttack.transform.position = moveAttackV2[1];
        gunnerSpearMoveAttack.Fire(false);
    }

    private void AnimJumpAttackFire()
    {
        gunnerSpearJumpAttack.transform.position = jumpAttackV2[0];
        gunnerSpearJumpAttack.Fire(true);
    }

    private void AnimJumpAttackPlatform()
    {
        // The jump-attack platform is faster and wider than the platform pattern's: speed 12 and
        // width 4, moving 40 along X.
        gunnerSummonPlatform.transform.position = jumpAttackV2[1];
        platform = gunnerSummonPlatform.FireGO();
        platform.SetActive(true);
        platform.GetComponent<AISansPlatform>().MoveTo(12, 4, 40);
    }

    private void AnimJumpJump()
    {
        // Each end has its own gunner, so both can fire at once.
        gunnerSpearJumpJump[0].transform.position = jumpJumpV2[0];
        gunnerSpearJumpJump[0].Fire(true);
        gunnerSpearJumpJump[1].transform.position = jumpJumpV2[1];
        gunnerSpearJumpJump[1].Fire(false);
    }

    private void AnimSpell1GB()
    {
        // Seven GBs start at the same point, and each picks a random X inside its own 2-unit band,
        // all at y 11. The bands are spaced 3.5 apart, from 1.5 to 3.5 up to 22.5 to 24.5, so one
        // GB lands in every band.
        gunnerSummonGB1.transform.position = SpearSpell1GBV2[0];
        PersistentSingleton<SoundManager>.Instance.PlaySE(gbse, gunnerSummonGB1.transform.position);
        spellgb1 = gunnerSummonGB1.FireGO();
        spellgb1.SetActive(true);
        spellgb1.GetComponent<AISansGb>().MoveTo1(new Vector2(Random.Range(1.5f, 3.5f), 11f));
        spellgb1 = gunnerSummonGB1.FireGO();
        spellgb1.SetActive(true);
        spellgb1.GetComponent<AISansGb>().MoveTo1(new Vector2(Random.Range(5f, 7f), 11f));
        spellgb1 = gunnerSummonGB1.FireGO();
        spellgb1.SetActive(true);
        spellgb1.GetComponent<AISansGb>().MoveTo1(new Vector2(Random.Range(8.5f, 10.5f), 11f));
        spellgb1 = gunnerSummonGB1.FireGO();
        spellgb1.SetActive(true);
        spellgb1.GetComponent<AISansGb>().MoveTo1(new Vector2(Random.Range(12f, 14f), 11f));
        spellgb1 = gunnerSummonGB1.FireGO();
        spellgb1.SetActive(true);
        spellgb1.GetComponent<AISansGb>().MoveTo1(new Vector2(Random.Range(15.5f, 17.5f), 11f));
        spellgb1 = gunnerSummonGB1.FireGO();
        spellgb1.SetActive(true);
        spellgb1.GetComponent<AISansGb>().MoveTo1(new Vector2(Random.Range(19f, 21f), 11f));
        spellgb1 = gunnerSummonGB1.FireGO();
        spellgb1.SetActive(true);
        spellgb1.GetComponent<AISansGb>().MoveTo1(new Vector2(Random.Range(22.5f, 24.5f), 11f));
    }

    public void AnimIntroBgm()
    {
        PersistentSingleton<SoundManager>.Instance.PlayBGM("MEGALOVANIA");
    }
}
