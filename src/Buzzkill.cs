/*
 * A Buzzkill enemy that raises a timed shield. Once it has taken enough hits while unshielded, it
 * stops moving and starts its shield animation. While shielded, hits are ignored.
 * ShieldAnimationCompleted shows the shield object and schedules DoUnshield, which restores speed
 * and drops the shield. A jammer event turns shielding off for good.
 */
using UnityEngine;

public class Buzzkill : ExplodingPiecesEnemy 
{
	private float _hitsToShield;
	private int _hitsSinceLastShield;
	public float ShieldEveryPctLost;
	public float WaitBeforeUnshield;
	public GameObject Shield;
	private Animator _animator;
	private float _originalScreenTravelFactor;
	private bool _shieldActive;
	private bool _canShield;

	// Use this for initialization
	protected override void Start () 
	{
		base.Start();
		_canShield = true;
		_shieldActive = false;
		_originalScreenTravelFactor = ScreenTravelTimeFactor;
		_animator = GetComponent<Animator>();
		// The result is cut to an int. For example, ShieldEveryPctLost 0.25 and HitPointsFactor 20
		// give a shield every 5 hits.
		_hitsToShield = (int)(ShieldEveryPctLost * HitPointsFactor);
		if (Shield != null)
		{
			Shield.SetActive(false);
		}
		// The handler is a static event, so it is removed in OnDestroy so that a destroyed
		// Buzzkill is no longer called.
		Jammer.OnJammed += Jammed;
	}

	void OnDestroy()
	{
		Jammer.OnJammed -= Jammed;
	}

	protected override void _doTouched ()
	{
		// don't take hit in shield mode
		if (_shieldActive)
		{
			// Hits are also ignored, and not counted, from the moment the shield animation starts.
			return;
		}

		base._doTouched ();

		// don't create shield if it is not allowed
		if (!_canShield)
		{
			return;
		}

		_hitsSinceLastShield++;
		if (_hitsSinceLastShield >= _hitsToShield)
		{
			_hitsSinceLastShield = 0;
			_animator.SetTrigger("Shield");
			// A zero factor gives zero velocity through RecomputeSpeed, so the enemy halts while
			// shielded.
			ScreenTravelTimeFactor = 0;
			RecomputeSpeed();
			_shieldActive = true;
		}
	}

	public void ShieldAnimationCompleted()
	{
		if (Shield != null)
		{
			Shield.SetActive(true);
		}
		Invoke("DoUnshield", WaitBeforeUnshield);
	}

	private void DoUnshield()
	{
		ScreenTravelTimeFactor = _originalScreenTravelFactor;
		RecomputeSpeed();
		if (Shield != null)
		{
			Shield.SetActive(false);
		}
		_animator.SetTrigger("Unshield");
		_shieldActive = false;
	}

	private void Jammed()
	{
		_canShield = false;
	}
}
