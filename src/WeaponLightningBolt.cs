/*
 * Summoned weapon that, when its cast is enabled, looks for a target within 13 units and drops a
 * pooled lightning strike at the target's x, landed on the first platform below the camera's
 * height. Damage follows the player's attack through onAtkChange, subscribed only while enabled,
 * and each strike deals three times that value, rounded. Summon starts a combo animation that
 * blocks automatic casting until the AnimComboFalse event clears comboIng. Animation events also
 * play audio, tint the world colour and fire a strike at the weapon's own x.
 */
using UnityEngine;

public class WeaponLightningBolt : PlayerSummon
{
    #region HeaderWeaponWeatherReport
    [Header("WeaponWeatherReport")]
    public LayerMask TargetLayerMask;
    private Collider2D _raycast;

    [SerializeField] private SimpleObjectPooler lightningPooler;
    private Vector2 cameraPosition;
    private float lightningDmg;
    private Vector2 originV2;
    private GameObject lightningGO;
    #endregion

    #region Header combo
    [Header("combo")]
    [SerializeField] private AudioClip[] wetJln;
    [SerializeField] private SimpleObjectPooler wetPooler;
    private GameObject wetGo;
    private bool comboIng;
    #endregion

    private void Start()
    {
        wfsSpellCD = new WaitForSeconds(2f);
    }

    protected override void OnEnable()
    {
        Rebirth();
        // Subscribing here and unsubscribing in OnDisable keeps disabled instances off the event;
        // lightningDmg keeps its last value between events and is zero if none has arrived.
        PlayerControl.onAtkChange += AtkChange;
    }
    private void OnDisable()
    {
        PlayerControl.onAtkChange -= AtkChange;
    }
    private void AtkChange(float f)
    {
        SetDmg(f);
    }

    public void SetDmg(float atk)
    {
        lightningDmg = atk;
    }

    public override void UpdateAction()
    {
        // While the combo animation plays, automatic casting is suppressed until AnimComboFalse
        // resets the flag.
        if (comboIng) return;

        if (spellEnable)
        {
            // The cooldown coroutine starts before the scan, whether or not a target is found.
            StartCoroutine(SpellCD());
            // 有距離限制的射線
            _raycast = Physics2D.OverlapCircle(transform.position, 13, TargetLayerMask);
            // Only the collider returned is used, and its transform position, not a contact point,
            // sets the strike's x.
            if (_raycast)
            {
                Fire();
            }
        }
    }

    private void Fire() //The lightning effect should start at the sky level and end at the position where the hit occured with the raycast 
    {
        cameraPosition = CameraController.Instance.GetPosition();
        originV2 = new Vector2(_raycast.transform.position.x, cameraPosition.y);
        // Casts 15 units down from the camera's y against the Platforms layer only; if nothing is
        // hit, point is zero, so the strike lands at y 0.
        RaycastHit2D _raycast2D = Physics2D.Raycast(originV2, Vector2.down, 15, 1 << LayerMask.NameToLayer("Platforms"));
        lightningGO = lightningPooler.GetPooledGameObject();
        lightningGO.transform.position = new Vector2(_raycast.transform.position.x, _raycast2D.point.y);
        // With attack 7 the damage is RoundToInt(21) = 21; with 7.5 it is RoundToInt(22.5) = 22,
        // since halves round to even.
        lightningGO.GetComponent<DamagerSetDmg>().SetDmg(Mathf.RoundToInt(lightningDmg * 3));
        lightningGO.SetActive(true);
    }

    public void Summon(Vector2 wetV2)
    {
        wetGo = wetPooler.GetPooledGameObject();
        wetGo.transform.position = wetV2;
        wetGo.SetActive(true);

        // Timing now comes from the animation events below; comboIng stays true until
        // AnimComboFalse fires.
        animator.Play("Combo");
        comboIng = true;
    }

    #region AnimEvent
    private void AnimWetJlnAudio(int i)
    {
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(wetJln[i]);
    }
    private void AnimColor(float f)
    {
        TheWorldColorS.Instance.SetColor(f);
    }
    private void AnimComboFalse()
    {
        comboIng = false;
    }

    private void AnimFire()
    {
        cameraPosition = CameraController.Instance.GetPosition();
        // Same steps as Fire, but centred on this weapon's own x instead of a target, so no prior
        // scan is needed.
        originV2 = new Vector2(transform.position.x, cameraPosition.y);
        RaycastHit2D _raycast2D = Physics2D.Raycast(originV2, Vector2.down, 15, 1 << LayerMask.NameToLayer("Platforms"));
        lightningGO = lightningPooler.GetPooledGameObject();
        lightningGO.transform.position = new Vector2(transform.position.x, _raycast2D.point.y);
        lightningGO.GetComponent<DamagerSetDmg>().SetDmg(Mathf.RoundToInt(lightningDmg * 3));
        lightningGO.SetActive(true);
    }
    #endregion
}
