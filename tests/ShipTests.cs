/*
 * Exercises the ship: holding fire, running out of ammo, moving by axis and by touch into the
 * reload zone, the effect of each bullet kind, and loading a crate of special rounds. Each test
 * opens a GameScene, sometimes after changing recycler settings before Open. It then feeds input
 * through Host and reads ship, recycler, enemy and Stats state. Bullet events are static, so
 * handlers added by a test are removed in finally blocks.
 */
using System.Linq;
using Enemies;
using Init.Story;
using Player.Cannon.Bullets;
using Player.SpecialDrops;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ShipTests : GameTest
    {
        private static Bullet[] Flying() => Object.FindObjectsOfType<Bullet>();

        [Fact]
        public void HoldingFireShootsTheCurrentBulletEveryCooldownWhileAmmoLasts()
        {
            var game = new GameScene().Open();
            Host.PressButton("Fire");
            // Holding fire for 0.45 seconds is expected to fire five regular bullets, each
            // spending one of the 20 starting rounds. The extra half second shows that no shots
            // follow the release.
            Host.RunSeconds(0.45f);
            Host.ReleaseButton("Fire");
            Host.RunSeconds(0.5f);

            var shots = Stats.Instance.GetBulletShotCount(true);
            Assert.Equal(5, shots);
            Assert.Equal(20 - shots, game.Recycler.Ammo);
            Assert.All(Flying(), bullet => Assert.IsType<RegularBullet>(bullet));
            // Bullets leave at the muzzle's height.
            Assert.Equal(game.Ship.Muzzle.position.y, Flying().First().transform.position.y);

            Host.PressButton("Fire");
            Host.RunFrames(1);
            // One frame of fire before the lock gives the single extra shot counted below. Locking
            // then stops any further shots, even though fire is pressed again for 0.3 seconds.
            game.Ship.Lock(true);
            Host.ReleaseButton("Fire");
            Host.RunSeconds(0.2f);
            Host.PressButton("Fire");
            Host.RunSeconds(0.3f);
            Assert.Equal(shots + 1, Stats.Instance.GetBulletShotCount(true));
        }

        [Fact]
        public void WithoutAmmoTheCannonOnlyClicks()
        {
            var game = new GameScene();
            // With only two rounds, a full second of fire spends both. The empty event then fires
            // once, the zero-ammo stat counts one, and the animator's OutOfAmmo is set.
            game.Recycler.AmmoCapacity = 2;
            game.Open();
            var emptied = 0;
            game.Recycler.OnAmmoEmpty += () => emptied++;
            Host.PressButton("Fire");
            Host.RunSeconds(1f);

            Assert.Equal(2, Stats.Instance.GetBulletShotCount(true));
            Assert.Equal(0, game.Recycler.Ammo);
            Assert.Equal(1, emptied);
            Assert.Equal(1, Stats.Instance.GetZeroAmmo(true));
            Assert.True(game.Ship.Animator.GetBool("OutOfAmmo"));
        }

        [Fact]
        public void TheShipFollowsTheAxisAndTouchesAndDocksInTheReloadZone()
        {
            var game = new GameScene().Open();
            Host.SetAxis("Vertical", 1f);
            Host.RunFrames(5);
            // Five frames at full vertical axis bring the ship to y 1.
            Assert.Equal(1f, game.Ship.transform.position.y, 3);
            Host.SetAxis("Vertical", 0f);

            // A touch at three quarters of the screen height puts the ship at y 2.5 in one frame.
            // A touch at the bottom docks it at its reload zone height.
            Host.SetMouse(true, new Vector3(100f, Screen.height * 0.75f));
            Host.RunFrames(1);
            Assert.Equal(2.5f, game.Ship.transform.position.y, 3);

            Host.SetMouse(true, new Vector3(100f, 0f));
            Host.RunFrames(2);
            Assert.True(game.Ship.IsConnected);
            Assert.Equal(game.Ship.ReloadZone, game.Ship.transform.position.y, 3);
        }

        [Fact]
        public void EachBulletKindDoesItsOwnThingToWhatItHits()
        {
            var game = new GameScene().Open();
            int explosions = -1, pierced = 0, kicked = 0;
            System.Action<int> onExplosion = nb => explosions = nb;
            System.Action onPierced = () => pierced++;
            System.Action onKicked = () => kicked++;
            ExplosiveBullet.OnExplosion += onExplosion;
            PiercingBullet.OnShieldPierced += onPierced;
            DumDumBullet.OnEnemyKickedBack += onKicked;
            try
            {
                var moskito = game.Place("Moskito", new Vector3(2f, 0f));
                game.Shoot(BulletPool.BulletType.Regular, moskito.gameObject);
                // A regular bullet kills a Moskito and counts one kill and one hit.
                Assert.True(moskito == null);
                Assert.Equal(1, Stats.Instance.GetKillCount(Enemy.EnemiesTypes.Moskito, true));
                Assert.Equal(1, Stats.Instance.GetBulletHitCount(true));

                var rhino = game.Place("Rhino", new Vector3(2f, 0f));
                game.Shoot(BulletPool.BulletType.Acid, rhino.gameObject);
                // Acid takes the Rhino to 2 hit points and attaches a DOT effect named Acid, which
                // removes one more hit point within half a second.
                Assert.Equal(2f, rhino.HitPoints);
                Assert.Equal("Acid", rhino.GetComponent<DOTEffect>().EffectName);
                Host.RunSeconds(0.5f);
                Assert.Equal(1f, rhino.HitPoints);

                var x = rhino.transform.position.x;
                game.Shoot(BulletPool.BulletType.DumDum, rhino.gameObject);
                // The expected push is written as the sum of two quotients and compared to three
                // decimals.
                Assert.Equal(x + 1f / 4f / 5f + 5f / 4f / 5f, rhino.transform.position.x, 3);
                Assert.Equal(1, kicked);

                var first = game.Place("Moskito", new Vector3(3f, 1f));
                var second = game.Place("Moskito", new Vector3(4f, 1f));
                var far = game.Place("Moskito", new Vector3(8f, 1f));
                game.Shoot(BulletPool.BulletType.Explosive, first.gameObject);
                // The explosive bullet that hits at x 3 also kills the Moskito at x 4 but not the
                // one at x 8, and it passes 1 to the explosion event.
                Assert.True(first == null && second == null);
                Assert.False(far == null);
                Assert.Equal(1, explosions);

                // The last argument places a shielded Rhino. The piercing bullet gets past its
                // shield, leaves its 4 hit points, raises the pierced event and stays active.
                var shield = game.Place("Rhino", new Vector3(2f, -2f), true);
                var piercing = game.Shoot(BulletPool.BulletType.Piercing, shield.gameObject);
                Assert.Equal(4f, shield.HitPoints);
                Assert.Equal(1, pierced);
                Assert.True(piercing.gameObject.activeSelf);
            }
            finally
            {
                ExplosiveBullet.OnExplosion -= onExplosion;
                PiercingBullet.OnShieldPierced -= onPierced;
                DumDumBullet.OnEnemyKickedBack -= onKicked;
            }
        }

        [Fact]
        public void ACaughtCrateOfABoughtBulletLoadsItsRoundsAsSpecialAmmo()
        {
            // Owning the acid upgrade, with JustBoughtBullet set to AcidBullet, makes the dropper
            // release an acid crate within its one-second interval.
            System.IO.File.WriteAllText(Story.ProgressionFile, "{\"version\": 1, \"gemsCollected\": 10, \"metalCollected\": 0, \"up_acid\": 1}");
            TruckDropper.JustBoughtBullet = "AcidBullet";
            var game = new GameScene();
            game.Recycler.AmmoCapacity = 30;
            var dropper = Build.Add<TruckDropper>(game.Root, "Trucks");
            dropper.DropPoint = dropper.transform;
            dropper.DropInterval = 1f;
            var crate = GameScene.Prefab("AcidCrate", typeof(BoxCollider2D)).AddComponent<BulletCrate>();
            crate.BulletType = BulletPool.BulletType.Acid;
            crate.BulletColor = Color.black;
            dropper.Crates = new[] { crate };
            game.Open();
            var colors = new System.Collections.Generic.List<Color>();
            game.Recycler.OnAmmoTypeChanged += (type, color) => colors.Add(color);

            Host.RunSeconds(1f);
            var dropped = Object.FindObjectOfType<BulletCrate>();
            // The dropped crate holds 20 rounds and one truck is counted. JustBoughtBullet is
            // cleared so the crate is dropped only once.
            Assert.Equal(20, dropped.Rounds);
            Assert.Equal(1, Stats.Instance.GetTrucksGeneratedCount(true));
            Assert.Equal(string.Empty, TruckDropper.JustBoughtBullet);

            game.Dock();
            Host.Trigger(dropped.gameObject, game.Ship.gameObject);
            Host.RunFrames(1);
            Assert.True(dropped == null);
            Assert.Equal(BulletPool.BulletType.Acid, game.Ship.CurrentBulletType);
            Assert.Equal(20, game.Recycler.SpecialAmmoRoundsLeft);
            // Catching the crate switches to acid with 20 special rounds and fills regular ammo to
            // its capacity of 30.
            Assert.Equal(30, game.Recycler.Ammo);
            Assert.Equal(1, Stats.Instance.GetTrucksCollectedCount(BulletPool.BulletType.Acid, true));

            game.Ship.MoveTo(0f);
            // With capacity set to 0, the twenty shots use only the special rounds. The ship then
            // falls back to regular bullets, and the color event reports the regular color after
            // black.
            game.Recycler.AmmoCapacity = 0;
            for (var i = 0; i < 20; i++)
            {
                game.Recycler.Shoot();
            }
            Assert.Equal(BulletPool.BulletType.Regular, game.Ship.CurrentBulletType);
            Assert.Equal(new[] { Color.black, game.Recycler.RegularAmmoColor }, colors);
        }
    }
}
