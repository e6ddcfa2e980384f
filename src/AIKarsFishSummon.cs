/*
 * Caches the calling boss and its own Animator on the first StartFish, sets the fish trigger, and
 * AnimFish relays back to that boss's JumpAttackFishFire.
 */
using UnityEngine;
public class AIKarsFishSummon : MonoBehaviour
{
    private AIKarsULF aiKarsULF;
    private Animator anim;
    public void StartFish(AIKarsULF kars)
    {
        if (aiKarsULF == null)
        {
           aiKarsULF = kars;
        }
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }
        anim.SetTrigger("fish");
    }
    private void AnimFish()
    {
        aiKarsULF.JumpAttackFishFire();
    }
}
