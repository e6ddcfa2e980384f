/*
 * Moves right at speed while swinging vertically around the y given to Init, with y = intY +
 * amplitude times sin(frequency times xOffset).
 */
using UnityEngine;

public class BulletWave : Bullet
{
    [SerializeField] private float amplitude = 1f;
    [SerializeField] private float frequency = 1f;
    [SerializeField] private float speed = 1f;

    private float xOffset;
    private float intY;

    public void Init(Vector2 v2)
    {
        ResetDur();
        xOffset = 0f;
        transform.position = v2;
        intY = v2.y;
        gameObject.SetActive(true);

    }

    public override void Update()
    {
        base.Update();
        if (theWorld) return;
        xOffset += speed * Time.deltaTime;

        // With amplitude 1, frequency 1 and speed 1, after about 1.57 s xOffset is π/2, so y sits
        // 1 above intY.
        float y = amplitude * Mathf.Sin(frequency * xOffset);

        transform.position = new Vector2(transform.position.x + speed * Time.deltaTime, intY + y);
    }

}
