/*
 * Runs the turns of the brick mini-game. Each turn spawns bricks at random distinct columns,
 * shifts the brick pool's container down one unit, and checks for loss or warning with raycasts.
 * It then gives control to the BallGunner along with the ball count. Balls report back through
 * BallRecycle: the first return sets where the gunner and later balls gather, and once all have
 * returned the next turn starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArkanoidManager : Singleton<ArkanoidManager>
{
    [SerializeField] BallGunner ballGunner;
    [SerializeField] SimpleObjectPooler[] brickpooler;

    /// <summary>
    /// Nine column x values; each turn shuffles a copy and takes the first entries, so that turn's
    /// bricks get distinct columns.
    /// </summary>
    List<int> jlnList = new List<int>(9) { -4, -3, -2, -1, 0, 1, 2, 3, 4 };
    List<int> tempJln;
    int stepY = 7;

    GameObject brickGo;
    GameObject[] brickWaitingPool = new GameObject[1];
    Vector2 targetV2;

    int balls = 3;
    bool firstBallRecycle;
    int ballRecycleCount;
    Vector2 recycleV2 = new Vector2(0, -6);

    [SerializeField] GameObject warningGo;
    Vector2 warningRaycast = new Vector2(-5, -5);
    Vector2 loseRaycast = new Vector2(-5, -6);

    void Start()
    {
        NextTurn();
    }

    void NextTurn()
    {
        StepBricks(5);
        MoveBricks();
        // Reset to 5 each turn, replacing the field's initial 3.
        balls = 5;
        SetGunnerBalls();
        InitBallRecycle();
    }

    void StepBricks(int count)
    {
        //洗牌随机数
        tempJln = new List<int>(jlnList);
        // Fisher-Yates shuffle: each slot swaps with a random slot at or after it, since the int
        // Range excludes the top.
        for (int i = 0; i < tempJln.Count; i++)
        {
            int rand = Random.Range(i, tempJln.Count);
            int temp = tempJln[i];
            tempJln[i] = tempJln[rand];
            tempJln[rand] = temp;
        }

        for (int i = 0; i < count; i++)
        {
            // New bricks appear at height stepY with 3 hits each.
            brickGo = brickpooler[0].GetPooledGameObject();
            brickGo.transform.position = new Vector2(tempJln[i], stepY);
            brickGo.SetActive(true);
            brickGo.GetComponent<Brick>().Init(3);
        }
    }

    void MoveBricks()
    {
        if (brickWaitingPool[0] == null)
        {
            // Fetched once and cached; later turns move the same object.
            brickWaitingPool[0] = brickpooler[0].GetWaitingPool();
        }
        targetV2 = brickWaitingPool[0].transform.position + Vector3.down;
        StartCoroutine(DoMove());
    }

    IEnumerator DoMove()
    {
        // MoveTowards returns exactly the target once it is within one step, so the equality test
        // ends the loop.
        while (brickWaitingPool[0].transform.position.y != targetV2.y)
        {
            yield return null;
            brickWaitingPool[0].transform.position = Vector2.MoveTowards(brickWaitingPool[0].transform.position, targetV2, Time.deltaTime * 5f);
        }
        MoveThen();
    }

    void MoveThen()
    {
        // Loss is checked first: a Player2-layer collider on the y -6 line ends the turn with no
        // control handed back, before the y -5 warning matters.
        if (Lose())
        {
            Debug.Log("lose");
            return;
        }

        if (Warning())
        {
            warningGo.SetActive(true);
        }
        ballGunner.SetControl(true);
    }

    public void SetGunnerBalls()
    {
        ballGunner.SetBalls(balls);
    }

    void InitBallRecycle()
    {
        firstBallRecycle = false;
        ballRecycleCount = 0;
    }

    public void BallRecycle(float pX)
    {
        if (!firstBallRecycle)
        {
            firstBallRecycle = true;
            // The first ball's x sets the gather point for this turn, and the gunner reappears
            // there.
            recycleV2 = new Vector2(pX, -6);
            ballGunner.SetPosition(recycleV2);
        }
        ballRecycleCount++;

        // Each fired ball must return once per turn for the count to reach balls and start the
        // next turn.
        if(ballRecycleCount == balls)
        {
            NextTurn();
        }
    }

    public Vector2 GetRecycleV2()
    {
        return recycleV2;
    }

    bool Warning()
    {
        return Physics2D.Raycast(warningRaycast, Vector2.right, 15, 1 << LayerMask.NameToLayer("Player2"));
    }

    bool Lose()
    {
        return Physics2D.Raycast(loseRaycast, Vector2.right, 15, 1 << LayerMask.NameToLayer("Player2"));
    }
}
