/*
 * Plays Avdol's animations and answers their animation events. AvdolSummon and AvdolSpell store
 * the facing and start the "combo" or "spell" state. The clips then call AnimAudio, which plays a
 * voice or sound and opens a dialogue line, and AnimFire, which shoots through gunnerFire in the
 * stored direction.
 */
using UnityEngine;

public class AvdolSpt : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] se;
    [SerializeField]
    private GunnerVelocity gunnerFire;
    private bool isFacingRight;

    public void AvdolSummon (bool _isFacingRight)
    {
        isFacingRight = _isFacingRight;
        GetComponent<Animator>().Play("combo");
    }

    public void AvdolSpell (bool _isFacingRight)
    {
        isFacingRight = _isFacingRight;
        GetComponent<Animator>().Play("spell");
    }
  
      /// <summary>
      /// AvdolCombo,SpellののAnimEvent
      /// </summary>
    private void AnimAudio (int i)
    {
        // Cases 0 to 2 each read the se entry of the same index, so se needs at least three clips.
        // Any other value does nothing.
        switch (i)
        {
            case 0:
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(se[0]);
                Singleton<DialogueBox>.Instance.StartDialogue(370);
                break;
            case 1:
                PersistentSingleton<SoundManager>.Instance.PlaySE(se[1], transform.position);
                Singleton<DialogueBox>.Instance.StartDialogue(371);
                break;
            case 2:
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(se[2]);
                Singleton<DialogueBox>.Instance.StartDialogue(372);
                break;
        }
    }

    private void AnimFire()
    {
        // The int overload of Random.Range excludes its upper bound, so the angle is 150 to 179.
        gunnerFire.shootAngle = 150 + Random.Range(0, 30);
        gunnerFire.Fire(isFacingRight, null);
    }
}
