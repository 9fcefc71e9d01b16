using Enemies;
using UnityEngine;

namespace Player.Cannon.Bullets;

/// <summary>
/// Simple bullet that flies in straight line, going through enemies and bouncing on armors.
/// </summary>
public class RegularBullet : Bullet
{
    #region public methods
    protected override float HitSomething(TakeHits something)
    {
        BounceIfNecessary(something);

        if (!something.BounceBullets)
        {
            return something.Touched(HitPoints);
        }
        else
        {
            something.Touched(HitPoints);
            return 0.0f;
        }
    }
    #endregion
}
