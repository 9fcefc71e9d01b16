/*
 * Awards the SPIDERSHOT bonus on each critical hit of the DestroyTrigger on the same object;
 * without that component it does nothing.
 */
using Enemies.SpiderMama;
using UnityEngine;

public class SpiderShot : Bonus
{
    public override string OnBonusText
    {
        get { return "SPIDERSHOT"; }
    }

    protected override void Initialize()
    {
        DestroyTrigger trigger = GetComponent<DestroyTrigger>();
        if (trigger == null) return;

        trigger.OnCriticalHit += () => GiveBonus();
    }

    protected override void Reset()
    {
        //nothing
    }
}
