/*
 * Singleton that restyles every object tagged "TheWorld" or "TheWorldAnim". SetColor tints their
 * materials to a grey level. TheWorld swaps them to the inverted material, and TheWorldExit swaps
 * back to the default. Both materials are loaded from Resources in Start, so the swaps only work
 * after Start has run.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
public class TheWorldColorS:Singleton<TheWorldColorS>
{
    Color32 color32;

    Material invertDefault;
    Material materialDefault;
    void Start()
    {
        invertDefault = Resources.Load<Material>("Material/Invert");
        materialDefault = Resources.Load<Material>("Material/Default");
    }

    public void SetColor(float f)
    {
        // Exact float matches: 0, 0.2, 0.75 and 1 give black, dark grey, light grey and white; any
        // other value falls back to white.
        switch (f)
        {
            case 0:
                color32 = new Color32(0, 0, 0, 255);
                break;
            case 0.2f:
                color32 = new Color32(51, 51, 51, 255);
                break;
            case 0.75f:
                color32 = new Color32(191, 191, 191, 255);
                break;
            case 1:
                color32 = new Color32(255, 255, 255, 255);
                break;
            default:
                color32 = new Color32(255, 255, 255, 255);
                break;
        }

        GameObject[] array = GameObject.FindGameObjectsWithTag("TheWorld");
        for (int i = 0; i < array.Length; i++)
        {
            SpriteRenderer spriteRenderer = array[i].GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.material.color = color32;
            }
            TilemapRenderer tilemapRenderer = array[i].GetComponent<TilemapRenderer>();
            if (tilemapRenderer != null)
            {
                tilemapRenderer.material.color = color32;
            }

        }
        array = GameObject.FindGameObjectsWithTag("TheWorldAnim");
        for (int i = 0; i < array.Length; i++)
        {
            SpriteRenderer spriteRenderer = array[i].GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.material.color = color32;
            }
            TilemapRenderer tilemapRenderer = array[i].GetComponent<TilemapRenderer>();
            if (tilemapRenderer != null)
            {
                tilemapRenderer.material.color = color32;
            }
        }
    }



    public void TheWorld()
    {
        GameObject[] array;
        // On "TheWorld" objects only tilemaps are swapped; sprites there keep their material,
        // unlike "TheWorldAnim" objects where both kinds are.
        foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("TheWorld"))
        {
            TilemapRenderer tilemapRenderer = gameObject.GetComponent<TilemapRenderer>();
            if (tilemapRenderer != null)
            {
                tilemapRenderer.material = invertDefault;
            }
        }
        array = GameObject.FindGameObjectsWithTag("TheWorldAnim");
        for (int i = 0; i < array.Length; i++)
        {
            SpriteRenderer spriteRenderer = array[i].GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.material = invertDefault;
            }
            TilemapRenderer tilemapRenderer = array[i].GetComponent<TilemapRenderer>();
            if (tilemapRenderer != null)
            {
                tilemapRenderer.material = invertDefault;
            }
        }
    }
    /// <summary>
    /// Mirror of TheWorld, restoring the default material on the same renderers.
    /// </summary>
    public void TheWorldExit()
    {
        GameObject[] array;
        foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("TheWorld"))
        {
            TilemapRenderer tilemapRenderer = gameObject.GetComponent<TilemapRenderer>();
            if (tilemapRenderer != null)
            {
                tilemapRenderer.material = materialDefault;
            }
        }
        array = GameObject.FindGameObjectsWithTag("TheWorldAnim");
        for (int i = 0; i < array.Length; i++)
        {
            SpriteRenderer spriteRenderer = array[i].GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
            {
                spriteRenderer.material = materialDefault;
            }
            TilemapRenderer tilemapRenderer = array[i].GetComponent<TilemapRenderer>();
            if (tilemapRenderer != null)
            {
                tilemapRenderer.material = materialDefault;
            }
        }
    }
}
