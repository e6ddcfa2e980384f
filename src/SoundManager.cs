/*
 * Central audio hub with four AudioSources: music, general effects, player voice and boss voice.
 * Start applies the saved volume options. PlayBGM maps a track name to a Resources path, a start
 * offset and a loop setting. Intro tracks start a coroutine that calls PlayBGM again with the loop
 * name after a fixed delay, using the nextBgm clip loaded in the first call. Player and boss
 * voices use flags, cleared later by coroutines, to block overlapping lines for a while. System
 * and hit sounds are loaded on first use and cached in fields.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : PersistentSingleton<SoundManager>
{
    /// <summary>
    /// These values are passed on to AudioSource.volume. SfxVolume drives the effect, player and
    /// boss sources together.
    /// </summary>
    public float BgmVolume, SfxVolume;
    [SerializeField] AudioSource AudioSourceBGM, AudioSourceSE, AudioSourcePlayer, AudioSourceBoss;
    Coroutine bgmCoroutine;
    /// <summary>
    /// Loop clip preloaded by an intro case of PlayBGM and played when the matching Loop case runs.
    /// </summary>
    AudioClip nextBgm;
    /// <summary>
    /// False during the 2.5 second window after a player line starts. PlayPlayerAudioInter skips
    /// while it is false.
    /// </summary>
    bool playerAudioEnable = true;
    readonly WaitForSeconds playerWFS = new WaitForSeconds(2.5f);
    bool bossAudioEnable = true;
    Coroutine playerCoroutine;
    WaitForSeconds bossWFS;
    Coroutine bossCoroutine;
    /// <summary>
    /// Cache for menu sounds loaded on first use: index 0 is Audio/MM6ok, 1 is Audio/MM6menu, 2 is
    /// Audio/MM6select.
    /// </summary>
    AudioClip[] mm6 = new AudioClip[3];
    AudioClip mm6se, groundSfx, shieldSfx;
    AudioClip[] guardSfx = new AudioClip[2];
    int guardNum;
    AudioClip damageEnemySfx;

    private void Start()
    {
        // Saved option values are multiplied by 0.1. For example, an option of 10 gives volume 1.0
        // and 5 gives 0.5.
        SetBgmVolume(OptionsSL.GetOptions("BgmVolume") * 0.1f);
        SetSfxVolume(OptionsSL.GetOptions("SfxVolume") * 0.1f);
    }

    public void SetBgmVolume(float f)
    {
        BgmVolume = f; AudioSourceBGM.volume = BgmVolume;
    }

    public void SetSfxVolume(float f)
    {
        SfxVolume = f; AudioSourceSE.volume = SfxVolume; AudioSourcePlayer.volume = SfxVolume; AudioSourceBoss.volume = SfxVolume;
    }

    public void PlayBgm(AudioClip ac)
    {//用于过关音乐
        // Stopping bgmCoroutine cancels any pending intro-to-loop switch, so it cannot replace
        // this clip later.
        AudioSourceBGM.loop = true;
        AudioSourceBGM.time = 0;

        if (bgmCoroutine != null) //如果协程存启，先关闭再重整
            StopCoroutine(bgmCoroutine);

        AudioSourceBGM.clip = ac;
        AudioSourceBGM.Play();
    }

    public void PlayBGM(string bgm)
    {
        // "none" leaves the current music as it is and "stop" stops it. Both return before any
        // pending intro coroutine is touched.
        if (bgm == "none")
        {
            return;
        }
        if (bgm == "stop")
        {
            AudioSourceBGM.Stop();
            return;
        }
        // Defaults for every case are looping on and a start at time 0; the cases below may
        // override either. A name that matches no case keeps the current clip and restarts it from
        // 0.
        AudioSourceBGM.loop = true;
        AudioSourceBGM.time = 0;
        if (bgmCoroutine != null) //如果协程存启，先关闭再重整
            StopCoroutine(bgmCoroutine);

        switch (bgm)
        {
            case "その血の運命":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/1st/その血の運命");
                break;
            case "Roundabout":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/1st/Roundabout");
                // This track plays once and does not repeat.
                AudioSourceBGM.loop = false;
                break;
            case "Awake":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/Awake");
                break;
            case "炎の呪術師":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/炎の呪術師");
                // Playback starts 45 seconds into the clip. The other numeric time values below
                // work the same way.
                AudioSourceBGM.time = 45f;
                break;
            case "戦闘開始":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/戦闘開始");
                break;
            case "接戦":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/接戦");
                break;
            case "決戦へ向かって撃て":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/決戦へ向かって撃て");
                AudioSourceBGM.time = 2f; //无缝
                break;
            case "決意":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/決意");
                AudioSourceBGM.time = 44;
                break;
            case "緊迫":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/緊迫");
                AudioSourceBGM.time = 68f;
                break;
            case "決戦の時":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/決戦の時");
                break;
            case "荒野に吹く風":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/荒野に吹く風");
                AudioSourceBGM.time = 43f;
                break;
            case "拮抗する戦い":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/拮抗する戦い");
                AudioSourceBGM.time = 1f; //无缝
                break;
            case "急迫":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/急迫");
                AudioSourceBGM.time = 52;
                break;
            case "覚醒する世界の闇":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/1st/覚醒する世界の闇");
                break;
            case "最終決戦":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/1st/最終決戦");
                break;
            case "エレキなギタリスト":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/1st/エレキなギタリスト");
                break;
            case "エレキなギタリスト1":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/1st/エレキなギタリスト1");
                break;
            case "エレキなギタリスト2":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/1st/エレキなギタリスト2");
                break;
            case "Second Bomb":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/Second Bomb");
                AudioSourceBGM.time = 69f;
                break;
            case "追い詰める":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/1st/追い詰める");
                break;
            case "lotta feroce":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/lotta feroce");
                AudioSourceBGM.time = 41f;
                break;
            case "cavaliere":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/cavaliere");
                AudioSourceBGM.time = 8.5f;
                break;
            case "magnetica":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/magnetica");
                break;
            case "水の呼吸~手鬼":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/水の呼吸~手鬼");
                break;
            case "MEGALOVANIA":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/1st/MEGALOVANIA");
                break;
            case "DriveAheadStart":
                // Intro/loop pair. The intro plays once, and the loop clip is loaded into nextBgm
                // now. After 10.25 seconds, PlayPart2 calls PlayBGM("DriveAheadLoop"), which plays
                // nextBgm with looping on. A later PlayBGM, PlayBgm or PlayGameOverBgm call first
                // stops this coroutine, which cancels the switch.
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/1st/DriveAheadStart");
                nextBgm = Resources.Load<AudioClip>("Bgm/1st/DriveAheadLoop");
                AudioSourceBGM.loop = false;
                bgmCoroutine = StartCoroutine(PlayPart2("DriveAheadLoop", 10.25f));
                break;
            case "DriveAheadLoop":
                // Relies on nextBgm having been set by the DriveAheadStart case. It is normally
                // reached from PlayPart2.
                AudioSourceBGM.clip = nextBgm;
                break;
            case "MM6knightman":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/1st/MM6knightman");
                nextBgm = Resources.Load<AudioClip>("Bgm/1st/MM6knightmanLoop");
                AudioSourceBGM.loop = false;
                bgmCoroutine = StartCoroutine(PlayPart2("MM6knightmanLoop", 6.06f));
                break;
            case "MM6knightmanLoop":
                AudioSourceBGM.clip = nextBgm;
                break;
            case "MM3boss":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/1st/MM3boss");
                nextBgm = Resources.Load<AudioClip>("Bgm/1st/MM3bossLoop");
                AudioSourceBGM.loop = false;
                bgmCoroutine = StartCoroutine(PlayPart2("MM3bossLoop", 8.88f));
                break;
            case "MM3bossLoop":
                AudioSourceBGM.clip = nextBgm;
                break;
            case "WesternWorldStage":
                AudioSourceBGM.clip = Resources.Load<AudioClip>("Bgm/1st/WesternWorldStage");
                break;
        }
        AudioSourceBGM.Play();
    }

    /// <summary>
    /// Waits the given number of seconds, then plays the named track. The caller stores the handle
    /// in bgmCoroutine so that a new track can cancel it.
    /// </summary>
    IEnumerator PlayPart2(string name, float time)
    {
        yield return new WaitForSeconds(time);
        PlayBGM(name);
    }

    public void PauseBGM()
    {
        AudioSourceBGM.Pause();
    }

    /// <summary>
    /// A null clip leaves the current music playing. Otherwise it cancels any pending intro switch
    /// and plays the clip once from the start.
    /// </summary>
    public void PlayGameOverBgm(AudioClip ac)
    {
        if (ac == null)
        {
            return;
        }
        AudioSourceBGM.Stop();
        AudioSourceBGM.loop = false;
        AudioSourceBGM.time = 0.0f;
        if (bgmCoroutine != null) //如果协程存启，先关闭再重整
            StopCoroutine(bgmCoroutine);

        AudioSourceBGM.clip = ac;
        AudioSourceBGM.Play();
    }

    // 播放音效的方法
    public void PlaySE(AudioClip ac, Vector2 v2)
    {
        if (ac == null)
        {
            return;
        }
        // PlayOneShot lets several effects overlap on one source without changing its assigned
        // clip.
        AudioSourceSE.PlayOneShot(ac);
    }

    /// <summary>
    /// Always plays, cutting off any current player line. It also restarts the 2.5 second window
    /// during which PlayPlayerAudioInter calls are dropped.
    /// </summary>
    public void PlayPlayerAudio(AudioClip se)
    {
        playerAudioEnable = false;
        AudioSourcePlayer.clip = se;
        AudioSourcePlayer.Play();
        if (playerCoroutine != null) //如果协程存启，先关闭再重整
            StopCoroutine(playerCoroutine);
        playerCoroutine = StartCoroutine(PlayPlayerAudioTrue());
    }

    /// <summary>
    /// Plays only when no player line has started in the last 2.5 seconds. Otherwise the clip is
    /// dropped, not queued.
    /// </summary>
    public void PlayPlayerAudioInter(AudioClip se)
    {
        if (!playerAudioEnable)
        {
            return;
        }
        playerAudioEnable = false;
        AudioSourcePlayer.clip = se;
        AudioSourcePlayer.Play();
        if (playerCoroutine != null) //如果协程存启，先关闭再重整
            StopCoroutine(playerCoroutine);
        playerCoroutine = StartCoroutine(PlayPlayerAudioTrue());
    }

    IEnumerator PlayPlayerAudioTrue()
    {
        yield return playerWFS;
        playerAudioEnable = true;
    }

    /// <summary>
    /// Dropped while a PlayBossSEwfs block is running. Otherwise it replaces whatever the boss
    /// source is playing.
    /// </summary>
    public void PlayBossSE(AudioClip se)
    {
        if (!bossAudioEnable)
        {
            return;
        }      
        AudioSourceBoss.clip = se;
        AudioSourceBoss.Play();
    }

    /// <summary>
    /// Plays the clip and blocks PlayBossSE for dur seconds. A new call restarts the block with its
    /// own duration.
    /// </summary>
    public void PlayBossSEwfs(AudioClip se, float dur)
    {
        AudioSourceBoss.clip = se;
        AudioSourceBoss.Play();
        bossAudioEnable = false;
        bossWFS = new WaitForSeconds(dur);
        if (bossCoroutine != null) //如果协程存启，先关闭再重整
            StopCoroutine(bossCoroutine);
        bossCoroutine = StartCoroutine(BossPlayerAudioTrue());
    }

    IEnumerator BossPlayerAudioTrue()
    {
        yield return bossWFS;
        bossAudioEnable = true;
    }

    /// <summary>
    /// Ids 0 and 2 pick cached menu sounds. Any other id replays whatever mm6se last held.
    /// </summary>
    public void PlaySystemSE(int id)
    {
        if (id == 0)
        {
            if (mm6[0] == null)
                mm6[0] = Resources.Load<AudioClip>("Audio/MM6ok");
            mm6se = mm6[0];
        }
        else if (id == 2)
        {
            if (mm6[2] == null)
                mm6[2] = Resources.Load<AudioClip>("Audio/MM6select");
            mm6se = mm6[2];
        }
        AudioSourceSE.clip = mm6se;
        AudioSourceSE.Play();
    }

    public void PlaySystemBack()
    {
        if (mm6[1] == null)
            mm6[1] = Resources.Load<AudioClip>("Audio/MM6menu");
        mm6se = mm6[1];
        AudioSourceSE.clip = mm6se;
        AudioSourceSE.Play();
    }

    public void PlaySystemSE(AudioClip ac)
    {
        AudioSourceSE.clip = ac;
        AudioSourceSE.Play();
    }

    public void PlaySeGround(Vector2 v2)
    {
        if (groundSfx == null)
            groundSfx = Resources.Load<AudioClip>("Audio/ground");
        PlaySE(groundSfx, v2);
    }

    public void PlaySeShield(Vector2 v2)
    {
        if (shieldSfx == null)
            shieldSfx = Resources.Load<AudioClip>("Audio/shield");
        PlaySE(shieldSfx, v2);
    }

    public void PlaySeGuard(Vector2 v2)
    {
        // Random.Range with int arguments excludes the maximum, so guardNum is 0 or 1 with equal
        // chance. Each value picks one of two guard clips loaded on first use.
        guardNum = Random.Range(0, 2);
        if (guardNum == 0)
        {
            if (guardSfx[0] == null)
                guardSfx[0] = Resources.Load<AudioClip>("Audio/guard");
        }
        else if (guardNum == 1)
        {
            if (guardSfx[1] == null)
                guardSfx[1] = Resources.Load<AudioClip>("Audio/guard1");
        }
        PlaySE(guardSfx[guardNum], v2);
    }

    public void PlaySeDamageEnemy(Vector2 v2)
    {
        if (damageEnemySfx == null)
            damageEnemySfx = Resources.Load<AudioClip>("Audio/damageEnemy");
        PlaySE(damageEnemySfx, v2);
    }
}
