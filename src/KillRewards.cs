/*
 * Base drop hook that registers itself with the Unit on the same object in Start; Drop does
 * nothing unless a subclass overrides it.
 */
using UnityEngine;

public class KillRewards : MonoBehaviour
{
    private void Start()
    {
        GetComponent<Unit>().HaveKillRewards(this);
    }

    public virtual void Drop(bool isFacingRight)
    {

    }
}
