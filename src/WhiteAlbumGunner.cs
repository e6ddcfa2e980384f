/*
 * Fires a shot from its own position at the stored player whenever AnimFire runs, using the gunner
 * given on the first Init call.
 */
using UnityEngine;

public class WhiteAlbumGunner : MonoBehaviour {
    GunnerVelocityDmg gunnerVelocityDmg;
    Transform player;

    bool init;
    public void Init(GunnerVelocityDmg gvd, Transform t) {
        if (init == true) {
            return;
        }
        init = true;
        gunnerVelocityDmg = gvd;
        player = t;
    }

    void AnimFire() {
        gunnerVelocityDmg.transform.position = transform.position;
        gunnerVelocityDmg.Fire(true, player);
    }
}
