/*
 * Runs the Kakyoin player character on top of PlayerControl. Upgrade flags read in Upgrade can add
 * a second emerald to the jump-jump animation and enable an air spell. Each of these is gated by a
 * cooldown coroutine and shown on a slider. A grounded skill spends MP and looks for a target;
 * with hermit purple, the first targeted cast plays a time-stop combo driven by animation events
 * and ended after 8 seconds. Emeralds are drawn from a pool. The static onEffect event spawns
 * pooled effects through every enabled instance.
 */
using System.Collections;
using UnityEngine;

public class Kakyoin : PlayerControl {
    /// <summary>
    /// Cleared on the first targeted hermit purple cast, so the combo plays once per object; later
    /// casts take the direct attack branch.
    /// </summary>
    private bool firstTime = true;

    public static System.Action<Vector2, int> onEffect;

    [Header("Kakyoin")]
    [SerializeField] private StandHGreen standHGreen;
    [SerializeField] private SimpleObjectPooler pollerBullet;
    [SerializeField] private SimpleObjectPooler pollerEmerald;
    GameObject go;
    [SerializeField] private GunnerPosition jjArt;
    [SerializeField] private Transform[] JJTransform;
    private int emeraldDmg;
    [SerializeField] private AreaFindTarget areaFindTarget;
    GameObject alertTarget;
    PlayerCD playerCDjj1;
    bool jj1Enable;
    float jumpJumpCD;
    float spellAirCD;
    PlayerCD playerCDsAir;
    bool spellAirEnable;

    public GameObject Web;
    public GameObject Artistic;
    public Transform[] spellPoints;
    [SerializeField] private AudioClip[] comboAudio;

    [SerializeField] private SimpleObjectPooler poolerEffect;
    [SerializeField] private SimpleObjectPooler poolerEffect1;

    protected override void Upgrade() {
        if (TempData.GetBasicUpgrade(31) == 1) {
            GetRiskCard(31);
        }
        if (TempData.GetBasicUpgrade(32) == 1) {
            standHGreen.BulletMEnable();
        }
        if (TempData.GetBasicUpgrade(33) == 1) {
            playerCDjj1 = Singleton<SliderPlayer>.Instance.GetPlayerCD(1);
            jj1Enable = true;
            jumpJumpCD = 4f;
            // The 4 second cooldown is scaled later by SetCooldownReduction.
            wfsSpellCD = new WaitForSeconds(jumpJumpCD);
        }
        if (TempData.GetBasicUpgrade(34) == 1) {
            playerCDsAir = Singleton<SliderPlayer>.Instance.GetPlayerCD(7);
            spellAirEnable = true;
            spellAirCD = 30f;
            wfsSpell1CD = new WaitForSeconds(spellAirCD);
        }
        SwitchUpgradeBasic(140, 3, 100);
        SetInitJumpData(20f, 10f);
    }

    protected override void SetAtkRelational(float _atk) {
        standHGreen.SetDmg(_atk);
        // Emeralds deal half the attack, rounded by Mathf.RoundToInt: an attack of 25 gives 12.5,
        // which rounds to even, so 12.
        emeraldDmg = Mathf.RoundToInt(_atk * 0.5f);
    }

    protected override void SetCooldownReduction(int cd) {
        // cd is a percentage kept of the cooldown: cd 80 turns 4s into 3.2s and 30s into 24s. Each
        // call multiplies the current value again, and a disabled upgrade leaves its cooldown at
        // 0.
        jumpJumpCD = jumpJumpCD * cd * 0.01f;
        wfsSpellCD = new WaitForSeconds(jumpJumpCD);
        spellAirCD = spellAirCD * cd * 0.01f;
        wfsSpell1CD = new WaitForSeconds(spellAirCD);
        standHGreen.BulletMCooldownReduction(cd);
    }

    private void AnimJumpJump() {
        SummonEmerald(JJTransform[0].position);
        // playerCDjj1 is only assigned when upgrade 33 is active, so jj1Enable must be checked
        // before using it; the first emerald spawns regardless.
        if(jj1Enable && spellEnable) {
            StartCoroutine(SpellCD());
            playerCDjj1.MortalStrike(jumpJumpCD);
            SummonEmerald(JJTransform[1].position);
        }
        jjArt.Fire(true);
    }

