/*
 * Round that passes through armored targets without damaging them, raising a static event instead,
 * and deals its full hit points to other targets.
 */
using System;
using Enemies;
using UnityEngine;

namespace Player.Cannon.Bullets;

public class PiercingBullet : Bullet
{
    public static event Action OnShieldPierced;

    #region public methods

    protected override float HitSomething(TakeHits something)
    {
        // inflicts no damage if hits an armor
        if (something.BounceBullets)
        {
            if (OnShieldPierced != null)
                OnShieldPierced();
            // Zero damage leaves the bullet's strength intact.
            return 0;
        }
        else
            return something.Touched(HitPoints);
    }

    #endregion
}
