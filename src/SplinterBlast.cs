/*
 * A Weapon that fires a GunnerVelocityDmg shot at a target found within 15 units, checking every
 * 0.1 seconds with a 3-second cooldown (slot 16). Damage equals attack, rounded.
 */
using System.Collections;
using UnityEngine;

public class SplinterBlast : Weapon
{
    [SerializeField] private GunnerVelocityDmg gunnerVelocity;

    [SerializeField] private LayerMask TargetLayerMask;

    private Collider2D _raycast;

    protected override void SetDmg(float atk)
    {
        gunnerVelocity.Init(Mathf.RoundToInt(atk * 1));
    }

    public void Init(float _upgradeAtk)
    {
        jj1cd = Singleton<SliderPlayer>.Instance.GetPlayerCD(16);
        cd = 3;
        wfsSpellCD = new WaitForSeconds(cd);
        SetDmg(_upgradeAtk);
        coroutine = StartCoroutine(Fire());
    }

    private IEnumerator Fire()
    {
        _raycast = Physics2D.OverlapCircle(transform.position, 15, TargetLayerMask);
        if (spellEnable && _raycast)
        {
            StartCoroutine(SpellCD());
            jj1cd.MortalStrike(cd);
            // Always passes true for direction, where Shockwave passes the player's facing.
            gunnerVelocity.Fire(true, _raycast.transform);
        }
        yield return wfs01f;
        coroutine = StartCoroutine(Fire());
    }
}
