/*
 * Gives a large enemy piece its draw order and half-life animation. At start, every object in
 * BigBoom.Explosions is drawn one order above this sprite. Each touch compares remaining hit
 * points against HitPointsFactor × MoskitoHitPoints.
 */
using UnityEngine;

// Used for Block 1, 2 and Garbage
public class BigBecky : BigEnemy
{
    private Animator _beckyAnimator;

    protected override void Start()
    {
        base.Start();
        var sr = GetComponent<SpriteRenderer>();
        // Make sure the explosions appear in front of us
        int order = sr.sortingOrder + 1;
        foreach (GameObject go in BigBoom.Explosions)
        {
            SpriteRenderer childSr = go.GetComponent<SpriteRenderer>();
            childSr.sortingOrder = order; 
        }
        _beckyAnimator = GetComponent<Animator>();
    }

    protected override void _doTouched()
    {
        int maxHP = (int)(HitPointsFactor * MoskitoHitPoints);
        // The cap is cut to an int before dividing.
        float HPratio = HitPoints / maxHP;

        // The HalfLife trigger is set again on every touch once the ratio is at or below half, not
        // only on the first such touch.
        if (HPratio <= 0.5f)
        {
            _beckyAnimator.SetTrigger("HalfLife");
        }
    }
}
