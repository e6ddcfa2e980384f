/*
 * Bedlam gives the player two damaging bullets that follow them for five seconds on each Fire,
 * unless the spell is on cooldown. Init must run first, because it sets the cooldown slider, the
 * damage and the player to follow. PlayerControl's attack and cooldown events keep the damage and
 * cooldown current while the object is enabled.
 */
using System.Collections;
using UnityEngine;

public class Bedlam : MonoBehaviour
{
    [SerializeField]
    private AudioClip se;
    [SerializeField]
    private Damager[] bullet;
    private PlayerCD jj1cd;
    private float cd;
    /// <summary>
    /// This is the fixed five-second lifetime of the bullets, separate from the spell cooldown.
    /// </summary>
    private readonly WaitForSeconds wfs = new WaitForSeconds(5f);
    private bool spellEnable = true;
    private bool followPlayer;
    private Transform playerTransform;
    private WaitForSeconds wfsSpellCD;

    private void Update ()
    {
        if (followPlayer)
        {
            transform.position = playerTransform.position;
        }
    }

    private void OnEnable ()
    {
        PlayerControl.onAtkChange += AtkChange;
        PlayerControl.onCooldownChange += CooldownChange;
    }

    private void OnDisable ()
    {
        PlayerControl.onAtkChange -= AtkChange;
        PlayerControl.onCooldownChange -= CooldownChange;
    }

    private void AtkChange (float f)
    {
        SetDmg(f);
    }

    private void CooldownChange (int i)
    {
        // i is a percentage of the current cd, so changes compound: 20 with i = 80 gives 16, and
        // another 80 gives 12.8.
        cd = cd * i * 0.01f;
        wfsSpellCD = new WaitForSeconds(cd);
    }
  
      /// <summary>
      /// 攻击力をセットする
      /// </summary>
    public void SetDmg (float atk)
    {
        bullet[0].SetDmg(Mathf.RoundToInt(atk * 1f));
        bullet[1].SetDmg(Mathf.RoundToInt(atk * 1f));
    }
  
      /// <summary>
      /// 初期化
      /// </summary>
    public void Init (float _upgradeAtk, Transform player)
    {
        jj1cd = Singleton<SliderPlayer>.Instance.GetPlayerCD(8);
        cd = 20f;
        wfsSpellCD = new WaitForSeconds(cd);
        SetDmg(_upgradeAtk);
        playerTransform = player;
    }

    public void Fire (bool buff, BuffBurning buffBurning)
    {
        if (spellEnable)
        {
            // When buff is false, the bullets keep whatever buff they already hold.
            if (buff)
            {
                bullet[0].buff = buffBurning;
                bullet[1].buff = buffBurning;
            }
            // The coroutine clears spellEnable before its first yield, so a second Fire in the
            // same frame is already blocked.
            StartCoroutine(SpellCD());
            jj1cd.MortalStrike(cd);
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(se);
            StartCoroutine(RunawayExit());
        }
    }

    private IEnumerator RunawayExit ()
    {
        followPlayer = true;
        bullet[0].gameObject.SetActive(true);
        bullet[1].gameObject.SetActive(true);
        yield return wfs;
        followPlayer = false;
        bullet[0].gameObject.SetActive(false);
        bullet[1].gameObject.SetActive(false);
    }

    protected IEnumerator SpellCD ()
    {
        spellEnable = false;
        yield return wfsSpellCD;
        spellEnable = true;
    }
}
