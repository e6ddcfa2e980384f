/*
 * Base for auto-firing skills: it holds a cooldown flag toggled by SpellCD, a shared 0.1-second
 * polling wait and the cooldown length. While enabled it forwards attack changes to the
 * overridable SetDmg and rescales cd on cooldown changes. On player death it stops the coroutine
 * stored in coroutine.
 */
using System.Collections;
using UnityEngine;

public class Weapon : MonoBehaviour
{
    protected Coroutine coroutine;

    protected readonly WaitForSeconds wfs01f = new WaitForSeconds(0.1f);

    protected bool spellEnable = true;

    protected PlayerCD jj1cd;

    protected WaitForSeconds wfsSpellCD;
    protected float cd;

    protected virtual void OnEnable()
    {
        PlayerControl.onAtkChange += AtkChange;
        PlayerControl.onCooldownChange += CooldownChange;
        PlayerControl.onPlayerDeath += PlayerDeath;
    }

    protected virtual void OnDisable()
    {
        PlayerControl.onAtkChange -= AtkChange;
        PlayerControl.onCooldownChange -= CooldownChange;
        PlayerControl.onPlayerDeath -= PlayerDeath;
    }

    private void AtkChange(float f)
    {
        SetDmg(f);
    }

    protected virtual void SetDmg(float atk)
    {
    }

    private void CooldownChange(int i)
    {
        // cd 6 with i 50 becomes 3, and repeated changes compound.
        cd = cd * i * 0.01f;
        wfsSpellCD = new WaitForSeconds(cd);
    }

    private void PlayerDeath()
    {
        // Subclasses must keep coroutine pointing at their latest Fire, since each pass starts a
        // new one.
        StopCoroutine(coroutine);
    }

    protected IEnumerator SpellCD()
    {
        spellEnable = false;
        yield return wfsSpellCD;
        spellEnable = true;
    }
}
