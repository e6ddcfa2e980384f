/*
 * Lets the player shrug off a hit and run faster for three seconds, on a 20-second cooldown (slot
 * 4) set up in Start. Damageable decides each incoming hit, and while the run lasts every hit is
 * ignored. A dash effect is spawned every 0.3 seconds at the player's position during the run.
 */
using System.Collections;
using UnityEngine;

public class Runaway : MonoBehaviour
{
    [SerializeField] private AudioClip se;

    private PlayerCD jj1cd;
    private WaitForSeconds wfs = new WaitForSeconds(3);
    private readonly float runawayMult = 1.5f;

    private bool runawaying;

    private WaitForSeconds wfsEffect = new WaitForSeconds(0.3f);
    private bool runawayEffect = true;

    private bool spellEnable = true;

    private float cd;

    private WaitForSeconds wfsSpellCD;

    private void Start()
    {
        jj1cd = Singleton<SliderPlayer>.Instance.GetPlayerCD(4);
        cd = 20;
        wfsSpellCD = new WaitForSeconds(cd);
    }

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

    /// <summary>
    /// Returns false when the hit is absorbed, either during a run or by starting one, and true
    /// only when neither holds.
    /// </summary>
    public bool Damageable(Unit unit)
    {
        if (runawaying)
        {
            Singleton<FloatImg>.Instance.FloatNumber(transform.position, -1);
            return false;
        }
        if (spellEnable)
        {
            StartCoroutine(SpellCD());
            jj1cd.MortalStrike(cd);
            Singleton<FloatImg>.Instance.FloatNumber(transform.position, -1);
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(se);
            StartCoroutine(RunawayExit(unit));
            return false;
        }
        return true;
    }

    private IEnumerator RunawayExit(Unit unit)
    {
        unit.SetMoveSpeedMult(runawayMult);
        runawaying = true;
        // Both flags are raised here and lowered together after wfs, which ends the immunity
        // window and the effect loop at the same time.
        runawayEffect = true;
        StartCoroutine(Dmg(unit));
        yield return wfs;
        // Restores the speed that was changed by SetMoveSpeedMult above.
        unit.ReMoveSpeedMult();
        runawaying = false;
        runawayEffect = false;
    }

    private IEnumerator Dmg(Unit unit)
    {
        // The loop checks the flag only after each 0.3-second wait, so about ten dashes play in
        // the three seconds.
        while (runawayEffect)
        {
            Singleton<CommonEffectGunner>.Instance.Dash(transform.position, unit.isFacingRight);
            yield return wfsEffect;
        }
    }

    protected IEnumerator SpellCD()
    {
        spellEnable = false;
        yield return wfsSpellCD;
        spellEnable = true;
    }
}
