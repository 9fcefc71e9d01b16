/*
 * Exploding enemy that releases its child babies on a normal death. A critical hit through its
 * DestroyTrigger instead swaps in CriticalExplosion, kills it at once and records a perfect kill.
 */
using UnityEngine;

public class SpiderMama : ExplodingPiecesEnemy {
	public GameObject[] Babies;
	public float BabiesMaxRadius;
	public Transform BabiesCenter; 
	public GameObject CriticalExplosion;

	private bool _criticalHit;

	public void Start() {
		base.Start();
		GetComponentInChildren<DestroyTrigger>().OnCriticalHit += CriticalHit;
		foreach (var baby in Babies) {
			baby.SetActive(false);
		}
	}

	protected override void _doDie() {
		base._doDie();
		if (!_criticalHit) {
			SpawnBabies();
		} else {
			Stats.Instance.AddSpiderMamaPerfectKill();
		}
	}

	private void CriticalHit() {
		PreInstanciatedExplosion = Instantiate(CriticalExplosion);
		ScaleAndRotateExplosion = false;
		_criticalHit = true;
		// Damage one above full health guarantees death, e.g. a factor of 4 deals 5.
		Touched((int)(TakeHits.MoskitoHitPoints * HitPointsFactor) + 1);
	}

	public void SpawnBabies() {
		foreach (var baby in Babies) {
			// Babies are moved to the mama's parent so they survive her destruction.
			// CenterPosition and Radius are set before activation so SpiderBaby.Start reads them.
			baby.transform.parent = transform.parent;
			var spider = baby.GetComponent<SpiderBaby>();
			spider.CenterPosition = BabiesCenter.position;
			spider.Radius = BabiesMaxRadius;
			baby.SetActive(true);
			baby.transform.parent = transform.parent;
		}
	}

	private void OnDrawGizmos() {
		Gizmos.DrawWireSphere(BabiesCenter.position, BabiesMaxRadius);
	}

	private void OnDestroy() {
		var destroyTrigger = GetComponentInChildren<DestroyTrigger>();
		if (destroyTrigger != null)
			destroyTrigger.OnCriticalHit -= CriticalHit;
	}
}
