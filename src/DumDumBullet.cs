/*
 * Kickback round that damages and pushes back every target it hits, armored or not, and announces
 * each kickback through a static event.
 */
using System;
using Enemies;
using UnityEngine;

namespace Player.Cannon.Bullets;

public class DumDumBullet : Bullet
{
    #region fields

    public int Strength;

    public static event Action OnEnemyKickedBack;

    #endregion

    #region public methods

    protected override float HitSomething(TakeHits something)
    {
        BounceIfNecessary(something);

        if (something.BounceBullets)
        {
            // Armored targets also push back their parent Enemy, and their damage still counts
            // against the bullet.
            something.GetComponentInParent<Enemy>().Kickback(Strength);
        }
        float dmgDone = something.Touched(HitPoints);
        something.Kickback(Strength);
        if (OnEnemyKickedBack != null)
            OnEnemyKickedBack();
        return dmgDone;
    }
    #endregion
}
