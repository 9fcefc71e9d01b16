/*
 * Twin enemy that, after WaitBeforeDeploy, stops, slides up or down, then plays its Deploy
 * animation; Deployed restores its speed. Once deployed, each hit requests a shield from the
 * parent after TimeBeforeRequestShield and lights the shield lights. Its death is reported upwards
 * as TwinDied.
 */
using UnityEngine;
using System.Collections;

public class Twin : ExplodingPiecesEnemy {
	public bool UpTwin;
	public float WaitBeforeDeploy;
	public float TransitionTime;
	public float DeltaY;
	public float TimeBeforeRequestShield;
	public GameObject ShieldActivatingLights;

	private Vector2 speed;
	private bool _deployed;

	private void Start() {
		base.Start();
		StartCoroutine("DoMoveY");
		ShieldActivatingLights.SetActive(false);
	}

	protected override void _doTouched() {
		base._doTouched();
		if (_deployed) {
			// Hits taken before deployment never request a shield.
			Invoke("RequestShield", TimeBeforeRequestShield);
		}
	}

	protected override void _doDie() {
		base._doDie();
		SendMessageUpwards("TwinDied", this);
	}

	private void RequestShield() {
		SendMessageUpwards("GetShield", this);
		ShieldActivatingLights.SetActive(true);
	}

	public void LoseShield() {
		ShieldActivatingLights.SetActive(false);
	}

	public void ObtainShield(GameObject sharedShield) {
		if (sharedShield == null)
			return;

		// The shared shield is reparented to this twin and centred on it.
		sharedShield.transform.parent = transform;
		sharedShield.transform.localPosition = Vector2.zero;
	}

	private IEnumerator DoMoveY() {
		yield return new WaitForSeconds(WaitBeforeDeploy);
		speed = rigidbody2D.velocity;
		rigidbody2D.velocity = Vector2.zero;
		// Each 1/60 s step moves DeltaY/60, so the slide covers about DeltaY per second of
		// TransitionTime, e.g. 0.5 s moves half of DeltaY.
		for (float i = 0; i < TransitionTime; i += 1f/60) {
			transform.position += new Vector3(0, (UpTwin ? 1 : -1) * DeltaY/60, 0);
			yield return new WaitForSeconds(1f/60);
		}

		GetComponent<Animator>().SetTrigger("Deploy");
	}

	private void Deployed() {
		// Restores the velocity saved in DoMoveY and allows later hits to request a shield.
		rigidbody2D.velocity = speed;
		_deployed = true;
	}
}
