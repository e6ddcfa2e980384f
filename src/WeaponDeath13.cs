/*
 * WeaponDeath13 is a weapon. Init sets its slider, a two-second cooldown and its damage, then
 * starts a Fire loop that checks for a target within 15 units every wait of wfs01f. When one is
 * found and the spell is ready, the loop plays "Attack". That animation raises AnimGunner, which
 * places a pooled gunner and records its position in v2. It then raises AnimFire, which searches
 * again around v2 and fires gunnerVelocity from there at the target. The static onEffect event
 * lets any code spawn a pooled effect at a position.
 */
using System;
using System.Collections;
using UnityEngine;

public class WeaponDeath13 : Weapon
{
    [Header("WeaponDeath13")]
    public LayerMask TargetLayerMask;
    [SerializeField]
    private SimpleObjectPooler gunnerPooler;
    private GameObject go;
    [SerializeField]
    private GunnerVelocityDmg gunnerVelocity;
    private Collider2D _raycast;
    private Vector2 v2;
    private Animator anim;
    private GameObject AlertTarget;

    /// <summary>
    /// Because onEffect is static, every enabled instance receives each call and spawns its own
    /// effect.
    /// </summary>
    public static Action<Vector2> onEffect;
    [SerializeField]
    private SimpleObjectPooler poolerEffect;

    protected override void SetDmg (float atk)
    {
        gunnerVelocity.Init(Mathf.RoundToInt(atk * 1f));
    }

    public void Init (float _upgradeAtk)
    {
        jj1cd = Singleton<SliderPlayer>.Instance.GetPlayerCD(15);
        cd = 2f;
        wfsSpellCD = new WaitForSeconds(cd);
        anim = GetComponent<Animator>();
        SetDmg(_upgradeAtk);
        coroutine = StartCoroutine(Fire());
    }

    private IEnumerator Fire ()
    {
        _raycast = Physics2D.OverlapCircle(transform.position, 15f, TargetLayerMask);
        // The bool conversion uses Unity's object check, so a null or destroyed collider counts as
        // no target.
        if (spellEnable && ((bool)_raycast))
        {
            StartCoroutine(SpellCD());
            jj1cd.MortalStrike(cd);
            anim.Play("Attack");
        }
        yield return wfs01f;
        coroutine = StartCoroutine(Fire());
    }

    private void AnimGunner ()
    {
        go = gunnerPooler.GetPooledGameObject();
        v2 = transform.position;
        go.transform.position = v2;
        go.SetActive(true);
    }

    private void AnimFire ()
    {
        // v2 comes from AnimGunner, so that event must occur earlier in the clip. Without it the
        // search starts from the default (0, 0).
        _raycast = Physics2D.OverlapCircle(v2, 15f, TargetLayerMask);
        if ((bool)_raycast)
        {
            AlertTarget = _raycast.transform.gameObject;
            gunnerVelocity.transform.position = v2;
            // The stored target is the first collider the overlap returned, not necessarily the
            // nearest.
            gunnerVelocity.Fire(buff: true, AlertTarget.transform);
        }
    }

    protected override void OnEnable ()
    {
        base.OnEnable();
        onEffect += OnEffect;
    }

    protected override void OnDisable ()
    {
        base.OnDisable();
        onEffect -= OnEffect;
    }

    public void OnEffect (Vector2 v2)
    {
        GameObject pooledGameObject = poolerEffect.GetPooledGameObject();
        // The pooler can return null, and in that case no effect is shown.
        if (pooledGameObject != null)
        {
            pooledGameObject.transform.position = v2;
            pooledGameObject.SetActive(true);
        }
    }
}
