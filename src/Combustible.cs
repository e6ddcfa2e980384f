/*
 * Burns the object: spawns the flame prefab at its position and hides it, also destroying it when
 * destroy is set.
 */
using UnityEngine;

public class Combustible : MonoBehaviour
{
    [SerializeField]
    bool destroy;

    public GameObject flame;

    public void Ignition()
    {
        //添加点燃效果 
        Instantiate(flame, transform.position, Quaternion.identity);
        gameObject.SetActive(false);
        if (destroy)
            Destroy(gameObject);
    }
}
