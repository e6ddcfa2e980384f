/*
 * On start, generates the dungeon and then refreshes the camera trigger, in that order.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
public class RogueManager : MonoBehaviour
{
    [SerializeField]
    DungeonGenerator dungeonGenerator;
    void Start()
    {
        dungeonGenerator.GenerateDungeon();
        Singleton<CameraController>.Instance.UpdateCameraTrigger();
    }
}
