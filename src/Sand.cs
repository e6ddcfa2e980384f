/*
 * Platform that slides toward edgePoint[1] at 1.5 units per second while a Player-tagged body
 * touches it, and returns to edgePoint[0] at three times that speed otherwise. While the last
 * unitTheWorld event was true, the forward slide pauses but the return does not.
 */
using System;
using UnityEngine;

public class Sand : MonoBehaviour
{
    [NonSerialized] readonly float moveSpeed = 1.5f;  
    [SerializeField] Transform[] edgePoint;
    bool colPlayer = false;
    bool playerTheWorld;

    void OnEnable() => Unit.unitTheWorld += OnTheWorld;

    void OnDisable() => Unit.unitTheWorld -= OnTheWorld;
        

    public void OnTheWorld(bool b)
    {
        playerTheWorld = b;
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            colPlayer = true;
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            colPlayer = false;
        }
    }

    void Update()
    {
        if (colPlayer)
        {
            if (playerTheWorld) return;
            if (transform.position != edgePoint[1].position)
            {
                // Vector2.MoveTowards drops z, so the position written back has z 0. The step is
                // capped so it never passes the edge point.
                transform.position = Vector2.MoveTowards(transform.position, edgePoint[1].position, Time.deltaTime * moveSpeed);
            }
        }
        else
        {
            if (transform.position != edgePoint[0].position)
            {
                transform.position = Vector2.MoveTowards(transform.position, edgePoint[0].position, Time.deltaTime * moveSpeed * 3);
            }
        }
    }
}
