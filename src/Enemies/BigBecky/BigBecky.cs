namespace Enemies.BigBecky
{
    using UnityEngine;
    using Boss;

    /// <summary>
    /// Large enemy that draws its explosions above itself and plays a half-life animation.
    /// </summary>
    public class BigBecky : BigEnemy
    {
        private Animator _beckyAnimator;

	    override protected void Awake()
	    {
	    	base.Awake();
            // Explosions draw one step above the body.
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
			int HitPointMax = (int)(HitPointsFactor * Enemies.TakeHits.MoskitoHitPoints);
			// Checks the ratio to a maximum of HitPointsFactor times the standard enemy hit
			// points.
			float HitPRemaining = HitPoints / HitPointMax;
			if (HitPRemaining <= 0.5f)
			{
				_beckyAnimator.SetTrigger("HalfLife"); ;
			}
		}
    }
}
