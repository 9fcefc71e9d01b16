/// <summary>
/// Exploding enemy that halves ScreenTravelTimeFactor and recomputes its speed on each jam event.
/// </summary>
public class Narval : ExplodingPiecesEnemy {

	protected void Start () {
		base.Start();
		Jammer.OnJammed += Jammed;
	}

	private void OnDestroy() {
		Jammer.OnJammed -= Jammed;
	}

	private void Jammed() {
		ScreenTravelTimeFactor /= 2;
		RecomputeSpeed();
	}
}
