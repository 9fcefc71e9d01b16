/*
 * Rapid-fire big gun that, while in use and live, fires pooled bullets at three times the main
 * cannon's rate, cycling through FiringAngles around BulletOrigin. A coroutine gates each shot,
 * and retracting stops it so firing cannot resume.
 */
using UnityEngine;
using System.Collections;

public class VulcainGun : ABigGun
{
    #region fields

    public Transform BulletOrigin;
    public Transform Muzzle;
    public BulletPool BulletPool;

    private float _bulletDamageFactor;

    private bool _canFire;

    public float[] FiringAngles;

    private int _currentFiringAngleIndex;

    [HideInInspector]
    public float RateOfFire;

    #endregion

    protected override string DeployTrigger { get { return "TriggerVulcain"; } }
    protected override string FiringBool    { get { return "FiringVulcain"; } }

    #region unity methods

    void Start()
    {
        base.Start();

        _currentFiringAngleIndex = 0;
        // With a cannon cooldown of 0.3 s this gives 10 shots per second.
        RateOfFire = 3 / SpaceShip.Instance.CannonCooldown;
    }

    #endregion

    #region protected

    public override bool PlayerCanMove() { return true; }

    void VulcainIsLive()
    {
        _canFire = true;
        NotifyWeaponFired();
    }

    /// <summary>
    /// Stopping a pending DoFire keeps it from setting _canFire back to true after the retract.
    /// </summary>
    protected override void DoRetract()
    {
        // stop firing
        this.StopAllCoroutines();
        _canFire = false;
    }

    void Update()
    {
        if (!InUse || !_canFire)
            return;

        Shoot();
    }

    void Shoot()
    {
        if (Rounds <= 0)
        {
            SpaceShip.Instance.RetractBigGun();
            return;
        }

        --Rounds;
        AudioController.Play("vulcain");

        Bullet shotBullet = BulletPool.GetVulcainBullet();
        shotBullet.HitPoints = _bulletDamageFactor;

        shotBullet.transform.position = Muzzle.transform.position;
        // Rotates both position and heading around BulletOrigin; the pool reset the rotation, so
        // the angle is absolute.
        shotBullet.transform.RotateAround(
            BulletOrigin.transform.position,
            Vector3.forward,
            FiringAngles[_currentFiringAngleIndex]
        );
        // Activation comes last because enabling computes the velocity from the rotation just set.
        shotBullet.gameObject.SetActive(true);

        // Cycles the angles: with three, the indices go 0, 1, 2, 0; FiringAngles must not be
        // empty.
        _currentFiringAngleIndex = (_currentFiringAngleIndex + 1) % FiringAngles.Length;

        StartCoroutine(DoFire());
    }

    IEnumerator DoFire()
    {
        _canFire = false;
        yield return new WaitForSeconds(1.0f/RateOfFire);
        _canFire = true;
    }

    #endregion

    public override BigGunType BigGun { get { return BigGunType.VULCAIN_GUN; } }

    protected override void _doLoadUpgrades()
    {
        _bulletDamageFactor = (float) Json["power"].Array[Progression.Number].Number;
    }
}