    protected override void CharSkill() {
        // In the air the skill skips the MP cost and branches to SpellAir.
        if (!grounded) { SpellAir(); return; }
        if (!playerMP.CostToAttack(upgradeSpellCost)) { return; }
        alertTarget = areaFindTarget.GetTarget();
        // Branch order matters: the combo needs a target, hermit purple and firstTime; the next
        // branch drops firstTime; the third needs only a target; the fall-through plays the spell
        // with no target.
        if(hermitPurpleEnable && alertTarget != null && firstTime) {
            firstTime = false;
            TheWorld();
            StartCoroutine(SpellTheWorldExit());
            hermitPurple.SetJos(transform.position, isFacingRight);
            PlayCombo();
            return;
        } else if (hermitPurpleEnable && alertTarget != null) {
            hermitPurple.SetJos(transform.position, isFacingRight);
            hermitPurple.SetLine(alertTarget.transform.position.x, isFacingRight);
            hermitPurple.JosAttack();
            // Hermit purple holds the target for 3.5 seconds, against 2.5 seconds in the plain
            // targeted branch.
            alertTarget.GetComponent<AI>().CtrlFalse(3.5f);
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);
            PlaySpell();
            playerStand.SetTriggerSpell1(isFacingRight);
            return;
        } else if (alertTarget != null) {
            alertTarget.GetComponent<AI>().CtrlFalse(2.5f);
            PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);
            PlaySpell();
            playerStand.SetTriggerSpell1(isFacingRight);
            return;
        }
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpell[0]);
        PlaySpell();
        playerStand.SetTriggerSpell1(isFacingRight);
        return;
    }

    private void SpellAir() {
        // playerCDsAir exists only when upgrade 34 set this flag.
        if (!spellAirEnable) { return; }
        if (spell1Enable) {
            StartCoroutine(Spell1CD());
            playerCDsAir.MortalStrike(spellAirCD);
            if (audioSpellAir != null) {
                PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(audioSpellAir[0]);
            }
            PlaySpellAir();
        }
    }

    private void AnimSpellAir() {
        Vector2 v2 = Singleton<CameraController>.Instance.GetPosition();
        Instantiate(Web, v2, Quaternion.identity);
        // Moving spellPoints[0] to the camera position makes AnimSpellJJ(0) spawn its emerald at
        // the web, while the Artistic object sits 9 units to the right.
        spellPoints[0].position = v2;
        v2 += new Vector2(9f, 0);
        Instantiate(Artistic, v2, Quaternion.identity);
    }

    private void AnimSpellJJ(int i) {
        SummonEmerald(spellPoints[i].position);
    }

    private void SummonEmerald(Vector2 v2) {
        // The pooled emerald gets its bullet pool and damage before SetActive.
        go = pollerEmerald.GetPooledGameObject();
        go.transform.position = v2;
        go.GetComponent<KakyoinEmerald>().SetPooler(pollerBullet);
        go.GetComponent<KakyoinEmerald>().SetDmg(emeraldDmg);
        go.SetActive(true);
    }

    IEnumerator SpellTheWorldExit() {
        yield return new WaitForSeconds(8f);
        TheWorldExit();
    }

    /// <summary>
    /// Animation event indices 0 to 3 step the combo through dialogue lines; cases 2 and 3 use the
    /// alertTarget stored by CharSkill and finish with the stand trigger and attack.
    /// </summary>
    private void AnimComboAudio(int i) {
        PersistentSingleton<SoundManager>.Instance.PlayPlayerAudio(comboAudio[i]);
        switch(i) {
            case 0:
                Singleton<DialogueBox>.Instance.StartDialogue(360);
                break;
            case 1:
                Singleton<DialogueBox>.Instance.StartDialogue(361);
                break;
            case 2:
                Singleton<DialogueBox>.Instance.StartDialogue(362);
                hermitPurple.SetLine(alertTarget.transform.position.x, isFacingRight);
                break;
            case 3:
                Singleton<DialogueBox>.Instance.StartDialogue(363);
                playerStand.SetTriggerSpell1(isFacingRight);
                hermitPurple.JosAttack();
                break;
        }
    }

    public void OnEnable() {
        // Subscribing only while enabled keeps disabled instances from spawning effects.
        onEffect += OnEffect;
    }

    public void OnDisable() {
        onEffect -= OnEffect;
    }

    public void OnEffect(Vector2 v2, int i) {
        GameObject go;
        // An index of 0 uses poolerEffect and any other value uses poolerEffect1; a null pooled
        // object is skipped.
        if(i == 0) {
            go = poolerEffect.GetPooledGameObject();
        } else {
            go = poolerEffect1.GetPooledGameObject();
        }
        if (go != null) {
            go.transform.position = v2;
            go.SetActive(true);
        }
    }
}
