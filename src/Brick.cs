/*
 * Brick for the mini-game that loses one health each time an object tagged Player collides with
 * it. It shows the remaining health and plays a hit or death animation. Unbreakable bricks ignore
 * both Init's health and hits.
 */
using UnityEngine;
using UnityEngine.UI;

public class Brick : MonoBehaviour
{
    [SerializeField] Text hpText;

    [SerializeField] int health;
    bool unbreakable;

    Animator anim;

    public void Init(int hp)
    {
        // The Animator is fetched on the first Init and cached for Hit.
        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }

        gameObject.SetActive(true);
        // An unbreakable brick is still activated but keeps its health and text.
        if (unbreakable)
        {
            return;
        }

        health = hp;
        hpText.text = health.ToString() ?? "";
    }

    void Hit()
    {
        if (unbreakable)
        {
            return;
        }

        health--;
        // Health at or below 0 plays the death animation; for example, Init(3) lasts three hits.
        if(health <= 0)
        {
            anim.Play("death");
        }
        else
        {
            anim.Play("hit");
            hpText.text = health.ToString() ?? "";
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            Hit();
        }
    }
}
