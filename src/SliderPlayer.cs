/*
 * Scene singleton that hands out the player HUD's HP, MP and EXP sliders, the flag animator and
 * the cooldown widgets. Asking for the HP slider also plays the HUD's "on" animation.
 */
using UnityEngine;
using TMPro;

public class SliderPlayer : Singleton<SliderPlayer>
{
    [SerializeField] Animator anim;
    [SerializeField] UISlider hpSlider;
    [SerializeField] UISlider mpSlider;
    [SerializeField] UISlider expSlider;
    [SerializeField] Animator flag;
    [SerializeField] PlayerCD[] playerCd;
    [SerializeField] Sprite[] playerCdIcon;

    int curplayerCd = 0;
    PlayerCD curPlayerCd;

    public UISlider GetHpSlider()
    {
        anim.Play("on");
        return hpSlider;
    }

    public UISlider GetMpSlider()
    {
        return mpSlider;
    }

    public UISlider GetExpSlider()
    {
        return expSlider;
    }

    public Animator GetFlag()
    {
        return flag;
    }

    /// <summary>
    /// Each call takes the next unused PlayerCD slot in order, gives it icon iconID and enables it.
    /// Calls must not outnumber the playerCd entries, because the counter is never reset.
    /// </summary>
    public PlayerCD GetPlayerCD(int iconID)
    {
        curPlayerCd = playerCd[curplayerCd];
        playerCd[curplayerCd].SetIcon(playerCdIcon[iconID]);
        playerCd[curplayerCd].gameObject.SetActive(true);
        curplayerCd++;
        return curPlayerCd;
    }
}
