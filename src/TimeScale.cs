using UnityEngine;

/// <summary>
/// Pauses and resumes game time; raising onTimeScale1 resumes it from anywhere.
/// </summary>
public class TimeScale : Singleton<TimeScale>
{
    public static System.Action onTimeScale1;

    private void OnEnable()
    {
        onTimeScale1 += SetTimeScale1;
    }

    private void OnDisable()
    {
        onTimeScale1 -= SetTimeScale1;
    }

    public void SetTimeScale0()
    {
        Time.timeScale = 0;
    }

    public void SetTimeScale1()
    {
        Time.timeScale = 1;
    }
}
