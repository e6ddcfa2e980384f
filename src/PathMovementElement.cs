/*
 * One serializable path step: a position and a delay, editable in the Inspector.
 */
using UnityEngine;
[System.Serializable]
public class PathMovementElement
{
    public Vector3 PathElementPosition;
    public float Delay;
}
