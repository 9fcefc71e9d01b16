/*
 * An enemy that draws its big-explosion sprites one sorting order above itself. When a hit leaves
 * it at half its maximum hit points or less, it triggers the half-life animation.
 */
namespace Enemies.BigBecky
{
    using UnityEngine;
    using Boss;

    public class BigBecky : BigEnemy
    {
        private Animator _beckyAnimator;

	    override protected void Awake()
	    {
	    	base.Awake();
            // The explosion sprites are placed one order above this sprite so they draw over it.
            var graphicsOrder = GetComponent<SpriteRenderer>().sortingOrder + 1;
	    	foreach(var explosion in BigBoom.Explosions)
	    	{
	    		var explosionRenderer = explosion.GetComponent<SpriteRenderer>();
		    	explosionRenderer.sortingOrder = graphicsOrder;
	    	}
            _beckyAnimator = GetComponent<Animator>();
        } 

        override protected void _doTouched()
		{
			base._doTouched();
			// The maximum is truncated to an integer. For example, 2.5 × 3 = 7.5 becomes 7.
			int maxHitPoints = (int)(HitPointsFactor * MoskitoHitPoints);
			float hitPointsRatio = HitPoints / maxHitPoints;
			// For example, a maximum of 100 and 50 hit points left gives 0.5, which sets the
			// trigger. Every later hit sets it again.
			if (hitPointsRatio <= 0.5f)
			{
				_beckyAnimator.SetTrigger("HalfLife");
			}
		}
    }
}
