/*
 * FlameGuard is a shield of up to four charges, one shown by each sprite. Damageable spends a
 * charge, hiding its sprite and playing a sound. It returns true, letting the hit through, only
 * when no charges are left. Spending a charge starts the Fire coroutine, which restores one charge
 * per cooldown and restarts itself until all four are back. Init must run before the first hit so
 * that jj1cd and the wait exist.
 */
using System.Collections;
using UnityEngine;

public class FlameGuard : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer[] sprites;
    [SerializeField]
    private AudioClip se;
    private WaitForSeconds wfsSpellCD;
    private PlayerCD jj1cd;
    private float cd;
    private int numberOfInstances = 4;
    private bool cding;

    private void OnEnable ()
    {
        PlayerControl.onCooldownChange += CooldownChange;
    }

    private void OnDisable ()
    {
        PlayerControl.onCooldownChange -= CooldownChange;
    }

    private void CooldownChange (int i)
    {
        cd = cd * i * 0.01f;
        wfsSpellCD = new WaitForSeconds(cd);
    }

    public void Init ()
    {
        jj1cd = Singleton<SliderPlayer>.Instance.GetPlayerCD(18);
        cd = 40f;
        wfsSpellCD = new WaitForSeconds(cd);
    }

    private IEnumerator Fire ()
    {
        jj1cd.MortalStrike(cd);
        yield return wfsSpellCD;
        cding = false;
        // The increment happens inside the call and is then clamped to 4. From 2 it goes to 3, and
        // sprites[2] becomes fully opaque.
        numberOfInstances = Mathf.Clamp(numberOfInstances += 1, 0, 4);
        sprites[numberOfInstances - 1].color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
        // cding was just cleared, so the refill chain continues while fewer than four charges
        // remain.
        if (!cding && numberOfInstances < 4)
        {
            cding = true;
            StartCoroutine(Fire());
        }
    }

    public bool Damageable ()
    {
        if (numberOfInstances == 0)
        {
            return true;
        }
        PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);
        numberOfInstances--;
        // At alpha 0 the sprite of the removed charge is hidden: going from 4 charges to 3 hides
        // sprites[3].
        sprites[numberOfInstances].color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 0);
        // The cding flag keeps to a single refill chain no matter how many hits arrive during a
        // cooldown.
        if (!cding && numberOfInstances < 4)
        {
            cding = true;
            StartCoroutine(Fire());
        }
        return false;
    }
}
