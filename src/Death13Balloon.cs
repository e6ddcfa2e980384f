/*
 * On each enable, picks one of four fixed colours at random and applies it to the first two sprite
 * renderers.
 */
using UnityEngine;

public class Death13Balloon : MonoBehaviour
{
    private readonly Color32[] color32 = { new Color32(232, 208, 32, 255), new Color32(96, 208, 224, 255), new Color32(152, 232, 0, 255), new Color32(240, 96, 255, 255) };
    [SerializeField] private SpriteRenderer[] sprites;
    private Color32 color;
    private void OnEnable()
    {
        color = color32[Random.Range(0, 4)];
        sprites[0].color = color;
        sprites[1].color = color;
    }
}
