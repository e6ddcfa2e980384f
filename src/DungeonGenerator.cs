/*
 * Builds a straight chain of seven rooms: a start room, two shuffled numbered rooms, one of three
 * special rooms, two more shuffled rooms, and the boss room. Each room's InitRoom picks its exit
 * and calls SetNextRoom back, and GenerateDungeon adds the stored offset to roomV2 before placing
 * the next room. The placement order therefore relies on each room reporting its exit before the
 * following one is created.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonGenerator : MonoBehaviour
{
    public enum Direction{none,left,up,right, down}
    private DungeonRoom room;
    private Vector2 roomV2 = Vector2.zero;
    private Direction thenDir;
    private Vector2 nextV2;
    /// <summary>
    /// The pool of numbered room ids; a dungeon uses only the first four after a shuffle.
    /// </summary>
    private readonly List<int> roomList = new List<int>(9){10,11,12,13,14,15,16,17,18};
    private List<int> tempList;
    public void SetNextRoom(Direction dir, Vector2 v2)
    {
        // Stores the entry direction and offset for the next room; GenerateDungeon reads both
        // before every later placement.
        thenDir = dir;
        nextV2 = v2;
    }
    public void GenerateDungeon()
    {
        room = Instantiate(LoadRoom(0), roomV2, Quaternion.identity).GetComponent<DungeonRoom>();
        room.InitRoom(Direction.none, this);
        Shuffle();

        for (int i = 0; i < 2; i++)
        {
            roomV2 += nextV2;
            room = Instantiate(LoadRoom(tempList[i]), roomV2, Quaternion.identity).GetComponent<DungeonRoom>();
            room.InitRoom(thenDir, this); 
        }

        // Random.value is drawn again in the else-if, so room 2 comes up 70% of the time, room 3
        // 0.3 × 0.85 = 25.5%, and room 4 4.5%.
        if (Random.value < 0.7f)
        {
            roomV2 += nextV2;
            room = Instantiate(LoadRoom(2), roomV2, Quaternion.identity).GetComponent<DungeonRoom>();
            room.InitRoom(thenDir, this);
        }
        else if(Random.value < 0.85f)
        {
            roomV2 += nextV2;
            room = Instantiate(LoadRoom(3), roomV2, Quaternion.identity).GetComponent<DungeonRoom>();
            room.InitRoom(thenDir, this);
        }
        else
        {
            roomV2 += nextV2;
            room = Instantiate(LoadRoom(4), roomV2, Quaternion.identity).GetComponent<DungeonRoom>();
            room.InitRoom(thenDir, this);
        }

        for (int i = 2; i < 4; i++)
        {
            roomV2 += nextV2;
            room = Instantiate(LoadRoom(tempList[i]), roomV2, Quaternion.identity).GetComponent<DungeonRoom>();
            room.InitRoom(thenDir, this); 
        }

        roomV2 += nextV2;
        room = Instantiate(LoadRoom(1), roomV2, Quaternion.identity).GetComponent<DungeonRoom>();
        room.InitRoom(thenDir, this);
    }
    private void Shuffle()
    {
        // tempList refers to the same list object as roomList, so the shuffle reorders roomList
        // itself and each call starts from the previous order.
        tempList = roomList;
        for (int i = 0; i < tempList.Count; ++i)
        {
            // This is a Fisher–Yates swap of position i with a random index from i to the end; the
            // integer Random.Range excludes its upper bound.
            int random = Random.Range(i, tempList.Count);

            int temp = tempList[i];
            tempList[i] = tempList[random];
            tempList[random] = temp;
        }
    }
    private GameObject LoadRoom(int id)
    {
        // Ids below 10 map to named prefabs, with a fallback for unlisted ones. Ids 10 and up load
        // by number, so 12 loads RogueRoom/12.
        if(id < 10){
        switch (id)
        {
                case 0: return Resources.Load<GameObject>("RogueRoom/start");
                case 1: return Resources.Load<GameObject>("RogueRoom/boss"); 
                case 2: return Resources.Load<GameObject>("RogueRoom/miniBoss");
                case 3: return Resources.Load<GameObject>("RogueRoom/theLegendOfKage"); 
                case 4: return Resources.Load<GameObject>("RogueRoom/snowGo"); 
            default: return Resources.Load<GameObject>("RogueRoom/10 1");
        }
        }
        return Resources.Load<GameObject>("RogueRoom/" + id);
    }
}
