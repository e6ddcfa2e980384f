/*
 * Fills a meter attached to the player while they stay near the boss and, when it is full, raises
 * onSpell1 at the meter's position. The meter updates every 0.1 s, and its sprite height equals
 * the progress.
 */
using System;
using System.Collections;
using UnityEngine;

public class AIRisottoNeroBuff : MonoBehaviour
{
    [SerializeField] private SpriteRenderer sprite;
    private Transform bossTransform;
    private Vector2 v2=new Vector2(1,0);
    private readonly WaitForSeconds wfsSpellCD=new WaitForSeconds(0.1f);
    private float dis;
    private float progress;

    public static Action<Vector2> onSpell1;
    private bool playerTheWorld;

    private void OnEnable()
    {
        Unit.unitTheWorld+=OnTheWorld;
    }

    private void OnDisable()
    {
        Unit.unitTheWorld-=OnTheWorld;
    }

    public void OnTheWorld(bool b)
    {
        playerTheWorld=b;
    }

    public void Init()
    {
        bossTransform=GameObject.Find("RisottoNero").transform;
        GameObject.Find("RisottoNero").GetComponent<AIRisottoNero>().SetSpell1Buff(gameObject);
        StartCoroutine(SpellCD());
    }

    /// <summary>
    /// On each tick, playerTheWorld drains 0.1, a full meter (0.75) fires and resets, a distance
    /// under 4 adds 0.04, under 8 adds 0.01, and anything farther drains 0.05. Staying within 4
    /// units reaches the 0.75 clamp after 19 ticks and fires on the 20th, about 2 s.
    /// </summary>
    private IEnumerator SpellCD()
    {
        dis=Vector2.Distance(bossTransform.position,transform.position);
        if(playerTheWorld)
        {
            progress-=0.1f;
        }else if(progress>=0.75f)
        {
            progress=0;
            onSpell1?.Invoke(transform.position);
        }else if(dis<4)
        {
            progress+=0.04f;
        }else if(dis<8)
        {
            progress+=0.01f;
        }else
        {
            progress-=0.05f;
        }
        progress=Mathf.Clamp(progress,0,0.75f);
        v2.y=progress;
        sprite.size=v2;
        yield return wfsSpellCD;
        StartCoroutine(SpellCD());
    }
}
