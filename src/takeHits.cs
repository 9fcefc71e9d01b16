/*
 * Tracks hit points as HitPointsFactor × MoskitoHitPoints. Touched subtracts damage, runs the
 * touched hook, raises the events, dies at zero or below, then pushes the object right.
 */
using UnityEngine;

public class TakeHits : MonoBehaviour {
	public delegate void TouchedEvent(float damage, bool wasKilled);
	public static readonly int MoskitoHitPoints = 1;

    public float HitPointsFactor;
	public bool BounceBullets;
	public float HitPoints;

	public static event TouchedEvent OnAnyEnemyTouched;
    public event TouchedEvent OnTouched;

    protected virtual void Start()
    {
        HitPoints = HitPointsFactor * MoskitoHitPoints;
    }

	public float Touched(float damage)
    {
		// A dead target ignores further hits and reports 0 damage.
		if (HitPoints <= 0)
		    return 0;
        
        // Check overkills
        float validDamage = HitPoints - damage > 0 ? damage : HitPoints;

		HitPoints -= damage;
		_doTouched();
		bool wasKilled = HitPoints <= 0;

		// Hits on objects with BounceBullets are left out of the global event.
		if (OnAnyEnemyTouched != null && !BounceBullets)
			OnAnyEnemyTouched(validDamage, wasKilled);
    
		if (OnTouched != null)
			OnTouched(validDamage, wasKilled);
        
        if (wasKilled)
		    _doDie();
        
        // Kickback still runs after _doDie, because Destroy removes the object only at the end of
        // the frame.
        Kickback(validDamage);

		return validDamage;
	}

	public void Kickback(float strength) {
		// Push distance shrinks with toughness, e.g. 1 damage on a factor of 2 moves it 0.1 units.
		var kickbackFactor = strength / HitPointsFactor / 5;
		transform.position += new Vector3(kickbackFactor, 0, 0);
	}

	protected virtual void _doDie() {
		Destroy(this.gameObject);
	}

	protected virtual void _doTouched() {
		AudioController.Play("shield");
	}
}
