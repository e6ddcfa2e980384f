/*
 * Sets up a placed room's doorways, chooses its exit, and spawns its contents the first time the
 * player enters. InitRoom hides the entrance blocker on the side the room was entered from, picks
 * and opens an exit, and reports the matching entry direction and offset to the generator.
 * OnTriggerEnter2D reacts once to the player, records the room position, and calls SpawnUnit,
 * which subclasses override to place units.
 */
using UnityEngine;

public class DungeonRoom : MonoBehaviour
{
    [Header("inputs")]
    [SerializeField]private GameObject inputLeft = null;
    [SerializeField]private GameObject inputUp = null;
    [SerializeField]private GameObject inputUpTrue = null;
    [SerializeField]private GameObject inputDown = null;
    [SerializeField]private GameObject inputDownTrue = null;

    [Header("outputs")]
    [SerializeField] private GameObject outputUp = null;
    [SerializeField] private GameObject outputUpTrue = null;
    [SerializeField] private GameObject outputRight = null;
    [SerializeField] private GameObject outputDown = null;
    [SerializeField] private GameObject outputDownTrue = null;
    /// <summary>
    /// Default offsets to the next room: 14 units vertically or 25 units to the right.
    /// </summary>
    [SerializeField] private Vector2 outputUpV2 = new Vector2(0,14);
    [SerializeField] private Vector2 outputRightV2 = new Vector2(25,0);
    [SerializeField] private Vector2 outputDownV2 = new Vector2(0,-14);

    [Header("nextRoom")]
    [SerializeField] private int outType = 2;
    [SerializeField] private DungeonGenerator.Direction[] outDir;

    private DungeonGenerator.Direction thenDir;
    private DungeonGenerator.Direction nextDir;
    private Vector2 nextV2;

    protected Vector2 thisRoomV2;

    private bool alreadyTriggered = false;

    public void InitRoom(DungeonGenerator.Direction inputDir, DungeonGenerator dungeonGenerator)
    {
        // A left entry only disables inputLeft; up and down entries also enable their True object.
        // Direction.none, passed for the start room, changes nothing.
        switch (inputDir)
        {
            case DungeonGenerator.Direction.left:
                if (inputLeft != null)
                {
                    inputLeft.SetActive(false);
                }
                break;
            case DungeonGenerator.Direction.up:
                if (inputUp != null)
                {
                    inputUp.SetActive(false);
                }
                if (inputUpTrue != null)
                {
                    inputUpTrue.SetActive(true);
                }
                break;
            case DungeonGenerator.Direction.down:
                if (inputDown != null)
                {
                    inputDown.SetActive(false);
                }
                if (inputDownTrue != null)
                {
                    inputDownTrue.SetActive(true);
                }
                break;
            default:break; 
        }

        if (outType != 0)
        {
            if (outType == 1)
            {
                do
                {
                    // Random.Range(2,5) yields 2, 3 or 4, that is up, right or down, so left is
                    // never an exit. The loop redraws while the exit equals the entry.
                    thenDir = (DungeonGenerator.Direction)Random.Range(2,5);
                } while (thenDir == inputDir);
            }
            else if (outType == 2)
            {
                // outDir needs at least one entry for this index to exist.
                thenDir = outDir[Random.Range(0,outDir.Length)];
            }

            // An exit up gives the next room a down entry and the offset (0,14) by default. Right
            // gives left and (25,0), and down gives up and (0,-14). Any other value leaves nextDir
            // and nextV2 as they were.
            switch (thenDir)
            {
                case DungeonGenerator.Direction.up:
                    if (outputUp != null)
                    {
                        outputUp.SetActive(false);
                    }
                    if (outputUpTrue != null)
                    {
                        outputUpTrue.SetActive(true);
                    }
                    nextV2 = outputUpV2;
                    nextDir = DungeonGenerator.Direction.down;
                    break;
                case DungeonGenerator.Direction.right:
                    if (outputRight != null)
                    {
                        outputRight.SetActive(false);
                    }
                    nextV2 = outputRightV2;
                    nextDir = DungeonGenerator.Direction.left;
                    break;
                case DungeonGenerator.Direction.down:
                    if (outputDown != null)
                    {
                        outputDown.SetActive(false);
                    }
                    if (outputDownTrue != null)
                    {
                        outputDownTrue.SetActive(true);
                    }
                    nextV2 = outputDownV2;
                    nextDir = DungeonGenerator.Direction.up;
                    break;
                default: break; 
            }
            dungeonGenerator.SetNextRoom(nextDir, nextV2);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag != "Player") return;
        // The flag limits spawning to one time per room, even if the player leaves and comes back.
        if (alreadyTriggered) return;
        alreadyTriggered = true;

        // The room position is captured here so SpawnUnit overrides can place units relative to
        // it.
        thisRoomV2 = new Vector2(transform.position.x,transform.position.y);

        SpawnUnit();
    }
    protected virtual void SpawnUnit()
    {

    }
}
