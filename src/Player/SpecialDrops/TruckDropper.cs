using System.Linq;
using Init.Story;
using UnityEngine;

namespace Player.SpecialDrops
{
    /// <summary>
    /// Drops bullet crates of the special bullets the player has bought. Every DropInterval seconds
    /// the bought bullets are tried in turn against their chance in the story's "dropChances", and
    /// the first that succeeds drops one crate holding the bullet upgrade's value in rounds. A
    /// bullet just bought in the gun factory drops first.
    /// </summary>
    public class TruckDropper : MonoBehaviour
    {
        public enum Types
        {
            AcidBullet,
            PiercingBullet,
            DumDumBullet,
            ExplosiveBullet
        }

        public BulletCrate[] Crates;
        public Transform DropPoint;
        public float DropInterval;

        public static string JustBoughtBullet
        {
            get { return PlayerPrefs.GetString("JustBoughtBullet", string.Empty); }
            set { PlayerPrefs.SetString("JustBoughtBullet", value); }
        }

        private void Start()
        {
            InvokeRepeating("Drop", DropInterval, DropInterval);
        }

        private void Drop()
        {
            if (!Story.Instance.IsStoryLoaded)
            {
                return;
            }

            var upgrades = new Upgrades(Story.Instance.StoryJson(), Story.Instance.Progression);
            var dropChances = StoryHelper.DropChancesJson(Story.Instance.StoryJson());
            Types? dropped = null;
            foreach (Types type in System.Enum.GetValues(typeof(Types)))
            {
                if (upgrades.CurrentLevel(Upgrades.FromId(type.ToString())) == 0)
                {
                    continue;
                }
                if (type.ToString() == JustBoughtBullet)
                {
                    dropped = type;
                    break;
                }
                if (dropped == null && Random.value < dropChances.GetNumber(type.ToString()))
                {
                    dropped = type;
                }
            }

            if (dropped == null)
            {
                return;
            }

            JustBoughtBullet = string.Empty;
            var bulletType = (BulletPool.BulletType) System.Enum.Parse(typeof(BulletPool.BulletType), dropped.Value.ToString().Replace("Bullet", string.Empty));
            var crate = Instantiate(Crates.First(c => c.BulletType == bulletType), DropPoint.position, Quaternion.identity);
            crate.Rounds = (int) upgrades.CurrentValue(Upgrades.FromId(dropped.Value.ToString()));
            Stats.Instance.AddTruckGenerated(bulletType);
        }
    }
}
