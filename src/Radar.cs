using UnityEngine;

/// <summary>
/// Six-axis stat chart: each corner sits on its axis at a distance set by its value.
/// </summary>
public class Radar : MonoBehaviour
{
    // One corner per stat, clockwise from the top.
    [SerializeField] private RectTransform[] corners;
    [SerializeField] private float step = 10f;

    public void SetRadar(int destructivePower, int speed, int range, int persistence, int precision, int developmentalPotential)
    {
        int[] values = { destructivePower, speed, range, persistence, precision, developmentalPotential };
        for (int i = 0; i < corners.Length; i++)
        {
            float angle = Mathf.PI / 2 - i * Mathf.PI / 3;
            corners[i].localPosition = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * values[i] * step;
        }
    }
}
