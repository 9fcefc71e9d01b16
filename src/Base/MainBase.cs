/*
 * Keeps the health of the player's base on a 0 to 100 scale and stores it in PlayerPrefs through
 * FinalBaseHealth. Enemies entering its trigger deal their impact damage through BaseHit, and
 * Update adds regeneration every frame. Every health change goes through the private BaseHealth
 * setter, which refreshes the label and the wall damage visuals. OnBaseDestroyed fires once, the
 * first time health reaches zero.
 */
using Enemies;
using UI.InGame;
using UnityEngine;
using UnityEngine.UI;

namespace Base
{
    public class MainBase : MonoBehaviour
    {
        public delegate void BaseDestroyedEvent();

        private bool _baseDestroyed;

        public float RegenOverTime;

        public Toggle PlayerConnectedVisual;
        public Text MainBaseLabel;
        public Text MainBaseChangesLabel;
        private Animator _tween;
        private Animator _changesTween;
        public Levels.WallDamage WallDamage;

        public Color ColorWhenGood;
        public Color ColorWhenBad;
        public float WhenIsItBad;

        /// <summary>
        /// Set in Awake, so the last MainBase to wake becomes the instance.
        /// </summary>
        public static MainBase Instance { get; private set; }
        /// <summary>
        /// Backing store of BaseHealth, read and written in PlayerPrefs under the key
        /// FinalBaseHealth.
        /// </summary>
        public static float FinalBaseHealth
        {
            get { return PlayerPrefs.GetFloat("FinalBaseHealth", 0f); }
            set { PlayerPrefs.SetFloat("FinalBaseHealth", value); }
        }

        public event BaseDestroyedEvent OnBaseDestroyed;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            if (MainBaseLabel != null)
            {
                _tween = MainBaseLabel.GetComponent<Animator>();
            }
            if (MainBaseChangesLabel != null)
            {
                _changesTween = MainBaseChangesLabel.GetComponent<Animator>();
                MainBaseChangesLabel.enabled = false;
            }

            // Every Start sets health back to 100 and overwrites the stored value.
            BaseHealth = 100f;
            if (PlayerConnectedVisual != null)
            {
                Player.SpaceShip.Instance.OnShipConnected += () => PlayerConnectedVisual.isOn = true;
                Player.SpaceShip.Instance.OnShipDisconnected += () => PlayerConnectedVisual.isOn = false;
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag != "enemy")
            {
                return;
            }

            // Exploding-pieces enemies are told they touched the wall, separately from the damage
            // they deal.
            var enemy = other.gameObject.GetComponent<ExplodingPiecesEnemy>();
            if (enemy != null)
            {
                enemy.WallTouched();
            }

            var hittingEnemy = other.GetComponent<Enemy>();
            if (hittingEnemy != null)
            {
                BaseHit(hittingEnemy.DamageDealtOnImpact);
            }
        }

        public void BaseHit(float damage)
        {
            AudioController.Play("damage_base");

            if (_tween != null)
            {
                _tween.SetTrigger("tween");
            }

            if (MainBaseChangesLabel != null)
            {
                MainBaseChangesLabel.text = string.Format("-{0}", damage);
                MainBaseChangesLabel.enabled = true;
            }

            if (_changesTween != null)
            {
                _changesTween.SetTrigger("bigTweenDisappear");
            }

            // Example: health 57.6 and damage 10 give healthBefore 57 and new health 47.6, so
            // AddWallDamage gets 47 - 57 = -10. Health 5 and damage 10 is clamped to 0, giving -5.
            var healthBefore = (int)BaseHealth;
            BaseHealth = Mathf.Max(0f, BaseHealth - damage);
            Init.Story.Stats.Instance.AddWallDamage((int)BaseHealth - healthBefore);
            WallDamage.SetHealth((int) BaseHealth);

            // Returns unless health is zero and the base is not yet marked destroyed, so the event
            // fires at most once.
            if (!(BaseHealth <= 0f) || _baseDestroyed) return;
            BaseHealth = 0f;
            _baseDestroyed = true;

            if (OnBaseDestroyed != null)
            {
                OnBaseDestroyed.Invoke();
            }
        }

        private void Update()
        {
            // With RegenOverTime at 2, health rises by 2 per second, clamped between 0 and 100.
            BaseHealth = Mathf.Clamp(BaseHealth + RegenOverTime * Time.deltaTime, 0, 100);
        }

        /// <summary>
        /// The setter calls WallDamage.SetHealth only when the integer part changes, for example
        /// 47.9 to 47.2 does not. The label shows the integer percent, in ColorWhenGood above
        /// WhenIsItBad and in ColorWhenBad otherwise.
        /// </summary>
        private float BaseHealth
        {
            set { var oldBaseHealth = (int)FinalBaseHealth;
                FinalBaseHealth = value;
                if ((int)value != oldBaseHealth)
                {
                    WallDamage.SetHealth((int) value);
                }
                
			if (MainBaseLabel != null)
			{
				MainBaseLabel.text = string.Format("{0}%", (int)value);
                MainBaseLabel.color = value > WhenIsItBad ? ColorWhenGood : ColorWhenBad;	
			}
            }
            get { return FinalBaseHealth; }
        }
    }
}
