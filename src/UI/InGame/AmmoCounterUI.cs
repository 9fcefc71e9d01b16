/*
 * Shows the Recycler's ammo count every frame, switches to warning or empty visuals as ammo runs
 * low, and fires the animator triggers "Warn" and "Danger". A reload fires "tween". While special
 * ammo is loaded, its color replaces the warning colors, and the label splits the count into
 * special and regular rounds.
 */
using Player.Recycler;
using UnityEngine;
using UnityEngine.UI;
using Player;


namespace UI.InGame
{
    public class AmmoCounterUI : MonoBehaviour
    {
		private Text _ammoCountLabel;
        private Animator _animator;
		
        /// <summary>
        /// Used as a fraction of capacity. For example, 0.2 with a capacity of 50 warns at 10
        /// rounds or fewer.
        /// </summary>
        [Tooltip("Under which percent of the ammo capacity do we start warning the player")]
		public float WarnAtPctEmpty;
		
		public GameObject WarnSprite;
		
		public string TextWhenEmpty;
        protected Color NormalStateColor;
		public Color AlmostEmptyColor;
		public Color EmptyColor;

        private bool _firingSpecialAmmo;

        // Use this for initialization
        private void Start () {                                
		    _animator = GetComponent<Animator>();                    
			
			_ammoCountLabel = GetComponent<Text>();      
		    _firingSpecialAmmo = false;
			NormalStateColor = _ammoCountLabel.color;
			
			
			WarnSprite.SetActive(false);	

			Recycler.Instance.OnAmmoReloaded += () =>
				_animator.SetTrigger("tween");

            Recycler.Instance.OnAmmoTypeChanged += (bulletType, bulletColor) =>
	            {
	                // We use special ammo?
	                _firingSpecialAmmo = bulletType != BulletPool.BulletType.Regular;
	                
                    // We apply special ammo color on screen
                    _ammoCountLabel.color = bulletColor;
	            };
		}
		
	    private void Update() 
	    {
            var ammo = Recycler.Instance.Ammo;
            var ammoCapacity = Recycler.Instance.AmmoCapacity;

		    if (ammo>0) 
		    {
		        // Warn runs, and fires its trigger, on every frame while ammo stays at or under
		        // the threshold.
		        if (ammo <= ammoCapacity * WarnAtPctEmpty) 
                    Warn();  
		        else
			        AllGood();

                // For example, 3 special rounds with 10 ammo in total shows "3+7".
                _ammoCountLabel.text = Recycler.Instance.SpecialAmmoRoundsLeft > 0 ?
                    $"{Recycler.Instance.SpecialAmmoRoundsLeft}+{ammo - Recycler.Instance.SpecialAmmoRoundsLeft}":
                    $"{ammo}";
		    }
		    else 
		    {
				Empty();
			}								
		}
		
		private void AllGood() 
		{
			WarnSprite.SetActive(false);	
		    if (!_firingSpecialAmmo)
		    {
                _ammoCountLabel.color = NormalStateColor;
            }

        }

        private void Warn() 
		{
			WarnSprite.SetActive(true);
			_animator.SetTrigger("Warn");
		    if (!_firingSpecialAmmo)
		    {
                _ammoCountLabel.color = AlmostEmptyColor;
            }
		}
		
		private void Empty() 
		{	
			WarnSprite.SetActive(false);
			_animator.SetTrigger("Danger");
			_ammoCountLabel.text = TextWhenEmpty;
		    if (!_firingSpecialAmmo)
		    {
		        _ammoCountLabel.color = EmptyColor;
            }
		}
	}
}
