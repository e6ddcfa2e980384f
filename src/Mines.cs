/*
 * Drops a pooled mine under the player when the five-second cooldown (slot 10) allows it and the
 * player stands within 1.5 units above a platform, checking every 0.1 seconds. It keeps its own
 * cooldown fields and event hooks instead of using Weapon. Attack and cooldown changes from
 * PlayerControl feed straight into the next mine.
 */
using System.Collections;
using UnityEngine;

public class Mines : MonoBehaviour
{
    private PlayerCD jj1cd;
    private float cd;
    [SerializeField] private SimpleObjectPooler minesPooler;

    private int minesDmg;

    private GameObject minesGO;

    private void OnEnable()
    {
        PlayerControl.onAtkChange += AtkChange;
        PlayerControl.onCooldownChange += CooldownChange;
    }

    private void OnDisable()
    {
        PlayerControl.onAtkChange -= AtkChange;
        PlayerControl.onCooldownChange -= CooldownChange;
    }

    private void AtkChange(float f)
    {
        SetDmg(f);
    }

    private void CooldownChange(int i)
    {
        // i is a percentage of the current cd, so changes compound: cd 5 with i 80 becomes 4, and
        // a second 80 makes it 3.2. The new wait applies only to cooldowns started afterwards.
        cd = cd * i * 0.01f;
        wfsSpellCD = new WaitForSeconds(cd);
    }

    public void SetDmg(float atk)
    {
        // Attack 10 gives 15 damage.
        minesDmg = Mathf.RoundToInt(atk * 1.5f);
    }

    public void Init(float _upgradeAtk)
    {
        jj1cd = Singleton<SliderPlayer>.Instance.GetPlayerCD(10);
        cd = 5;
        wfsSpellCD = new WaitForSeconds(cd);
        SetDmg(_upgradeAtk);
        StartCoroutine(Fire());
    }

    private IEnumerator Fire()
    {
        RaycastHit2D _raycast0 = Physics2D.Raycast(transform.position, Vector2.down, 15, 1 << LayerMask.NameToLayer("Platforms"));
        // With no platform within 15 units the hit point is zero, so the test becomes a height
        // below 1.5.
        if (spellEnable && transform.position.y - _raycast0.point.y < 1.5)
        {
            StartCoroutine(SpellCD());
            jj1cd.MortalStrike(cd);
            minesGO = minesPooler.GetPooledGameObject();
            // The mine sits one unit above the platform, rounded to a whole unit: a hit at y 2.3
            // places it at 3.
            minesGO.transform.position = new Vector2(transform.position.x, Mathf.RoundToInt(_raycast0.point.y + 1));
            minesGO.GetComponent<Damager>().SetDmg(minesDmg);
            minesGO.SetActive(true);
        }
        yield return wfs01f;
        StartCoroutine(Fire());
    }

    private readonly WaitForSeconds wfs01f = new WaitForSeconds(0.1f);

    private bool spellEnable = true;

    protected IEnumerator SpellCD()
    {
        spellEnable = false;
        yield return wfsSpellCD;
        spellEnable = true;
    }

    private WaitForSeconds wfsSpellCD;
}
