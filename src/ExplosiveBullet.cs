/*
 * Explosive round that bounces off armored targets at no cost. Otherwise it hits, triggers the
 * TriggerExplosion component on the same object and reports how many enemies the blast reached.
 */
using System;
using Enemies;
using UnityEngine;

namespace Player.Cannon.Bullets;

public class ExplosiveBullet : Bullet
{
    #region fields

    public static event Action<int> OnExplosion;

    private TriggerExplosion _explosion;

    #endregion

    #region public methods

    void Start()
    {
        _explosion = GetComponent<TriggerExplosion>();
    }

    protected override float HitSomething(TakeHits something)
    {
        BounceIfNecessary(something);

        if (something.BounceBullets)
        {
            something.Touched(HitPoints);
            return 0.0f;
        }

        float dmgDone = something.Touched(HitPoints);
        // The blast damage factor follows the shared bonus factor.
        _explosion.DamageInBoomFactor *= BonusHitFactor;
        int nbEnemiesTouched = _explosion.Boom();
        if (OnExplosion != null)
            OnExplosion(nbEnemiesTouched);
        return dmgDone;
    }

    #endregion
}
