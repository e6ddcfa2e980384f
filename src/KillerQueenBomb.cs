/*
 * A bomb area that, on its first overlap after being enabled, stops any BulletVelocity, announces
 * its position through the static onBomb event and deactivates itself.
 */
using UnityEngine;

public class KillerQueenBomb : Area {
    public static System.Action<Vector2> onBomb;

    private void OnEnable() {
        check = true;
        ClearIgnoredList();
    }

    protected override void DoArea() {
        if (colliders.Length == 0) {
            return;
        }
        check = false;
        if (GetComponent<BulletVelocity>() != null) {
            GetComponent<BulletVelocity>().VelocityZero();
        }
        onBomb?.Invoke(transform.position);
        gameObject.SetActive(false);
    }
}
