/*
 * HermitPurple runs an endless cycle started by Init. Each cycle either arms a one-hit guard
 * (playing "on") or, if the guard is still armed, restores 30 mana (playing "mp"). It then waits
 * for the cooldown. Damageable absorbs one hit while the guard is armed and disarms it. The class
 * also places pooled Jos and line objects. SetJos and SetLine must run before JosAttack, which
 * plays the Jos attack and hides the latest line after 3.5 seconds.
 */
using System.Collections;
using UnityEngine;

public class HermitPurple : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] se;
    private Animator anim;
    /// <summary>
    /// This is 0 when the guard is down and 1 when it is armed.
    /// </summary>
    private int numberOfInstances;
    private PlayerControl player;
    private WaitForSeconds wfsSpellCD;
    private PlayerCD jj1cd;
    private float cd;
    [SerializeField]
    private SimpleObjectPooler jos;
    private GameObject josGo;
    [SerializeField]
    private SimpleObjectPooler line;
    private GameObject lineGo;

    private void OnEnable ()
    {
        PlayerControl.onCooldownChange += CooldownChange;
    }

    private void OnDisable ()
    {
        PlayerControl.onCooldownChange -= CooldownChange;
    }

    private void CooldownChange (int i)
    {
        cd = cd * i * 0.01f;
        wfsSpellCD = new WaitForSeconds(cd);
    }

    public void Init (PlayerControl _player)
    {
        jj1cd = Singleton<SliderPlayer>.Instance.GetPlayerCD(13);
        cd = 30f;
        wfsSpellCD = new WaitForSeconds(cd);
        anim = GetComponent<Animator>();
        player = _player;
        StartCoroutine(Fire());
    }

    private IEnumerator Fire ()
    {
        // The cooldown display restarts at the start of every cycle, whichever branch runs.
        jj1cd.MortalStrike(cd);
        if (numberOfInstances == 0)
        {
            numberOfInstances = 1;
            PersistentSingleton<SoundManager>.Instance.PlaySE(se[0], transform.position);
            anim.Play("on");
        }
        else
        {
            PersistentSingleton<SoundManager>.Instance.PlaySE(se[2], transform.position);
            anim.Play("mp");
            player.ManaRestored(30);
        }
        // The wait object is read anew each cycle, so a cooldown change takes effect at the next
        // wait.
        yield return wfsSpellCD;
        StartCoroutine(Fire());
    }

    /// <summary>
    /// This returns true, so the hit lands, when no guard is armed. Otherwise it drops the guard
    /// and returns false.
    /// </summary>
    public bool Damageable ()
    {
        if (numberOfInstances == 0)
        {
            return true;
        }
        numberOfInstances = 0;
        PersistentSingleton<SoundManager>.Instance.PlaySE(se[1], transform.position);
        anim.Play("off");
        return false;
    }

    public void SetJos (Vector2 playerV2, bool isFacingRight)
    {
        josGo = jos.GetPooledGameObject();
        // Jos appears 0.5 units behind the player, on the side opposite the facing.
        josGo.transform.position = new Vector2(playerV2.x + (isFacingRight ? -0.5f : 0.5f), playerV2.y);
        josGo.GetComponent<SpriteRenderer>().flipX = isFacingRight ? false : true;
        josGo.SetActive(true);
    }

    public void JosAttack ()
    {
        josGo.GetComponent<Animator>().Play("JosAttack");
        // Only the most recent lineGo is hidden. A line from an earlier SetLine call stays active
        // if it was replaced first.
        StartCoroutine(SpellTheWorldExit());
    }

    public void SetLine (float alertTargetX, bool isFacingRight)
    {
        // offsetX is the signed distance, so the line ends at alertTargetX. A target 3 units away
        // gives width 3.5.
        float offsetX = alertTargetX - transform.position.x;
        lineGo = line.GetPooledGameObject();
        lineGo.transform.position = new Vector2(transform.position.x + offsetX, transform.position.y - 0.25f);
        lineGo.GetComponent<SpriteRenderer>().size = new Vector2(Mathf.Abs(offsetX) + 0.5f, 0.5f);
        lineGo.GetComponent<SpriteRenderer>().flipX = !isFacingRight;
        lineGo.SetActive(true);
    }

    private IEnumerator SpellTheWorldExit ()
    {
        yield return new WaitForSeconds(3.5f);
        lineGo.SetActive(false);
    }
}
