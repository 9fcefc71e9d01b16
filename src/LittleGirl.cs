/*
 * Exploding enemy whose animator moves to a damage stage as health drops; it also fires its
 * TriggerExplosion when it dies.
 */
using UnityEngine;

public class LittleGirl : ExplodingPiecesEnemy {
	private Animator _animator;
	private TriggerExplosion _explosion;

	protected override void Start() {
		base.Start();
		_animator = GetComponent<Animator>();
		_explosion = GetComponent<TriggerExplosion>();
	}

	protected override void _doDie() {
		base._doDie();
		_explosion.Boom();
	}

	protected override void _doTouched() {
		base._doTouched();
		var cantidadVida = (int)(HitPointsFactor * TakeHits.MoskitoHitPoints);
		// HitPoints is a float, so this gives a fraction, read after Touched has subtracted the
		// damage, e.g. a maximum of 6 and 1 left gives 0.17 and Stage2, while 3 left gives 0.5 and
		// Stage1.
		var fraccionVida = HitPoints / cantidadVida;

		if (_animator == null)
			return;
		if (fraccionVida < 0.33333334f)
			_animator.SetTrigger("Stage2");
		else if ((fraccionVida < 0.6666667f))
			_animator.SetTrigger("Stage1");
	}
}
