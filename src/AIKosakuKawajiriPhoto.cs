/*
 * A moving target that loops over one of three four-point routes and is damaged only by blasts
 * within 2.2 units. Each near blast costs one HP and advances currentState, which switches the
 * route. The third hit sends it to a point above, where it destroys itself. The boss watches its
 * CurrentHP to end the photo phase.
 */
using UnityEngine;

public class AIKosakuKawajiriPhoto : AI
{
    /// <summary>
    /// Filled in Start as offsets from initPosition. A route for states 0, 1 and 2 respectively.
    /// </summary>
    Vector2[] photoV2A = new Vector2[4];
    Vector2[] photoV2B = new Vector2[4];
    Vector2[] photoV2C = new Vector2[4];
    /// <summary>
    /// Starts at 1, so the first leg heads for point 1. It wraps 3 → 0 and is not reset when the
    /// route changes, so a new route resumes at the same index.
    /// </summary>
    int moveStep = 1;

    [Header("AIKosakuKawajiriPhoto")]
    [SerializeField] AudioClip[] bossSE;

    void Start()
    {
        photoV2A[0] = new Vector2(initPosition.x - 2f, initPosition.y);
        photoV2A[1] = new Vector2(initPosition.x + 14f, initPosition.y + 1f);
        photoV2A[2] = new Vector2(initPosition.x + 31f, initPosition.y - 1f);
        photoV2A[3] = new Vector2(initPosition.x + 12f, initPosition.y - 4f);
        photoV2B[0] = new Vector2(initPosition.x - 2f, initPosition.y + 2f);
        photoV2B[1] = new Vector2(initPosition.x + 15f, initPosition.y - 2f);
        photoV2B[2] = new Vector2(initPosition.x + 31f, initPosition.y);
        photoV2B[3] = new Vector2(initPosition.x + 15f, initPosition.y - 2f);
        photoV2C[0] = new Vector2(initPosition.x + 13f, initPosition.y + 3f);
        photoV2C[1] = new Vector2(initPosition.x - 2f, initPosition.y + 1f);
        photoV2C[2] = new Vector2(initPosition.x + 20f, initPosition.y - 2f);
        photoV2C[3] = new Vector2(initPosition.x + 31f, initPosition.y);
    }

    void OnEnable()
    {
        KillerQueenBomb.onBomb += OnBomb;
    }

    void OnDisable()
    {
        KillerQueenBomb.onBomb -= OnBomb;
    }

    /// <summary>
    /// Each near blast decrements HP in any state, but only states 0 to 2 advance. On the third hit
    /// the exit point is 2 right and 7 above the current position, for example (10, 5) gives (12,
    /// 12).
    /// </summary>
    public void OnBomb(Vector2 v2)
    {
        if(DistanceXY(v2) < 2.2f)
        {
            CurrentHP--;
            if(currentState == 0)
            {
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[0]);
                Singleton<DialogueBox>.Instance.StartDialogue(203);
                currentState = 1;
                SetFloatState(1f);
            }
            else if(currentState == 1)
            {
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[1]);
                Singleton<DialogueBox>.Instance.StartDialogue(204);
                currentState = 2;
                SetFloatState(2f);
            }
            else if(currentState == 2)
            {
                PersistentSingleton<SoundManager>.Instance.PlayBossSE(bossSE[2]);
                Singleton<DialogueBox>.Instance.StartDialogue(205);
                actionPoint = new Vector2(transform.position.x + 2f, transform.position.y + 7f);
                currentState = 3;
                SetTriggerDeath();
            }
        }
    }

    protected override void Upgrade()
    {
        SetMoveSpeed(5);
    }

    /// <summary>
    /// Only plays the move animation; all motion happens in UpdateAction.
    /// </summary>
    public override void AutoDecision()
    {
        if(DecAction == false)
        {
            return;
        }
        PlayMove();
    }

    /// <summary>
    /// States 0 to 2 loop their own route, advancing moveStep on each arrival. State 3 heads to
    /// actionPoint with speed argument 3 instead of 1 and is destroyed on arrival.
    /// </summary>
    public override void UpdateAction()
    {
        if(currentState == 0)
        {
            if(StraightTowardsV2(photoV2A[moveStep], 1f, 1f))
            {
                moveStep++;
                if(moveStep == 4)
                {
                    moveStep = 0;
                }
            }
        }
        else if(currentState == 1)
        {
            if(StraightTowardsV2(photoV2B[moveStep], 1f, 1f))
            {
                moveStep++;
                if(moveStep == 4)
                {
                    moveStep = 0;
                }
            }
        }
        else if(currentState == 2)
        {
            if(StraightTowardsV2(photoV2C[moveStep], 1f, 1f))
            {
                moveStep++;
                if(moveStep == 4)
                {
                    moveStep = 0;
                }
            }
        }
        else if(currentState == 3)
        {
            if(StraightTowardsV2(actionPoint, 3f, 1f))
            {
                Destroy(gameObject);
            }
        }
        
    }
}
