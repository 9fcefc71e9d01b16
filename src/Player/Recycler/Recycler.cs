using System;
using Init.Story;
using Scraps;
using UnityEngine;

namespace Player.Recycler
{
    /// <summary>
    /// Turns what the docked ship vacuums into ammunition, metal and weapon rounds. Scrap metal
    /// fragments gather in a batch, and every MetalBatchSize fragments make one metal. A bullet
    /// crate loads its rounds as special ammunition, fired before the regular rounds.
    /// </summary>
    public class Recycler : MonoBehaviour
    {
        public int AmmoCapacity;
        public float MetalBatchSize = 1f;
        public Color RegularAmmoColor = Color.white;

        public event Action OnAmmoEmpty = () => { };
        public event Action OnAmmoReloaded = () => { };
        public event Action<BulletPool.BulletType, Color> OnAmmoTypeChanged = (type, color) => { };
        public event Action<int> OnMetalRecycled = nb => { };

        public static Recycler Instance { get; private set; }

        public int Ammo { get; private set; }
        public int SpecialAmmoRoundsLeft { get; private set; }

        private bool _open;
        private bool _infiniteAmmo;
        private float _metalBatch;

        private void Awake()
        {
            Instance = this;
            Ammo = AmmoCapacity;
        }

        public bool HasAmmo()
        {
            return Ammo > 0;
        }

        public void Open()
        {
            _open = true;
        }

        public void Close()
        {
            _open = false;
        }

        public void SetInfiniteAmmo()
        {
            _infiniteAmmo = true;
            Ammo = AmmoCapacity;
        }

        /// <summary>
        /// Takes one round, a special one first while any are left.
        /// </summary>
        public void Shoot()
        {
            if (_infiniteAmmo || Ammo <= 0)
            {
                return;
            }

            Ammo--;
            if (SpecialAmmoRoundsLeft > 0 && --SpecialAmmoRoundsLeft == 0)
            {
                ChangeAmmoType(BulletPool.BulletType.Regular, RegularAmmoColor);
            }

            if (Ammo == 0)
            {
                Stats.Instance.AddZeroAmmo();
                OnAmmoEmpty();
            }
        }

        /// <summary>
        /// Garbage is recycled only while the recycler is open, that is while the ship is docked.
        /// </summary>
        public void Recycle(AGarbage garbage)
        {
            if (!_open)
            {
                return;
            }

            var ammo = garbage as AmmoGarbage;
            if (ammo != null)
            {
                AddAmmo(ammo.NbAmmo);
                AddMetalFragments(ammo.NbMetalFragment);
            }

            var metal = garbage as MetalGarbage;
            if (metal != null)
            {
                AddMetal(metal.NbMetal);
            }

            var bigGunRounds = garbage as BigGunGarbage;
            if (bigGunRounds != null && SpaceShip.Instance.CurrentBigGun != null)
            {
                SpaceShip.Instance.CurrentBigGun.Reload(bigGunRounds.NbBigGunAmmo);
                Stats.Instance.AddBigGunCrateCollected();
            }

            var abilityRounds = garbage as SpecialAbilityGarbage;
            if (abilityRounds != null && SpaceShip.Instance.CurrentSpecialAbility != null)
            {
                SpaceShip.Instance.CurrentSpecialAbility.Reload(abilityRounds.NbSpecialAbilityAmmo);
                Stats.Instance.AddSpecialAbilityCrateCollected();
            }
        }

        /// <summary>
        /// The crate's rounds replace any special rounds left, within the ammunition capacity.
        /// </summary>
        public void Recycle(BulletCrate crate)
        {
            if (!_open)
            {
                return;
            }

            Stats.Instance.AddTruckCollected(crate.BulletType);
            AddAmmo(crate.Rounds);
            SpecialAmmoRoundsLeft = Mathf.Min(crate.Rounds, Ammo);
            ChangeAmmoType(crate.BulletType, crate.BulletColor);
        }

        private void ChangeAmmoType(BulletPool.BulletType type, Color color)
        {
            SpaceShip.Instance.CurrentBulletType = type;
            OnAmmoTypeChanged(type, color);
        }

        private void AddAmmo(int nb)
        {
            if (nb <= 0)
            {
                return;
            }
            Ammo = Mathf.Min(Ammo + nb, AmmoCapacity);
            Stats.Instance.AddAmmoCollected(nb);
            OnAmmoReloaded();
        }

        private void AddMetalFragments(float fragments)
        {
            _metalBatch += fragments;
            var metal = (int) (_metalBatch / MetalBatchSize);
            _metalBatch -= metal * MetalBatchSize;
            AddMetal(metal);
        }

        /// <summary>
        /// Recycled metal goes to the saved progression at once, so metal caught after the level
        /// has ended counts too.
        /// </summary>
        private void AddMetal(int nb)
        {
            if (nb <= 0)
            {
                return;
            }
            Story.Instance.MetalAvailable += nb;
            Story.Instance.Save();
            Stats.Instance.AddMetal(nb);
            OnMetalRecycled(nb);
        }
    }
}
