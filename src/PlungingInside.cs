/*
 * Makes the player invulnerable for a fixed time when Summon is called and the 30-second cooldown
 * (slot 12) is ready. Init must run first because it picks the variant. With jln the effect lasts
 * 3.5 seconds and also places a pooled object on the platform below; otherwise it lasts 2 seconds.
 * The icon switches to its ending animation half a second before invulnerability ends.
 */
using System.Collections;
using UnityEngine;

public class PlungingInside : MonoBehaviour
{
    [SerializeField] private AudioClip[] se;

    [SerializeField] private Animator animator;

    private Unit player;

    private float dur = 3.5f;

    private bool jln;

    [SerializeField] private SimpleObjectPooler ansPooler;
    private GameObject ansGo;

    private bool spellEnable = true;

    private PlayerCD jj1cd;
    private float cd;

    private WaitForSeconds wfsSpellCD;

    private void OnEnable()
    {
        PlayerControl.onCooldownChange += CooldownChange;
    }

    private void OnDisable()
    {
        PlayerControl.onCooldownChange -= CooldownChange;
    }

    private void CooldownChange(int i)
    {
        cd = cd * i * 0.01f;
        wfsSpellCD = new WaitForSeconds(cd);
    }

    public void Init(bool _jln)
    {
        jj1cd = Singleton<SliderPlayer>.Instance.GetPlayerCD(12);
        cd = 30;
        wfsSpellCD = new WaitForSeconds(cd);
        jln = _jln;
        dur = _jln ? 3.5f : 2;
    }

    /// <summary>
    /// Returns true and does nothing while on cooldown; returns false once the effect has started.
    /// </summary>
    public bool Summon(Unit unit)
    {
        if (!spellEnable)
            return true;
        StartCoroutine(SpellCD());
        jj1cd.MortalStrike(cd);
        if (jln)
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(se[1], transform.position);
            RaycastHit2D _raycast0 = Physics2D.Raycast(transform.position, Vector2.down, 15, 1 << LayerMask.NameToLayer("Platforms"));
            ansGo = ansPooler.GetPooledGameObject();
            float f = Singleton<CameraController>.Instance.GetPosition().x;
            // The object goes two units behind the player on x, kept within 10 units of the
            // camera: camera x 50 and player x 63 give 61, which is clamped to 60.
            ansGo.transform.position = new Vector2(Mathf.Clamp(transform.position.x - 2, f - 10, f + 10), _raycast0.point.y);
            ansGo.SetActive(true);
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(se[0], transform.position);
        }
        Singleton<FloatImg>.Instance.FloatNumber(transform.position, -2);

        animator.Play("on");
        // The unit is stored so InvulnerableFalse turns invulnerability off on the same unit
        // later.
        player = unit;
        player.InvulnerableOn3();
        StartCoroutine(InvulnerableFalse(dur));
        // Runs 0.5 seconds early: after 3.0 seconds for the 3.5-second variant and after 1.5 for
        // the 2-second one.
        StartCoroutine(InvulnerableIcon(dur - 0.5f));
        return false;
    }

    private IEnumerator InvulnerableFalse(float dur)
    {
        yield return new WaitForSeconds(dur);
        // Only the jln variant spawned ansGo, so only that variant hides it.
        if (jln)
            ansGo.SetActive(false);
        player.InvulnerableOff3();
    }

    private IEnumerator InvulnerableIcon(float dur)
    {
        yield return new WaitForSeconds(dur);
        animator.Play("onEnd");
    }

    protected IEnumerator SpellCD()
    {
        spellEnable = false;
        yield return wfsSpellCD;
        spellEnable = true;
    }
}
