/*
 * On each hit of an AI-tagged unit, briefly removes the unit's control and fires a pooled ghost
 * copy of its sprite. SpellCD limits the extra art object to one per second.
 */
using UnityEngine;
using System.Collections;

public class DamagerLifeShot : MonoBehaviour
{
    [SerializeField]
    private SimpleObjectPooler objectPoolerGhost;
    [SerializeField]
    private SimpleObjectPooler objectPoolerArt;

    protected bool spellEnable = true;
    protected WaitForSeconds wfsSpellCD = new WaitForSeconds(1f);

    protected IEnumerator SpellCD()
    {
        spellEnable = false;
        yield return wfsSpellCD;
        spellEnable = true;
    }

    public void Fire(Unit unit, Vector2 attackerV2)
    {
        if(unit.gameObject.tag != "AI")
        {
            return;
        }
        
        if(spellEnable)
        {
            StartCoroutine(SpellCD());
            var art = objectPoolerArt.GetPooledGameObject();
            // The art appears one unit above the attacker's position.
            art.transform.position = attackerV2 + Vector2.up;
            art.SetActive(true);
        }

        // This runs on every qualifying hit, even while the art is on cooldown.
        unit.CtrlFalse(1);

        objectPoolerGhost.GetPooledGameObject().GetComponent<GiornoLifeShot>().Fire(unit.GetComponent<SpriteRenderer>().sprite, unit.transform, attackerV2.x);
    }
}
