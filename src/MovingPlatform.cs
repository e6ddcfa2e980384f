using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Platform that travels its path in a loop, waiting each element's Delay at each point; the
/// positions are offsets from where it starts. A time stop sets its speed to 0 until it ends.
/// </summary>
public class MovingPlatform : MonoBehaviour
{
    public float Speed = 2f;
    public List<PathMovementElement> PathElements = new List<PathMovementElement>();
    private float initSpeed;
    private Vector3 initPosition;
    private int index;
    private float delayTimer;

    void Awake()
    {
        initSpeed = Speed;
        initPosition = transform.position;
    }

    void Update()
    {
        if (Speed == 0f || PathElements.Count == 0) return;

        if (delayTimer > 0f)
        {
            delayTimer -= Time.deltaTime;
            return;
        }
        Vector3 target = initPosition + PathElements[index].PathElementPosition;
        transform.position = Vector3.MoveTowards(transform.position, target, Speed * Time.deltaTime);
        if (transform.position == target)
        {
            delayTimer = PathElements[index].Delay;
            index = (index + 1) % PathElements.Count;
        }
    }

    public void SetSpeedTo0()
    {
        Speed = 0f;
    }

    public void SetSpeedToInit()
    {
        Speed = initSpeed;
    }
}
