/*
 * A stand whose animation events fire gunnerBullet from one of two muzzle points, or in a
 * 1.5-second burst started by AnimSpell1. Once BulletMEnable has run, the first shot each time the
 * cooldown is ready becomes a single gunnerBulletM shot. SpellCD then blocks the heavy shot for
 * spellAirCD seconds, and player CD slot 9 displays that cooldown.
 */
using System.Collections;
using UnityEngine;

public class StandHGreen : PlayerStand
{
    [SerializeField]
    private Kakyoin kakyoin;
    [SerializeField]
    private GunnerVelocityDmg gunnerBullet;
    [SerializeField]
    private GunnerVelocityDmg gunnerBulletM;
    [SerializeField]
    private Transform[] AttackTransform;

    private bool bulletM;
    private bool spellEnable = true;

    private readonly WaitForSeconds waitForDelayFill = new WaitForSeconds(0.05f);
    private PlayerCD playerCDsAir;
    private float spellAirCD;
    private WaitForSeconds wfsSpellCD;

    /// <summary>
    /// Example with atk 10: 5 per normal bullet and 15 per heavy bullet.
    /// </summary>
    public void SetDmg(float atk)
    {
        gunnerBullet.Init(Mathf.RoundToInt(atk * 0.5f));
        gunnerBulletM.Init(Mathf.RoundToInt(atk * 1.5f));
    }

    public void BulletMEnable()
    {
        // Must run before hgFire takes the heavy path, because that path uses playerCDsAir and
        // wfsSpellCD, which are set here.
        playerCDsAir = Singleton<SliderPlayer>.Instance.GetPlayerCD(9);
        spellAirCD = 2f;
        wfsSpellCD = new WaitForSeconds(spellAirCD);
        bulletM = true;
    }
    public void BulletMCooldownReduction(int cd)
    {
        // cd is a percent of the current value, so 50 turns 2 seconds into 1; a new WaitForSeconds
        // is built because the cached one keeps its old time.
        spellAirCD = spellAirCD * cd * 0.01f;
        wfsSpellCD = new WaitForSeconds(spellAirCD);
    }

    public void AnimAttack(int i)
    {
        if (i == 0)
        {
            hgFire(0);
        }
        else if (i == 1)
        {
            hgFire(1);
        }
    }

    private void AnimSpell1()
    {
        gunnerBullet.transform.position = AttackTransform[0].position;
        StartCoroutine(FlickerSpriteRenderer(1.5f));
    }
    public IEnumerator FlickerSpriteRenderer(float dur)
    {
        float flickerStop = Time.time + dur;

        // Each shot is followed by a 0.05 s wait, so the 1.5-second burst fires roughly 30 shots.
        while (Time.time < flickerStop)
        {
            hgFire(2);
            yield return waitForDelayFill;
            hgFire(2);
            yield return waitForDelayFill;
        }
        // Resets the random spread left by type 2 shots so later muzzle shots fire straight.
        gunnerBullet.shootAngle = 0;
        yield break;
    }

    private void hgFire(int type)
    {
        // Whenever its cooldown is ready, the heavy shot takes priority over every type, including
        // burst shots.
        if (bulletM && spellEnable)
        {
            StartCoroutine(SpellCD());
            playerCDsAir.MortalStrike(spellAirCD);
            gunnerBulletM.Fire(kakyoin.isFacingRight);
        }
        else if (type == 0)
        {
            gunnerBullet.transform.position = AttackTransform[0].position;
            gunnerBullet.Fire(kakyoin.isFacingRight);
        }
        else if (type == 1)
        {
            gunnerBullet.transform.position = AttackTransform[1].position;
            gunnerBullet.Fire(kakyoin.isFacingRight);
        }
        else if (type == 2)
        {
            // The integer overload excludes the maximum, so the spread runs from -5 to 4.
            gunnerBullet.shootAngle = Random.Range(-5, 5);
            gunnerBullet.Fire(kakyoin.isFacingRight);
        }
    }
    protected IEnumerator SpellCD()
    {
        spellEnable = false;
        yield return wfsSpellCD;
        spellEnable = true;
    }
}
