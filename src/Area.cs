/*
 * Each frame this finds colliders on the chosen layers inside a box centred on this object and
 * hands them to DoArea, which subclasses override. DoList calls Effect for each object on the
 * Player1 or Player2 layer and records every object it sees in _ignoredGameObjects. A coroutine
 * empties that list every clearCD seconds, so an object is handled at most once per period.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Area : MonoBehaviour
{
    [SerializeField] protected Vector2 size;
    [SerializeField] private LayerMask layers;
    protected Collider2D[] colliders;
    protected GameObject collidedObject;
    private Unit unit;

    protected bool check = true;

    [SerializeField] private float clearCD = 0.10f;
    private WaitForSeconds wfsCD;
    public List<GameObject> _ignoredGameObjects = new List<GameObject>();
    
    private void OnEnable()
    {
        // With clearCD of 0 the list is never emptied automatically. With 0.1, an object that
        // stays inside is handled about ten times per second.
        if (clearCD != 0)
        {
            wfsCD = new WaitForSeconds(clearCD);
            StartCoroutine(ClearCD());
        }
    }

    private IEnumerator ClearCD()
    {
        while (true)
        {
            ClearIgnoredList();
            yield return wfsCD;
        }
    }

    protected void ClearIgnoredList()
    {
        _ignoredGameObjects.Clear();
    }

    private void Update()
    {
        if (!check) return;
        GetHitCount();

        DoArea();
    }

    protected void GetHitCount()
    {
        // The corners are position ± size/2, so size (4, 2) at (0, 0) gives (-2, -1) to (2, 1).
        colliders = Physics2D.OverlapAreaAll((Vector2)transform.position - size / 2, (Vector2)transform.position + size / 2, layers);
    }

    protected virtual void DoArea()
    {
    }
    protected void DoList()
    {
        foreach (Collider2D collider in colliders)
        {
            collidedObject = collider.gameObject;
            if (_ignoredGameObjects.Contains(collidedObject))
                continue;

            // The object is added before the layer test, so objects on other layers are also
            // skipped until the next clear.
            _ignoredGameObjects.Add(collidedObject);

            if (collidedObject.gameObject.layer == LayerMask.NameToLayer("Player1") || collidedObject.gameObject.layer == LayerMask.NameToLayer("Player2"))
            {
                unit = collidedObject.GetComponent<Unit>();
                Effect(unit);
            }

        }
    }

    protected virtual void Effect(Unit unit)
    {

    }
}
