/*
 * Pickup left by a boss that grants a weapon. On enable it finds the weapon in the story data,
 * raises the stored upgrade level to UpgradeLevel if it is lower, adds the weapon if it is absent,
 * and saves. When the connected ship touches it, the Recycler gets it and it is destroyed.
 * OnDestroy then equips the weapon on the ship and loads its upgrades.
 */
using Boomlagoon.JSON;
using Player;
using Player.Recycler;
using UnityEngine;

namespace Boss
{
    public class BossGarbage : Scraps.AGarbage
    {
        /// <summary>
        /// Set while enabled and cleared on disable.
        /// </summary>
        public static BossGarbage Instance { get; private set; }


        public string WeaponName;
        public int UpgradeLevel;

        public string WeaponFullName { get; private set; }

        private void OnEnable()
        {
            Instance = this;
            JSONObject newWeapon = Init.Story.Story.Instance.FindWeapon(WeaponName);
            WeaponFullName = newWeapon["fullName"].Str;

            // on débloque l'arme si pas débloqué
            if (Init.Story.Story.Instance.Progression.ContainsKey(newWeapon["id"].Str))
            {
                // The level is only raised: a stored 2 with UpgradeLevel 3 becomes 3, while a
                // stored 4 stays 4.
                var currentLevel = Init.Story.Story.Instance.Progression[newWeapon["id"].Str].Number;
                if (currentLevel < UpgradeLevel)
                {
                    Init.Story.Story.Instance.Progression[newWeapon["id"].Str].Number = UpgradeLevel;
                }
            }
            else
            {
                Init.Story.Story.Instance.Progression.Add(newWeapon["id"].Str, UpgradeLevel);
            }
            Init.Story.Story.Instance.Save();
        }

        private void OnDisable()
        {
            Instance = null;
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            // Ignored unless the player touches it while the ship is connected.
            if (other.tag != "Player" || !SpaceShip.Instance.IsConnected)
            {
                return;
            }

            Recycler.Instance.Recycle(this);
            Destroy(gameObject);
        }

        /// <summary>
        /// Runs on any destruction of this object, not only after pickup.
        /// </summary>
        private void OnDestroy()
        {
            AWeapon newWeapon = SpaceShip.Instance.EquipWeapon(WeaponName);
            newWeapon.LoadUpgrades();
        }
    }
}
