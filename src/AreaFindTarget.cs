/*
 * Returns, on demand, the leftmost object inside the area box that is on the Player2 layer and
 * tagged AI, or null when there is none.
 */
using UnityEngine;

public class AreaFindTarget : Area
{
    private GameObject alertTarget;
    private float minX;

    void Start()
    {
        // Turns off the per-frame scan from Area, so this area is only queried through GetTarget.
        check = false;
    }

    public GameObject GetTarget()
    {
        alertTarget = null;
        ClearIgnoredList();
        GetHitCount();
        if (colliders.Length != 0)
        {
            foreach (Collider2D collider in colliders)
            {
                collidedObject = collider.gameObject;
                // enemy ,tag AI,không bị ignore
                if (collidedObject.layer == LayerMask.NameToLayer("Player2") && collidedObject.tag == "AI")
                {
                    if (!_ignoredGameObjects.Contains(collidedObject))
                    {
                        _ignoredGameObjects.Add(collidedObject);
                    }
                }
            }

            // Picks the smallest x: candidates at 3, -1 and 5 give the one at -1. Here
            // _ignoredGameObjects serves as the candidate list.
            minX = int.MaxValue;
            for (int i = 0; i < _ignoredGameObjects.Count; i++)
            {
                float x = _ignoredGameObjects[i].transform.position.x;
                if (x < minX)
                {
                    minX = x;
                    alertTarget = _ignoredGameObjects[i].gameObject;
                }
            }
            return alertTarget;
        }
        return null;
    }
}
