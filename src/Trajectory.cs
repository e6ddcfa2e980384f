/*
 * Aiming guide of dots. Start creates 20 dots under dotsParent with shrinking scales and hides
 * them. UpdateDots lays the dots out from an origin along a direction, 0.5 apart. When a raycast
 * on the Platforms layer hits within 10 units, the remaining dots continue along a bounced path
 * from the hit point. Show and Hide toggle the parent.
 */
using UnityEngine;

public class Trajectory : MonoBehaviour
{
    [SerializeField] GameObject dotsParent;
    [SerializeField] GameObject dotPrefab;

    Transform[] dotsList;

    float dotMinScale = 0.5f;
    float dotMaxScale = 0.75f;
    int dotsNumber = 20;
    float dotSpacing = 0.5f;

    Vector2 originWall;
    Vector2 targetWall;
    Vector2 directionWall;
    float timeStamp;

    void Start()
    {
        // Hide runs first; the dots are then parented under the hidden object, so they start
        // invisible.
        Hide();
        PrepareDots();
    }

    void PrepareDots()
    {
        dotsList = new Transform[dotsNumber];
        float dotScale = dotMaxScale;
        // Each dot shrinks by 0.75 / 20 = 0.0375 while the scale is above 0.5, so the first seven
        // go from 0.75 to 0.525 and the rest stay at 0.4875.
        float scaleFactor = dotScale / dotsNumber;
        for (int i = 0; i < dotsNumber; i++)
        {
            dotsList[i] = Instantiate(dotPrefab, null).transform;
            dotsList[i].parent = dotsParent.transform;
            dotsList[i].localScale = Vector3.one * dotScale;
            if (dotScale > dotMinScale)
            {
                dotScale -= scaleFactor;
            }
        }
    }

    public void UpdateDots(Vector2 origin, Vector2 direction)
    {
        RaycastHit2D hit2d = Physics2D.Raycast(origin, direction, 10f, 1 << LayerMask.NameToLayer("Platforms"));

        if(hit2d.collider != null)
        {
            originWall = hit2d.point;
            // Dots that fit before the hit at 0.5 spacing, truncated; for example, a hit 3.2 away
            // gives 6, and the 10-unit ray caps this at 20.
            int highdotsNumber = (int)(Vector2.Distance(origin, originWall) / dotSpacing);
            timeStamp = dotSpacing;
            for (int i = 0; i < highdotsNumber; i++)
            {
                dotsList[i].position = origin + direction * timeStamp;
                timeStamp += dotSpacing;
            }

            // Reflecting the origin's height about the hit gives a bounce that reverses x and
            // keeps y; for example, origin (0, 0) and hit (3, 4) give target (0, 8) and direction
            // (-0.6, 0.8).
            targetWall = new Vector2(origin.x, origin.y + (originWall.y - origin.y) * 2f);
            directionWall = (targetWall - originWall).normalized;
            timeStamp = dotSpacing;
            for (int i = highdotsNumber; i < dotsNumber; i++)
            {
                dotsList[i].position = originWall + directionWall * timeStamp;
                timeStamp += dotSpacing;
            }
        }
        else
        {
            // With no hit, all 20 dots run straight along the direction for 10 units.
            timeStamp = dotSpacing;
            for (int i = 0; i < dotsNumber; i++)
            {
                dotsList[i].position = origin + direction * timeStamp;
                timeStamp += dotSpacing;
            }
        }
    }

    public void Show()
    {
        dotsParent.SetActive(true);
    }

    public void Hide()
    {
        dotsParent.SetActive(false);
    }
}
