/*
 * Launcher for the brick mini-game. While control is on, pressing the mouse shows an aiming
 * trajectory, dragging aims from the gunner toward the cursor, and releasing fires the current
 * number of balls one after another in that direction. Control is turned off on firing and turned
 * back on by ArkanoidManager, which also sets the ball count and gunner position.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BallGunner : MonoBehaviour
{
    [SerializeField] Text ballText;
    [SerializeField] SimpleObjectPooler ballPooler;
    [SerializeField] Trajectory trajectory;

    bool control;
    int balls;

    SpriteRenderer spriteRenderer;

    bool isDragging;
    Vector2 pos => transform.position;
    Camera cam;
    Vector2 endPoint;
    Vector2 direction;

    readonly WaitForSeconds wfsMaterial = new WaitForSeconds(0.06f);

    void Start()
    {
        cam = Camera.main;
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if(!control)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // Presses at world x left of -9 are ignored and start no aim.
            if (cam.ScreenToWorldPoint(Input.mousePosition).x < -9f)
            {
                return;
            }
            isDragging = true;
            trajectory.Show();
        }
        if (Input.GetMouseButtonUp(0))
        {
            // A release with no active drag, including a drag cancelled by leaving the area, fires
            // nothing.
            if (!isDragging)
            {
                return;
            }
            isDragging = false;
            trajectory.Hide();
            SetControl(false);
            Fire();      
        }
        if (isDragging)
        {
            endPoint = cam.ScreenToWorldPoint(Input.mousePosition);
            // Dragging outside x -9 to 9 cancels the aim, but direction is still updated this
            // frame.
            if(endPoint.x < -9f || endPoint.x > 9f)
            {
                isDragging = false;
                trajectory.Hide();
            }

            direction = (endPoint - pos).normalized;
            trajectory.UpdateDots(pos, direction);
        }
    }

    void Fire()
    {
        // The gunner is hidden while its balls are out; SetPosition shows it again.
        spriteRenderer.enabled = false;
        ballText.text = "";
        StartCoroutine(DoFire());
    }

    IEnumerator DoFire()
    {
        int i = balls;
        // Balls leave 0.06 s apart, all from the gunner's position and in the same direction.
        while(i != 0)
        {
            var ballGo = ballPooler.GetPooledGameObject();
            ballGo.transform.position = transform.position;
            ballGo.SetActive(true);
            ballGo.GetComponent<ArkanoidBall>().Fire(direction);          
            i--;
            yield return wfsMaterial;
        }
    }

    public void SetControl(bool b)
    {
        control = b;
    }

    public void SetPosition(Vector2 v2)
    {
        spriteRenderer.enabled = true;
        transform.position = v2;
    }

    public void SetBalls(int i)
    {
        balls = i;
        // For example, 5 balls are shown as "*5".
        ballText.text = "*" + balls.ToString();
    }
}
