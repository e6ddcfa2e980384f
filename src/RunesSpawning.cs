/*
 * On start, deactivates every assigned rune, then reactivates one chosen uniformly at random.
 */
using UnityEngine;
public class RunesSpawning : MonoBehaviour
{
    [SerializeField]
    GameObject[] runes;
    void Start()
    {
        for (int i = 0; i < runes.Length; i++)
        {
            runes[i].SetActive(false);
        }
        runes[Random.Range(0, runes.Length)].SetActive(true);
    }
}
