/*
 * Places one reusable web at whatever point Fire is given; the web damages and slows to 0.7 speed
 * inside its area, and there is no cooldown here.
 */
using UnityEngine;

public class SpinnersSnare : MonoBehaviour
{
    [SerializeField] private SimpleObjectPooler webPooler;

    private int weblDmg;

    private GameObject go;

    private void OnEnable()
    {
        PlayerControl.onAtkChange += AtkChange;
    }

    private void OnDisable()
    {
        PlayerControl.onAtkChange -= AtkChange;
    }

    private void AtkChange(float f)
    {
        SetDmg(f);
    }

    public void SetDmg(float atk)
    {
        // Damage is half of attack, rounded to even on ties: attack 7 gives 4 and attack 5 gives
        // 2.
        weblDmg = Mathf.RoundToInt(atk * 0.5f);
    }

    public void Init(float _upgradeAtk)
    {
        SetDmg(_upgradeAtk);
    }

    public void Fire(Vector2 v2)
    {
        // The pooled web is taken once and only moved on later calls.
        if (go == null)
            go = webPooler.GetPooledGameObject();
        go.transform.position = v2;
        go.GetComponent<Damager>().SetDmg(weblDmg);
        go.GetComponent<AreaMoveSpeed>().SetMult(0.7f);
        go.SetActive(true);
    }

    public void GoActiveFalse()
    {
        if (go != null)
            go.SetActive(false);
    }
}
