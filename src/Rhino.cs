/*
 * Exploding enemy that switches to a faster animated state after enough hits; a jam event blocks
 * that switch for good.
 */
using UnityEngine;

public class Rhino : ExplodingPiecesEnemy {
	public int NbTouchedBeforHighSpeed;
	public float HighSpeedFactor;

	private Animator _rhinoAnimator;
	private int _nbTimesTouched;
	public SpriteRenderer HeadRenderer;
	private bool _canAccelerate;

	public void Start() {
		_rhinoAnimator = GetComponent<Animator>();
		_canAccelerate = true;
		// The animator must be set before base.Start, and the head is placed one order above the
		// body after base.Start has set all sprite orders.
		base.Start();

		var bodyRenderer = GetComponent<SpriteRenderer>();
		var order = bodyRenderer.sortingOrder;
		HeadRenderer.sortingOrder = order + 1;

		Jammer.OnJammed += Jammed;
	}

	protected override void _doTouched() {
		base._doTouched();
		if (!_canAccelerate)
			return;

		++_nbTimesTouched;
		// The exact match fires only once, on hit NbTouchedBeforHighSpeed × MoskitoHitPoints;
		// later hits don't speed it up again.
		if (_nbTimesTouched != NbTouchedBeforHighSpeed*TakeHits.MoskitoHitPoints)
			return;

		_rhinoAnimator.SetTrigger("TransitionTrigger");
		ScreenTravelTimeFactor *= HighSpeedFactor;
		RecomputeSpeed();
	}

	private void OnDestroy() {
		Jammer.OnJammed -= Jammed;
	}

	private void Jammed() {
		_canAccelerate = false;
	}
}
