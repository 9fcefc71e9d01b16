using UnityEngine;

public class PiercingBullet : Bullet
{
    #region public methods

    protected override float HitSomething(TakeHits something)
    {
        // inflicts no damage if hits an armor
        if (something.BounceBullets)
            return 0;
        else
            return something.Touched(HitPoints);
    }

    #endregion
}
