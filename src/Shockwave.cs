/*
 * A Weapon that fires a GunnerVelocityDmg shot toward a target found within 15 units, in the
 * player's facing direction. It checks every 0.1 seconds and waits a 5-second cooldown (slot 17)
 * after each shot.
 */
using System.Collections;
using UnityEngine;

public class Shockwave : Weapon
{
    [SerializeField] private LayerMask TargetLayerMask;

    private Collider2D _raycast;

    [SerializeField] private GunnerVelocityDmg gunnerVelocity;

    private Unit player;

    protected override void SetDmg(float atk)
    {
        // Damage is twice attack, rounded, and is pushed into the shot component instead of being
        // stored here.
        gunnerVelocity.Init(Mathf.RoundToInt(atk * 2));
    }

    public void Init(Unit _player, float _upgradeAtk)
    {
        jj1cd = Singleton<SliderPlayer>.Instance.GetPlayerCD(17);
        cd = 5;
        wfsSpellCD = new WaitForSeconds(cd);
        player = _player;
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
            gunnerVelocity.Fire(player.isFacingRight, _raycast.transform);
        }
        yield return wfs01f;
        // Keeping the newest handle lets Weapon.PlayerDeath stop the polling chain.
        coroutine = StartCoroutine(Fire());
    }
}
