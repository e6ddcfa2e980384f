using System.Collections;
using UnityEngine;

/// <summary>
/// Follows the player; in a rogue dungeon it holds still on the room the player is in. Shakes on
/// request.
/// </summary>
public class CameraController : Singleton<CameraController>
{
    /// <summary>
    /// A dungeon room spans 25 by 14 units from its position.
    /// </summary>
    readonly Vector2 roomSize = new Vector2(25, 14);

    GameObject player;
    DungeonRoom[] rooms = new DungeonRoom[0];
    Vector2 shake;

    void LateUpdate()
    {
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
            if (player == null)
            {
                return;
            }
        }
        Vector2 v2 = player.transform.position;
        foreach (DungeonRoom room in rooms)
        {
            Vector2 p = room.transform.position;
            if (v2.x > p.x && v2.x < p.x + roomSize.x && v2.y > p.y && v2.y < p.y + roomSize.y)
            {
                v2 = p + roomSize / 2;
                break;
            }
        }
        transform.position = new Vector3(v2.x + shake.x, v2.y + shake.y, transform.position.z);
    }

    public Vector2 GetPosition()
    {
        return transform.position;
    }

    /// <summary>
    /// Takes in the rooms of a freshly generated dungeon.
    /// </summary>
    public void UpdateCameraTrigger()
    {
        rooms = FindObjectsOfType<DungeonRoom>();
    }

    public void CameraShake(float duration, float strength)
    {
        StopAllCoroutines();
        StartCoroutine(Shake(duration, strength));
    }

    IEnumerator Shake(float duration, float strength)
    {
        while (duration > 0)
        {
            shake = Random.insideUnitCircle * strength;
            duration -= Time.deltaTime;
            yield return null;
        }
        shake = Vector2.zero;
    }
}
