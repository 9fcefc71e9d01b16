/*
 * Tests of the ship's big guns and special abilities. Armed writes a progression file with 10 gems
 * and the chosen weapon's upgrade level, then sets the static big gun and ability selections. It
 * opens a GameScene and runs one second so the weapon is loaded. Fire presses the button that fits
 * the ship's state, then sends the live message that puts the weapon into use. Tests that
 * subscribe to static events do it in try/finally, so a failing assertion does not leave a handler
 * attached for later tests.
 */
using System.IO;
using System.Linq;
using Enemies;
using Init.Story;
using Player;
using Player.BigGuns;
using Player.BigGuns.Laser;
using Player.BigGuns.TeslaGun;
using Player.Cannon.Bullets;
using Player.SpecialAbilities;
using Scraps;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class WeaponTests : GameTest
    {
        /// <summary>A game whose ship has the given weapon, bought at the given level, equipped.</summary>
        private GameScene Armed(string id, int level, ABigGun.BigGunType bigGun = ABigGun.BigGunType.NOTHING,
            ASpecialAbility.SpecialAbilities ability = ASpecialAbility.SpecialAbilities.NOTHING)
        {
            // The weapon id is a key in the progression JSON and the level is its value, e.g.
            // "bg_laser": 1.
            File.WriteAllText(Story.ProgressionFile, "{\"version\": 1, \"gemsCollected\": 10, \"metalCollected\": 0, \"" + id + "\": " + level + "}");
            // These selections are static and outlive each scene, so Armed sets both every time,
            // including NOTHING.
            ABigGun.SelectedBigGun = bigGun;
            ASpecialAbility.SelectedSpecialAbility = ability;
            var game = new GameScene(string.Empty).Open();
            Host.RunSeconds(1f);
            return game;
        }

        private static AWeapon Fire(GameScene game, string liveEvent)
        {
            // A docked ship uses its special ability button and a flying one its big gun; the
            // return value picks the same weapon, so callers can cast it.
            if (game.Ship.IsConnected)
            {
                game.Ship.SpecialAbilityButtonPressed();
            }
            else
            {
                game.Ship.BigGunButtonPressed();
            }
            // The press alone does not put the weapon in use; the tests send this message to reach
            // the live state.
            game.Ship.SendMessage(liveEvent);
            return game.Ship.IsConnected ? (AWeapon)game.Ship.CurrentSpecialAbility : game.Ship.CurrentBigGun;
        }

        [Fact]
        public void TheLaserKillsWhatItCrossesSpendsRoundsAndRewardsEveryFifthKill()
        {
            // At level 1 the laser is expected to hold 150 rounds and deal 30 damage per second.
            var game = Armed("bg_laser", 1, ABigGun.BigGunType.LASER);
            var laser = (Laser)game.Ship.CurrentBigGun;
            Assert.Equal(150, laser.Rounds);
            Assert.Equal(30f, laser.DamagePerSecond);
            var crates = 0;
            ABigGun.OnBigGunCrateEarnedHandler onCrate = type => crates++;
            ABigGun.OnBigGunCrateEarned += onCrate;
            try
            {
                // Five Moskitos on the ship's line at x 0 to 4, and one 3 units above the line
                // that the beam must miss.
                var enemies = Enumerable.Range(0, 5).Select(i => game.Place("Moskito", new Vector3(i, 0f))).ToArray();
                var outOfLine = game.Place("Moskito", new Vector3(2f, 3f));
                Fire(game, "LaserIsLive");
                Assert.True(game.Ship.BigGunButton.isOn);
                // Half a second of firing is expected to kill all five and cost 5 rounds, leaving
                // 145, which the gauge shows as a fill of 145/150.
                Host.RunSeconds(0.5f);

                Assert.All(enemies, enemy => Assert.True(enemy == null));
                Assert.False(outOfLine == null);
                Assert.Equal(145, laser.Rounds);
                Assert.Equal(145f / 150f, game.Gauge.BigGunAmmoFill.fillAmount, 4);
                // Five kills earn one crate, and it carries 20 rounds.
                Assert.Equal(1, crates);
                var crate = Object.FindObjectOfType<BigGunGarbage>();
                Assert.Equal(20, crate.NbBigGunAmmo);

                game.Ship.BigGunButtonReleased();
                Assert.False(laser.InUse);
                // Once docked, the crate touching the ship refills the laser: 145 + 20 is held to
                // 150, and the crate counts as collected.
                game.Dock();
                Host.Trigger(crate.gameObject, game.Ship.gameObject);
                Assert.Equal(150, laser.Rounds);
                Assert.Equal(1, Stats.Instance.GetBigGunCratesCollected(true));
            }
            finally
            {
                // The event is static, so the handler is removed even when an assertion fails.
                ABigGun.OnBigGunCrateEarned -= onCrate;
            }
        }

        [Fact]
        public void ABigGunWithoutRoundsDoesNotDeploy()
        {
            // A laser with its rounds forced to 0: the press must neither deploy the gun nor
            // switch its button on.
            var game = Armed("bg_laser", 0, ABigGun.BigGunType.LASER);
            game.Ship.CurrentBigGun.Rounds = 0;
            game.Ship.BigGunButtonPressed();
            Assert.False(game.Ship.CurrentBigGun.InUse);
            Assert.False(game.Ship.BigGunButton.isOn);
        }

        [Fact]
        public void TheOtherBigGunsHurtEnemiesTheirOwnWay()
        {
            var game = Armed("bg_tesla", 0, ABigGun.BigGunType.TESLA_GUN);
            // Two Rhinos placed above and below the ship's line; the live tesla shot is expected
            // to leave each at 2 hit points and stopped, with 1 round left.
            var rhinos = new[] { game.Place("Rhino", new Vector3(3f, 2f)), game.Place("Rhino", new Vector3(5f, -2f)) };
            var tesla = (TeslaGun)Fire(game, "TeslaIsLive");
            Assert.All(rhinos, rhino => Assert.Equal(2f, rhino.HitPoints));
            Assert.All(rhinos, rhino => Assert.True(Mathf.Abs(rhino.GetComponent<Rigidbody2D>().velocity.x) < 1e-3f));
            Assert.Equal(1, tesla.Rounds);
            // After 1.1 seconds both Rhinos are expected to move left again, faster than 1 unit
            // per second.
            Host.RunSeconds(1.1f);
            Assert.All(rhinos, rhino => Assert.True(rhino.GetComponent<Rigidbody2D>().velocity.x < -1f));
            // Ends the tesla shot before the ship swaps to the next gun.
            game.Ship.SendMessage("TeslaFired");

            game.Ship.EquipWeapon("VULCAIN_GUN").LoadUpgrades();
            Host.RunSeconds(1f);
            Fire(game, "VulcainIsLive");
            Host.RunSeconds(0.5f);
            game.Ship.BigGunButtonReleased();
            // Bullets whose rotation is not identity are counted as Vulcain shots.
            var vulcainBullets = Object.FindObjectsOfType<Bullet>().Count(b => b.transform.rotation != Quaternion.identity);
            Assert.True(vulcainBullets > 0);
            Assert.True(game.Ship.CurrentBigGun.Rounds < 40);

            game.Ship.EquipWeapon("ATOMIC_NODE").LoadUpgrades();
            Host.RunSeconds(1f);
            Fire(game, "AtomicNodeIsLive");
            // While the atomic node is live the ship is not allowed to move.
            Assert.False(game.Ship.CurrentBigGun.PlayerCanMove());
            game.Ship.SendMessage("AtomicNodeLaunched");
            var bomb = Object.FindObjectOfType<Player.BigGuns.AtomicNode.AtomicBomb>();
            // The bomb is placed in front of the ship, and its blast is expected to kill both
            // Rhinos within 0.5 seconds.
            bomb.transform.position = new Vector3(0.5f, 0f);
            Host.RunSeconds(0.5f);
            Assert.All(rhinos, rhino => Assert.True(rhino == null));
        }

        [Fact]
        public void AVulcainShotCarriesThePowerOfTheGunsLevel()
        {
            var game = Armed("bg_vulcain", 1, ABigGun.BigGunType.VULCAIN_GUN);
            Fire(game, "VulcainIsLive");
            Host.RunFrames(1);
            // Exactly one bullet is expected to be active one frame after going live; a hit from
            // it at gun level 1 leaves the Rhino at 2.5 hit points.
            var shot = Object.FindObjectsOfType<Bullet>().Single(b => b.gameObject.activeInHierarchy);
            var rhino = game.Place("Rhino", new Vector3(3f, 0f));
            Host.Trigger(shot.gameObject, rhino.gameObject);
            Assert.Equal(2.5f, rhino.HitPoints);
        }

        [Fact]
        public void TheTimeFreezeStopsEveryEnemyAndTheSpawnsForItsPower()
        {
            var game = Armed("sa_freeze", 0, ability: ASpecialAbility.SpecialAbilities.TIMEFREEZE);
            var rhino = game.Place("Rhino", new Vector3(3f, 0f));
            Enemy[] frozen = null;
            System.Action<Enemy[]> onFreeze = enemies => frozen = enemies;
            Player.SpecialAbilities.SuperFreeze.SuperFreeze.OnFreeze += onFreeze;
            try
            {
                game.Dock();
                // One Moskito is queued to spawn while the ship is docked, so it is not yet on
                // screen when the freeze starts.
                game.Spawns.SpawnEnemies("Moskito", 1, 0f, 0.5f);
                var freeze = Fire(game, "SpecialAbilityIsLive");
                Assert.Equal(1, freeze.Rounds);
                // Only the Rhino already on screen is reported frozen, and it stops moving.
                Assert.Equal(new[] { rhino }, frozen);
                Assert.True(Mathf.Abs(rhino.GetComponent<Rigidbody2D>().velocity.x) < 1e-3f);
                Host.RunSeconds(2.5f);
                // 2.5 seconds in, the queued spawn is still held, so only the Rhino is alive.
                Assert.Equal(1, Enemy.NbEnemiesAlive);
                Host.RunSeconds(1f);
                // By 3.5 seconds the freeze is over: the Rhino moves left again and the ability is
                // out of use; the held spawn then arrives, making two enemies.
                Assert.True(rhino.GetComponent<Rigidbody2D>().velocity.x < -1f);
                Assert.False(freeze.InUse);
                Host.RunSeconds(1f);
                Assert.Equal(2, Enemy.NbEnemiesAlive);
            }
            finally
            {
                Player.SpecialAbilities.SuperFreeze.SuperFreeze.OnFreeze -= onFreeze;
            }
        }

        [Fact]
        public void TheJammerSlowsAndDisarmsTheEnemiesAndPullsThemToMidHeight()
        {
            // The Narval must be registered with the scene before Open, so this test writes the
            // progression file itself, in the same format as Armed, instead of calling Armed.
            var game = new GameScene(string.Empty);
            game.Enemy<Enemies.Narval.Narval>("Narval", Enemy.EnemiesTypes.Narval, 1f);
            File.WriteAllText(Story.ProgressionFile, "{\"version\": 1, \"gemsCollected\": 10, \"metalCollected\": 0, \"sa_jammer\": 0}");
            ASpecialAbility.SelectedSpecialAbility = ASpecialAbility.SpecialAbilities.JAMMER;
            game.Open();
            Host.RunSeconds(1f);
            var narval = game.Place("Narval", new Vector3(3f, 2f));
            var rhino = game.Place("Rhino", new Vector3(3f, -2f));
            // The Rhino placed with true is held as armour; the jammer is expected to destroy it
            // within a frame.
            var armour = game.Place("Rhino", new Vector3(4f, 0f), true);
            // The Narval's normal horizontal speed, used to check halving and recovery.
            var speed = narval.GetComponent<Rigidbody2D>().velocity.x;

            game.Dock();
            Fire(game, "SpecialAbilityIsLive");
            Host.RunFrames(1);
            // Placed after the jam has started; at the end it must move at the normal speed like
            // the others.
            var late = game.Place("Narval", new Vector3(3f, 0f));
            Assert.True(armour == null);
            // Jammed enemies move at half speed and are drawn toward mid-height: the Narval at y 2
            // moves down and the Rhino at y -2 moves up.
            Assert.Equal(speed / 2f, narval.GetComponent<Rigidbody2D>().velocity.x, 3);
            Assert.True(narval.GetComponent<Rigidbody2D>().velocity.y < 0f);
            Assert.True(rhino.GetComponent<Rigidbody2D>().velocity.y > 0f);
            // Three small hits must not set the Rhino's TransitionTrigger while it is jammed.
            rhino.Touched(0.1f);
            rhino.Touched(0.1f);
            rhino.Touched(0.1f);
            Assert.False(rhino.GetComponent<Animator>().IsTriggerSet("TransitionTrigger"));

            // 3.5 seconds later the jam is over: speeds are back to normal and the ability is no
            // longer in use.
            Host.RunSeconds(3.5f);
            Assert.Equal(speed, narval.GetComponent<Rigidbody2D>().velocity.x, 3);
            Assert.Equal(speed, late.GetComponent<Rigidbody2D>().velocity.x, 3);
            Assert.False(game.Ship.CurrentSpecialAbility.InUse);
        }

        [Fact]
        public void NapalmBurnsWhatEntersItsCloudAndBlastThrowsTheScrapAtTheEnemies()
        {
            var game = Armed("sa_napalm", 2, ability: ASpecialAbility.SpecialAbilities.NAPALM);
            game.Dock();
            // The napalm cloud already exists once the ship docks, so it is found before firing.
            var cloud = Object.FindObjectOfType<Player.SpecialAbilities.NapalmShot.NapalmCloud>();
            var rhino = game.Place("Rhino", Vector3.zero);
            System.Collections.Generic.Dictionary<Enemy.EnemiesTypes, int> burnt = null;
            // The counts are copied so they can still be read after the handler returns.
            Player.SpecialAbilities.NapalmShot.NapalmCloud.OnNapalmCloudEndedHandler onEnded = affected => burnt = new System.Collections.Generic.Dictionary<Enemy.EnemiesTypes, int>(affected);
            Player.SpecialAbilities.NapalmShot.NapalmCloud.OnNapalmCloudEnded += onEnded;
            try
            {
                Fire(game, "SpecialAbilityIsLive");
                Host.RunFrames(1);
                // Entering and staying in the cloud leaves the Rhino at 1 hit point.
                Host.Trigger(cloud.gameObject, rhino.gameObject);
                Host.TriggerStay(cloud.gameObject, rhino.gameObject);
                Assert.Equal(1f, rhino.HitPoints);
                // After a second the cloud ends, reports one burnt Rhino and turns its collider
                // off.
                Host.RunSeconds(1f);
                Assert.Equal(1, burnt[Enemy.EnemiesTypes.Rhino]);
                Assert.False(cloud.GetComponent<BoxCollider2D>().enabled);
            }
            finally
            {
                Player.SpecialAbilities.NapalmShot.NapalmCloud.OnNapalmCloudEnded -= onEnded;
            }

            game.Ship.EquipWeapon("BLAST").LoadUpgrades();
            Host.RunSeconds(1f);
            // A scrap placed below the ship, for the blast to throw.
            var scrap = Object.Instantiate(game.Scrap, new Vector3(0f, -3f), Quaternion.identity).GetComponent<AGarbage>();
            Fire(game, "BlastIsLoading");
            // While the blast is loading the ship cannot move, so MoveTo is expected to leave it
            // docked.
            Assert.False(game.Ship.CurrentSpecialAbility.PlayerCanMove());
            game.Ship.MoveTo(2f);
            Assert.True(game.Ship.IsConnected);
            game.Ship.SendMessage("BlastIsLive");
            game.Ship.SendMessage("BlastLaunched");
            Host.RunFrames(1);
            // The launch throws the scrap upward, and two ammo garbage instances are expected to
            // exist.
            Assert.True(scrap.GetComponent<Rigidbody2D>().velocity.y > 0f);
            Assert.Equal(2, AGarbage.NbAmmoInstances);
            // The thrown scrap takes the Rhino from 1 hit point to -1, so it deals 2.
            Host.Trigger(scrap.gameObject, rhino.gameObject);
            Assert.Equal(-1f, rhino.HitPoints);
        }

        [Fact]
        public void TheSecondWallStopsEnemiesUntilItsHitPointsAreSpent()
        {
            var game = Armed("sa_wall", 0, ability: ASpecialAbility.SpecialAbilities.SECOND_WALL);
            game.Dock();
            Fire(game, "SpecialAbilityIsLive");
            Host.RunFrames(1);
            var wall = Player.SpecialAbilities.SecondWall.TheSecondWall.Instance;
            // The wall starts with 20 hit points.
            Assert.Equal(20f, wall.HitPoints);

            // Two Moskitos touching the wall are expected to use up its hit points and destroy it,
            // die themselves and leave the base at 100 health.
            Host.Trigger(game.Place("Moskito", wall.transform.position).gameObject, wall.gameObject);
            Host.Trigger(game.Place("Moskito", wall.transform.position).gameObject, wall.gameObject);
            Host.RunFrames(1);
            Assert.True(wall == null);
            Assert.Equal(100f, Base.MainBase.FinalBaseHealth);
            Assert.Equal(0, Enemy.NbEnemiesAlive);
        }
    }
}
