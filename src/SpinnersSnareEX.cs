/*
 * Lays a fresh pooled web that damages and slows to 0.7 speed, lasts 4.5 seconds and then plays
 * its disappear animation, with a 25-second cooldown (slot 19). Fire starts the cooldown itself
 * without reading spellEnable. Outside code can query readiness through GetEnable and whether a
 * web is live through ExIng.
 */
using System.Collections;
using UnityEngine;

public class SpinnersSnareEX : MonoBehaviour
{
    [SerializeField] private SimpleObjectPooler webPooler;

    private int weblDmg;

    private GameObject go;

    private PlayerCD jj1cd;
    private float cd;

    private readonly WaitForSeconds wfs = new WaitForSeconds(4.5f);

    private bool spellEnable = true;
    /// <summary>
    /// True from Fire until the 4.5-second wait in RunawayExit ends.
    /// </summary>
    private bool exIng;

    private WaitForSeconds wfsSpellCD;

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
        // A percentage of the current cd: cd 25 with i 80 gives 20.
        cd = cd * i * 0.01f;
        wfsSpellCD = new WaitForSeconds(cd);
    }

    public void SetDmg(float atk)
    {
        weblDmg = Mathf.RoundToInt(atk * 0.5f);
    }

    public void Init(float _upgradeAtk)
    {
        jj1cd = Singleton<SliderPlayer>.Instance.GetPlayerCD(19);
        cd = 25;
        wfsSpellCD = new WaitForSeconds(cd);
        SetDmg(_upgradeAtk);
    }

    public void Fire(Vector2 v2)
    {
        StartCoroutine(SpellCD());
        jj1cd.MortalStrike(cd);
        go = webPooler.GetPooledGameObject();
        go.transform.position = v2;
        go.GetComponent<Damager>().SetDmg(weblDmg);
        go.GetComponent<AreaMoveSpeed>().SetMult(0.7f);
        go.SetActive(true);
        exIng = true;
        StartCoroutine(RunawayExit());
    }

    private IEnumerator RunawayExit()
    {
        yield return wfs;
        // The web is not deactivated here; only its disappear animation is started.
        go.GetComponent<Animator>().Play("disappear");
        exIng = false;
    }

    public bool ExIng()
    {
        return exIng;
    }

    public bool GetEnable()
    {
        return spellEnable;
    }

    protected IEnumerator SpellCD()
    {
        spellEnable = false;
        yield return wfsSpellCD;
        spellEnable = true;
    }
}
