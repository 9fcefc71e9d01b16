/*
 * Big gun that fires one atomic-node bullet per use. AtomicNodeIsLive spends a round, spawns the
 * bullet at the muzzle and clears the ship's CanInterruptBG flag; AtomicNodeLaunched sets the flag
 * again and retracts the big gun, so PlayerCanMove is false between the two.
 */
using UnityEngine;
using UnityEngine.UI;


public class AtomicNode : ABigGun 
{
	public Transform Muzzle;
	public GameObject BulletPrefab;
	public float ExplodeAfter;
	
	protected override string DeployTrigger {get{return "TriggerAtomicNode";}}
	protected override string FiringBool {get{return "FiringAtomicNode";}}

	private void AtomicNodeIsLive()
	{
		AudioController.Play("atomic_node");

		Rounds--;

		GameObject.Instantiate(BulletPrefab, Muzzle.position, Muzzle.rotation);

		// This G.O is especial. Need to prevent left right movement while this is launched
		SpaceShip.Instance.CanInterruptBG = false;

		NotifyWeaponFired();
	}
	
	private void AtomicNodeLaunched()
	{
		SpaceShip.Instance.CanInterruptBG = true;
		SpaceShip.Instance.RetractBigGun();
	}

	public override bool PlayerCanMove()
	{
		return SpaceShip.Instance.CanInterruptBG;
	}

	public override BigGunType BigGun {get {return BigGunType.ATOMIC_NODE;}}

	protected override void _doLoadUpgrades()
	{
		// Set on BulletPrefab itself, so bullets instantiated from it afterwards carry this damage
		// factor.
		BulletPrefab.GetComponent<TriggerExplosion>().DamageInBoomFactor = (float)Json["power"].Array[(int)Progression.Number].Number;
	}
}
