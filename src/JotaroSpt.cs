/*
 * JotaroSpt keeps Jotaro's damage at 60% of the player's attack, updated through PlayerControl's
 * attack event. On JotSummon or JotSpell it pushes that damage into the damager, moves Jotaro
 * beside the target, and plays "jotCombo" or "jotSpell". Animation events then call AnimJotAudio
 * for sound and dialogue, and AnimClearIgnoreList to reset the damager's ignore list between hits.
 */
using UnityEngine;

public class JotaroSpt : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] se;
    [SerializeField]
    private Transform jotTransform;
    [SerializeField]
    private Damager damager;
    private int dmg;

    private void OnEnable ()
    {
        PlayerControl.onAtkChange += AtkChange;
    }

    private void OnDisable ()
    {
        PlayerControl.onAtkChange -= AtkChange;
    }

    private void AtkChange (float f)
    {
        SetDmg(f);
    }
  
      /// <summary>
      /// 攻击力をセットする
      /// </summary>
    public void SetDmg (float atk)
    {
        // For example, an attack of 25 gives 15. RoundToInt rounds halves to the even number, so
        // 12.5 gives 12.
        dmg = Mathf.RoundToInt(atk * 0.6f);
    }
  
      /// <summary>
      /// 初期化
      /// </summary>
    public void Init (float _upgradeAtk)
    {
        SetDmg(_upgradeAtk);
    }

    public void JotSummon (GameObject alertTarget, bool isFacingRight)
    {
        // The damage is copied into the damager at every summon, so attack changes made between
        // summons apply to the next one.
        damager.SetDmg(dmg);
        // Facing right puts Jotaro 2.125 units to the right of the target, and facing left puts
        // him 2.125 units to the left, at the target's height.
        jotTransform.position = new Vector2(alertTarget.transform.position.x + (isFacingRight ? 2.125f : (-2.125f)), alertTarget.transform.position.y);
        GetComponent<Animator>().Play("jotCombo");
    }

    public void JotSpell (GameObject alertTarget, bool isFacingRight)
    {
        damager.SetDmg(dmg);
        jotTransform.position = new Vector2(alertTarget.transform.position.x + (isFacingRight ? 2.125f : (-2.125f)), alertTarget.transform.position.y);
        GetComponent<Animator>().Play("jotSpell");
        // The spell plays the case 3 sounds at once, from code rather than from an animation
        // event.
        AnimJotAudio(3);
    }
  
      /// <summary>
      /// AnimEvent
      /// </summary>
    private void AnimJotAudio (int i)
    {
        // Cases 0 to 2 each pair a player voice with a positioned sound and a dialogue line. Case
        // 3 reuses the case 2 clips without dialogue. se needs at least six clips, and other
        // values do nothing.
        switch (i)
        {
            case 0:
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(se[0]);
                PersistentSingleton<SoundManager>.Instance.PlaySE(se[1], transform.position);
                Singleton<DialogueBox>.Instance.StartDialogue(340);
                break;
            case 1:
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(se[2]);
                PersistentSingleton<SoundManager>.Instance.PlaySE(se[3], transform.position);
                Singleton<DialogueBox>.Instance.StartDialogue(341);
                break;
            case 2:
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(se[4]);
                PersistentSingleton<SoundManager>.Instance.PlaySE(se[5], transform.position);
                Singleton<DialogueBox>.Instance.StartDialogue(342);
                break;
            case 3:
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(se[4]);
                PersistentSingleton<SoundManager>.Instance.PlaySE(se[5], transform.position);
                break;
        }
    }

    private void AnimClearIgnoreList ()
    {
        damager.ClearIgnoreList();
    }
}
