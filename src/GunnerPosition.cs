using UnityEngine;

/// <summary>
/// Spawns a pooled object (mostly an effect) at shootPoint, or at its own position when shootPoint
/// is unset, turned to the facing given.
/// </summary>
public class GunnerPosition : MonoBehaviour
{
    [SerializeField]
    private SimpleObjectPooler objectPooler;
    public Transform shootPoint;

    /// <summary>
    /// With a target the object spawns on the target instead.
    /// </summary>
    public void Fire(bool isFacingRight, Transform target = null)
    {
        GameObject go = objectPooler.GetPooledGameObject();
        go.transform.position = (target != null ? target : shootPoint != null ? shootPoint : transform).position;
        go.transform.rotation = Quaternion.Euler(0f, isFacingRight ? 0f : 180f, 0f);
        go.SetActive(true);
    }
}
