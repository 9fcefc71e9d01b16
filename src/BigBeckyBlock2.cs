/*
 * Makes the second Big Becky block take over the boss gauge and, on death, release the garbage
 * piece and end the spawning run.
 */
using UnityEngine;

public class BigBeckyBlock2 : BigBecky
{
    public GameObject Garbage;
    
    public void OnBlock1Destroyed()
    {
        // Refills the gauge to this block's current hit points, so it starts full for block 2.
        BossGaugeUpdater.InitFull (HitPoints);
    }

    protected override void _doTouched ()
    {
        base._doTouched ();
        
        BossGaugeUpdater.SetValue (HitPoints);
    }

    protected override void _doDie()
    {
        base._doDie();
        if (Garbage != null )
        {
            // The copy is placed where this block died and activated, because the Garbage object
            // may be inactive.
            var go = Instantiate(Garbage);
            go.transform.position = transform.position;
            go.SetActive(true);
        }
        YAMGEnemiesSpawn.Instance.CancelAndKillSpawns();
    }
}
