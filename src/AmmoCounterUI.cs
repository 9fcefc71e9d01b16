/*
 * Shows the ammo count from the Recycler singleton and colours it by state. Start caches the Text
 * and Animator on this object, records the label's starting colour and subscribes to reload and
 * ammo-type events. Update reads ammo and capacity every frame and picks AllGood, Warn or Empty.
 * Each state sets the warning sprite and, unless special ammo is active, recolours the label, so a
 * bullet colour set by the type-change event survives state changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmmoCounterUI : MonoBehaviour {
	
	private Text _ammoCountLabel;
	private Animator _animator;

	[Tooltip("Under which percent of the ammo capacity do we start warning the player")]
	public float WarnAtPctEmpty;
	
	public GameObject WarnSprite;
	public string TextWhenEmpty;

	protected Color NormalStateColor;
	public Color AlmostEmptyColor;
	public Color EmptyColor;

	private bool _firingSpecialAmmo;

	private void Start()
	{
		this._animator = base.GetComponent<Animator>();
		this._ammoCountLabel = base.GetComponent<Text>();

		this._firingSpecialAmmo = false;

		// Read before any ammo-type event can recolour the label, so AllGood can restore the
		// starting colour.
		this.NormalStateColor = this._ammoCountLabel.color;

		WarnSprite.SetActive(false);

		Recycler.Instance.OnAmmoReloaded += () => 
		{
			this._animator.SetTrigger("tween");
		};

		Recycler.Instance.OnAmmoTypeChanged += (BulletPool.BulletType bulletType, Color bulletColor) => 
		{
			// Any type other than Regular counts as special and keeps its colour until a Regular
			// change arrives.
			this._firingSpecialAmmo = bulletType != BulletPool.BulletType.Regular;
			this._ammoCountLabel.color = bulletColor;
		};
	}

	private void Update()
	{
		var ammo = Recycler.Instance.Ammo;
		var capacity = Recycler.Instance.AmmoCapacity;
		
		if (ammo > 0)
		{
			// WarnAtPctEmpty multiplies capacity directly: capacity 30 with 0.2 warns at 6 rounds
			// or fewer.
			if (ammo <= capacity * WarnAtPctEmpty)
			{
				this.Warn();
			}
			else 
			{
				this.AllGood();
			}
			// With 3 special rounds out of 10, the label reads "3+7"; with none it shows the plain
			// count.
			this._ammoCountLabel.text = Recycler.Instance.SpecialAmmoRoundsLeft > 0 ? 
				string.Format("{0}+{1}", Recycler.Instance.SpecialAmmoRoundsLeft, ammo - Recycler.Instance.SpecialAmmoRoundsLeft) : 
				string.Format ("{0}", ammo);
		}
		else
		{
			// Reached when ammo is zero or below; this trigger and the Warn trigger are set again
			// on every frame the state holds.
			this.Empty();
		}
	}

	private void AllGood()
	{
		WarnSprite.SetActive (false);

		if (!this._firingSpecialAmmo)
			this._ammoCountLabel.color = this.NormalStateColor;
	}

	private void Warn()
	{
		WarnSprite.SetActive (true);
		this._animator.SetTrigger("Warn");

		if (!this._firingSpecialAmmo)
			this._ammoCountLabel.color = this.AlmostEmptyColor;
	}

	private void Empty()
	{
		WarnSprite.SetActive (false);
		this._animator.SetTrigger("Danger");
		this._ammoCountLabel.text = this.TextWhenEmpty;

		if (!this._firingSpecialAmmo)
			this._ammoCountLabel.color = this.EmptyColor;
	}
}
