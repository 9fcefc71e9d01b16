/*
 * Bullet that can be halted in place, shakes the screen and spawns a flare on blast, and returns 0
 * from HitSomething.
 */
using UnityEngine;

public class AtomicBomb : Bullet 
{
	public GameObject BlastFlarePrefab;

	public void StopMe()
	{
		ScreenTravelTime.x = 0;
		RecomputeVelocity();
	}

	public void StartBlast()
	{
		ScreenShake.Instance.SetShake(0.6f, 3.5f);
		GameObject.Instantiate(BlastFlarePrefab);
	}

	protected override float HitSomething (TakeHits something)
	{
		return 0;
	}
}
