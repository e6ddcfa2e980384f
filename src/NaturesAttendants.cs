/*
 * Heals the player through HealPart(0.2f) when HpLessThan(0.8f) is true and HpMoreThan(0) shows
 * they are still alive. It then waits a 30-second cooldown (slot 14) before it can heal again. The
 * check runs every 0.1 seconds, and global cooldown changes rescale cd as a percentage.
 */
using System.Collections;
using UnityEngine;

public class NaturesAttendants : MonoBehaviour
{
    [SerializeField] private AudioClip ac;

    [SerializeField] private Animator anim;

    private Unit player;

    private PlayerCD jj1cd;
    private float cd;

    private readonly WaitForSeconds wfs01f = new WaitForSeconds(0.1f);

    private bool spellEnable = true;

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

    public void Init(Unit _player)
    {
        jj1cd = Singleton<SliderPlayer>.Instance.GetPlayerCD(14);
        cd = 30;
        wfsSpellCD = new WaitForSeconds(cd);
        player = _player;
        StartCoroutine(Fire());
    }

    private IEnumerator Fire()
    {
        // The wait comes first, so the first check happens 0.1 seconds after Init, and each pass
        // starts a new Fire.
        yield return wfs01f;
        if (spellEnable && player.HpLessThan(0.8f) && player.HpMoreThan(0))
        {
            StartCoroutine(SpellCD());
            jj1cd.MortalStrike(cd);
            PersistentSingleton<SoundManager>.Instance.PlaySE(ac, transform.position);
            anim.Play("on");
            player.HealPart(0.2f);
        }
        StartCoroutine(Fire());
    }

    protected IEnumerator SpellCD()
    {
        spellEnable = false;
        yield return wfsSpellCD;
        spellEnable = true;
    }
}
