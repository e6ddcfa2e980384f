/*
 * Starts the haze buff on each player-layer unit found in the box, once per clear period.
 */
using UnityEngine;

public class AreaHaze : Area
{
    [SerializeField] private BuffHaze buffHaze;

    protected override void DoArea()
    {
        if (colliders.Length == 0) return;
        DoList();
    }

    protected override void Effect(Unit unit)
    {
        buffHaze.StartBuff(unit); 
    }
}
