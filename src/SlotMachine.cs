/*
 * A gold-gated card dispenser. A hit is accepted only off cooldown and when EnoughPoint confirms
 * 100 gold. The machine then refills its HP, starts a 3-second cooldown and plays a payout whose
 * AnimFire event spawns a pooled CardItem.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotMachine : AI
{
    [SerializeField]
    private AudioClip fireAc;
    [SerializeField]
    private SimpleObjectPooler objectPooler;
    private GameObject go;
    private readonly int cost = 100;
    /// <summary>
    /// Candidate card ids; GetCardID offers only the ones the player lacks.
    /// </summary>
    private List<int> playerList = new List<int> { 0, 1, 2, 4, 6, 7, 9, 14, 59, 65, 66 };
    private List<int> tempList;
    private int cardID;

    private void Start()
    {
        wfsSpellCD = new WaitForSeconds(3);
    }

    public override bool Damageable(Vector2 attackerV2, int damage)
    {
        //switch
        if (!spellEnable) return false;

        //enough gold
        if (!Singleton<GoldManager>.Instance.EnoughPoint(cost))
        {
            // With too little gold, the attack animation plays and the hit is rejected.
            PlayAttack();
            return false;
        }

        return true;
    }

    public override void GetDamageThenV2(Vector2 attackerV2, int dmg)
    {
        StartCoroutine(SpellCD());
        // Restoring full HP after each accepted hit keeps repeated use from wearing the machine
        // down.
        UpdataHP(MaximumHP);
        PlayMoveAttack();
    }

    private void AnimFire()
    {
        PersistentSingleton<SoundManager>.Instance.PlaySE(fireAc, transform.position);
        go = objectPooler.GetPooledGameObject();
        go.transform.position = transform.position;
        GetCardID();        
        go.GetComponent<CardItem>().SetCardID(cardID);
        go.SetActive(true);
    }

    private void GetCardID()
    {
        tempList = new List<int>(playerList);
        for(int i=0; i < playerList.Count; i++)
        {

            if (Singleton<CardManager>.Instance.HasCard(playerList[i]))
            {
                tempList.Remove(playerList[i]);
            }
        }

        if (tempList.Count != 0)
        {
            // This is a Fisher–Yates shuffle. Range(i, Count) excludes Count, so each remaining id
            // is equally likely to end in slot 0, which is the one taken. Owning cards 0 and 59
            // leaves nine candidates.
            for (int i = 0; i < tempList.Count; i++)
            {
                var random = UnityEngine.Random.Range(i, tempList.Count);
                int id = tempList[i];
                tempList[i] = tempList[random];
                tempList[random] = id;
            }

            cardID = tempList[0];
        }
        else
        {
            // When every listed card is owned, the machine falls back to id 8.
            cardID = 8;
        }

    }
}
