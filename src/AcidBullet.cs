/*
 * Acid round that bounces off armored targets without losing strength, and on other targets deals
 * its hit points as damage, then applies an acid damage-over-time effect to survivors.
 */
using Enemies;
using UnityEngine;

namespace Player.Cannon.Bullets;

public class AcidBullet : Bullet
{
    #region fields

    public int Duration;
    public int Damage;
    public float Interval;

    public GameObject EffectPrefab;

    #endregion

    #region public methods

    protected override float HitSomething(TakeHits something)
    {
        BounceIfNecessary(something);

        if (something.BounceBullets)
        {
            something.Touched(HitPoints);
            return 0.0f;
        }

        float dmgDone = something.Touched(HitPoints);
        // A target killed by the impact gets no DOT; the damage of each tick follows the shared
        // bonus factor.
        if (something.HitPoints > 0)
            DOTEffect.ApplyDOT("Acid", something, Duration, Damage*BonusHitFactor, Interval, 1, EffectPrefab);
        return dmgDone;
    }

    #endregion
}
