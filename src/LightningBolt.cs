/*
 * Fires a damaging lightning bolt from a pool at an enemy found within 15 units, polling every 0.1
 * seconds and waiting on the cooldown flag from Weapon. SummonCombo and SummonSpell place a pooled
 * wet effect and set comboIng, which holds off automatic bolts until AnimComboFalse clears it. The
 * Anim methods route audio, dialogue lines and world colour by index or value.
 */
using System.Collections;
using UnityEngine;

public class LightningBolt : Weapon
{
    [Header("WeaponWeatherReport")]
    [SerializeField] private LayerMask TargetLayerMask;

    /// <summary>
    /// Holds the last OverlapCircle result; Fire writes it and AnimFire reads it for the bolt's x
    /// position.
    /// </summary>
    private Collider2D _raycast;

    [SerializeField] private SimpleObjectPooler lightningPooler;

    private Vector2 cameraPosition;

    private int lightningDmg;

    private Vector2 originV2;

    private GameObject lightningGO;

    private Animator anim;

    protected override void SetDmg(float atk)
    {
        // Bolt damage is three times attack, rounded: attack 10.2 gives 30.6, stored as 31.
        lightningDmg = Mathf.RoundToInt(atk * 3);
    }

    public void Init(float _upgradeAtk)
    {
        // Cooldown slot 11 on the player slider; it is given the cooldown length through
        // MortalStrike each time a bolt fires.
        jj1cd = Singleton<SliderPlayer>.Instance.GetPlayerCD(11);
        cd = 6;
        wfsSpellCD = new WaitForSeconds(cd);
        anim = GetComponent<Animator>();
        SetDmg(_upgradeAtk);
        coroutine = StartCoroutine(Fire());
    }

    private IEnumerator Fire()
    {
        // Any collider on TargetLayerMask within radius 15 counts; when several overlap, the code
        // does not pick one by distance.
        _raycast = Physics2D.OverlapCircle(transform.position, 15, TargetLayerMask);
        // comboIng blocks bolts while a combo or spell started by SummonCombo or SummonSpell is
        // running.
        if (spellEnable && _raycast && !comboIng)
        {
            StartCoroutine(SpellCD());
            jj1cd.MortalStrike(cd);
            AnimFire();
        }
        yield return wfs01f;
        // Each pass starts a fresh Fire and stores its handle in coroutine, so Weapon.PlayerDeath
        // stops the one that is currently waiting.
        coroutine = StartCoroutine(Fire());
    }

    [Header("combo")]
    [SerializeField] private AudioClip[] wetJln;
    [SerializeField] private SimpleObjectPooler wetPooler;

    private GameObject wetGo;

    /// <summary>
    /// Set by SummonCombo and SummonSpell, and cleared only by AnimComboFalse.
    /// </summary>
    private bool comboIng;

    public void SummonCombo(Vector2 wetV2)
    {
        wetGo = wetPooler.GetPooledGameObject();
        wetGo.transform.position = wetV2;
        wetGo.SetActive(true);
        wetGo.GetComponent<Animator>().Play("Combo");
        anim.Play("Combo");
        comboIng = true;
    }

    public void SummonSpell(Vector2 wetV2)
    {
        wetGo = wetPooler.GetPooledGameObject();
        wetGo.transform.position = wetV2;
        wetGo.SetActive(true);
        wetGo.GetComponent<Animator>().Play("Spell");
        anim.Play("Spell");
        comboIng = true;
    }

    private void AnimWetJlnAudio(int i)
    {
        switch (i)
        {
            case 0:
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(wetJln[i]);
                Singleton<DialogueBox>.Instance.StartDialogue(350);
                break;
            case 1:
                PersistentSingleton<SoundManager>.Instance.PlaySE(wetJln[i], transform.position);
                Singleton<DialogueBox>.Instance.StartDialogue(351);
                break;
            case 2:
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(wetJln[i]);
                Singleton<DialogueBox>.Instance.StartDialogue(352);
                break;
            case 3:
                PersistentSingleton<SoundManager>.Instance.PlaySE(wetJln[i], transform.position);
                Singleton<DialogueBox>.Instance.StartDialogue(353);
                break;
            case 4:
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(wetJln[i]);
                Singleton<DialogueBox>.Instance.StartDialogue(354);
                break;
        }
    }

    private void AnimAudioOnly(int i)
    {
        switch (i)
        {
            case 2:
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(wetJln[i]);
                break;
            case 3:
                PersistentSingleton<SoundManager>.Instance.PlaySE(wetJln[i], transform.position);
                break;
            case 4:
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(wetJln[i]);
                break;
        }
    }

    private void AnimColor(float f)
    {
        Singleton<TheWorldColorS>.Instance.SetColor(f);
    }

    private void AnimComboFalse()
    {
        comboIng = false;
    }

    private void AnimFire()
    {
        // The downward ray starts at the camera's height above the bolt's x, so the bolt lands on
        // the first platform within 15 units below that point.
        cameraPosition = Singleton<CameraController>.Instance.GetPosition();
        originV2 = new Vector2(transform.position.x, cameraPosition.y);
        // If no platform is hit, the returned hit's point is zero, so the bolt is placed at height
        // 0.
        RaycastHit2D _raycast0 = Physics2D.Raycast(originV2, Vector2.down, 15, 1 << LayerMask.NameToLayer("Platforms"));
        lightningGO = lightningPooler.GetPooledGameObject();
        // Uses this object's own x when no target collider is stored.
        if ((_raycast == null))
            lightningGO.transform.position = new Vector2(transform.position.x, _raycast0.point.y);
        else
            lightningGO.transform.position = new Vector2(_raycast.transform.position.x, _raycast0.point.y);
        // Damage is pushed to the pooled object before it is activated.
        lightningGO.GetComponent<DamagerSetDmg>().SetDmg(lightningDmg);
        lightningGO.SetActive(true);
    }
}
