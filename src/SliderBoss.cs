using UnityEngine;
using TMPro;

/// <summary>
/// The boss's bars on the HUD; a boss asks for them while it wakes, with its stage id, whose
/// stage name the bar shows.
/// </summary>
public class SliderBoss : Singleton<SliderBoss>
{
    [SerializeField] Animator anim;
    [SerializeField] UISlider hpSlider;
    [SerializeField] UISlider mpSlider;
    [SerializeField] TMP_Text bossName;

    public UISlider InitHpSlider(int id)
    {
        bossName.text = PersistentSingleton<ReadAllText>.Instance.AllStageInfo().stageInfos[id].Name;
        return hpSlider;
    }

    /// <summary>
    /// The MP bar stays hidden unless a boss asks for it.
    /// </summary>
    public UISlider InitMpSlider()
    {
        mpSlider.gameObject.SetActive(true);
        return mpSlider;
    }

    public void PlayAnimToOn()
    {
        anim.Play("toOn");
    }

    public void PlayAnimToOff()
    {
        anim.Play("toOff");
    }
}
