/*
 * Hides go while anything overlaps the box and shows it again once the box is empty.
 */
using UnityEngine;

public class AreaHiddenGO : Area
{
    [SerializeField] private GameObject go;

    /// <summary>
    /// Tracks the shown state so that SetActive is only called when it changes.
    /// </summary>
    private bool active = true;
    protected override void DoArea()
    {
        if (active)
        {
            if(colliders.Length != 0)
            {
                active = false;
                go.SetActive(false);
            }
        }
        else
        {
            if(colliders.Length == 0)
            {
                active = true;
                go.SetActive(true);
            }
        }
    }

}
