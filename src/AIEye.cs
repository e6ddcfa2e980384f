/*
 * Eye enemy switched by AIEnya: StartWork revives it and triggers its attack, StopWork triggers
 * its death, and AnimFire shoots at the alert target.
 */
using UnityEngine;

public class AIEye : AI
{
    [SerializeField] private GunnerVelocityDmg gunnerEye;
    protected override void Upgrade()
    {
        ThirdUpgradeBasic(1);
        gunnerEye.Init(Mathf.RoundToInt(thirdArcAtk * 1.5f));
    }

    public void StartWork()
    {
        Rebirth();
        SetTriggerAttack();
    }
    public void StopWork()
    {
        SetTriggerDeath();
    }

    private void AnimFire()
    {
        gunnerEye.Fire(true, AlertTarget.transform);
    }
}
