/*
 * A pickable coin that stores its gold value. Init chooses a static or kinematic body and the
 * matching animation, and Pick reports the value and position through GoldManager.onGetGold.
 */
using UnityEngine;

public class Coin : PickableItem
{
    int gold;
	public void Init(int _gold, int _angle)
    {
        gold = _gold;
        GetComponent<Animator>().SetFloat("gold", _gold);
        // An angle of -1 makes a fixed coin, the value SetCoin passes. Any other angle gives a
        // kinematic body, and the angle is passed to BulletItems.
        if (_angle == -1)
        {
            GetComponent<Animator>().Play("Static");
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            GetComponent<BulletItems>().Init(_angle);
        }
        else
        {
            GetComponent<Animator>().Play("Kinematic");
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            GetComponent<BulletItems>().Init(_angle);
        }
	}
    protected override void Pick()
    {
        // The null-conditional means that if nothing is subscribed, picking the coin credits
        // nothing.
        GoldManager.onGetGold?.Invoke(transform.position, gold);
    }
}
