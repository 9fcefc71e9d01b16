/*
 * Single-shot big gun: when live it spends one round, spawns a supershot bullet at the muzzle and
 * asks to retract, blocking player movement until the launch completes.
 */
using UnityEngine;

public class Supershot : ABigGun
{
    public GameObject SuperShotBulletPrefab;
    public Transform Muzzle;




    protected override string DeployTrigger      { get { return "TriggerSupershot"; } }
    protected override string FiringBool         { get { return "FiringSupershot"; } }
    public override bool      PlayerCanMove       () { return SpaceShip.Instance.CanInterruptBG; }

    void SupershotIsLive()
    {
        --Rounds;
        AudioController.Play("supershot");
        // PlayerCanMove reads this flag, so movement stays locked until SupershotLaunched sets it
        // back.
        SpaceShip.Instance.CanInterruptBG = false;

        GameObject bullet = Instantiate(SuperShotBulletPrefab);
        bullet.transform.position = Muzzle.position;
        NotifyWeaponFired();
        SpaceShip.Instance.RetractBigGun();
    }

    void SupershotLaunched()
    {
        SpaceShip.Instance.CanInterruptBG = true;
    }

    public override BigGunType BigGun { get { return BigGunType.SUPERSHOT; } }

    protected override void _doLoadUpgrades()
    {
        // Sets the prefab's hit points, which later instances copy and use as both damage and
        // strength.
        SuperShotBulletPrefab.GetComponent<Bullet>().HitPoints = (float) Json["power"].Array[Progression.Number].Number;
    }
}
