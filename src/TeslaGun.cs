/*
 * Area big gun: each shot spends one round, damages every living enemy by a multiple of the base
 * moskito hit points and shows a hit effect on each, then freezes all enemies for FreezeTime
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class TeslaGun : ABigGun
{
    public delegate void DamageDealtEvent(TakeHits thing, float dmg);
    public event DamageDealtEvent OnDamageDealt;

    public GameObject HitPrefab;
    public float      ShockDamageFactor;
    public float      FreezeTime;




    protected override string DeployTrigger { get { return "TriggerTesla"; } }
    protected override string FiringBool    { get { return "FiringTesla"; } }

    void TeslaIsLive()
    {
        --Rounds;
        NotifyWeaponFired();
        AudioController.Play("tesla_gun");

        Enemy[] enemies = Enemy.GetAllLivingEnemies();
        foreach(Enemy e in enemies)
        {
            GameObject hit = Instantiate(HitPrefab);
            hit.transform.Rotate(Vector3.forward, Random.value*180f);

            // With ShockDamageFactor 2, each enemy takes twice the base moskito hit points.
            float dmgDone = e.Touched(ShockDamageFactor*TakeHits.MoskitoHitPoints);
            if (OnDamageDealt != null)
                OnDamageDealt(e, dmgDone);

            // A killed enemy's effect stays where it died for 1 s; a survivor's effect is parented
            // to it, follows it and lasts 2 s.
            if (e.HitPoints <= 0.0f)
            {
                hit.transform.position = e.transform.position;
                Destroy(hit, 1.0f);
            }
            else
            {
                hit.transform.parent = e.transform;
                hit.transform.localPosition = Vector3.zero;
                Destroy(hit, 2.0f);
            }
        }

        StartCoroutine(FreezeAndGo());
    }

    void TeslaFired()
    {
        SpaceShip.Instance.RetractBigGun();
    }

    /// <summary>
    /// Unfreezing depends on this coroutine running on this component for the full FreezeTime.
    /// </summary>
    IEnumerator FreezeAndGo()
    {
        Enemy.FreezeAllEnemies();
        yield return new WaitForSeconds(FreezeTime);
        Enemy.UnFreezeAllEnemies();
    }

    /// <summary>
    /// Movement is blocked for the whole time the gun is in use.
    /// </summary>
    public override bool PlayerCanMove() { return !InUse; }

    public override BigGunType BigGun { get { return BigGunType.TESLA_GUN; } }

    protected override void _doLoadUpgrades()
    {
        ShockDamageFactor = (float) Json["power"].Array[Progression.Number].Number;
    }
}
