/*
 * Drops a follow-up rain of bolts for the knight. Fire records the target and the count and starts
 * the "Fire" animation. Each AnimFire event then spawns one bolt from a random point above the
 * camera, until the count is reached.
 */
using UnityEngine;

public class AICrucibleKnightGunner : MonoBehaviour
{
    [SerializeField]
    private GunnerVelocityDmg gunnerSpell;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private AudioClip se;
    private GameObject player;
    private int cur;
    private int bulletCount;
    private Vector2 cameraV2;

    public void InitDmg(int i, SimpleObjectPooler _simpleObjectPooler) 
    {
        gunnerSpell.Init(i);
        gunnerSpell.SetObjectPooler(_simpleObjectPooler);
    }

    public void Fire(GameObject go, int count)
    {
        player = go;
        cur = 0;
        animator.Play("Fire");
        bulletCount = count;
    }

    private void AnimFire() 
    {
        if(cur >= bulletCount)
        {
            return;
        }
        PersistentSingleton<SoundManager>.Instance.PlaySE(se, transform.position);
        cameraV2 = Singleton<CameraController>.Instance.GetPosition();
        // The integer range gives x offsets from -10 to 10, always 9 units above the camera
        // position.
        gunnerSpell.transform.position = cameraV2 + new Vector2(Random.Range(-10, 11), 9);
        gunnerSpell.Fire(true, player.transform);
        cur++;        
    }
}
