/*
 * Builds boss prefabs and weapons in code and runs them through GameScene. Boss<T> assembles a
 * boss with one weapon-garbage piece, and Weapon<T> adds a weapon child; each test configures its
 * weapons in the setUp callback. The tests cover Moskitor weapon turns, death and garbage pickup,
 * and upgrade levels in the progression file. They also cover the charge at the second wall, laser
 * and super shot, the BigShell fire–hide–jam cycle, and the time-freeze ice shots. Timings are set
 * short, so a few seconds of Host time cover whole cycles.
 */
using System.IO;
using System.Linq;
using Boss;
using Boss.Moskitor;
using Boss.Shell;
using Boss.Shell.Jammer;
using Boss.Shell.Timefreeze;
using Enemies;
using Init.Story;
using Player.BigGuns;
using Player.BigGuns.TeslaGun;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BossTests : GameTest
    {
        /// <summary>
        /// The Animator and a SpriteRenderer with a sprite are added to the child before the weapon
        /// component itself.
        /// </summary>
        private static T Weapon<T>(GameObject boss, string name) where T : ABossWeapon
        {
            var weapon = Build.Child(boss, name);
            weapon.AddComponent<Animator>();
            weapon.AddComponent<SpriteRenderer>().sprite = new Sprite();
            return weapon.AddComponent<T>();
        }

        /// <summary>A boss prefab whose death drops the garbage of the given weapon.</summary>
        private static GameObject Boss<T>(GameScene game, string weaponName, System.Action<T> setUp) where T : ABoss
        {
            var go = Build.Root(typeof(T).Name);
            // The "enemy" tag and a 2D body and collider are given to the boss before its
            // component is added.
            go.tag = "enemy";
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<BoxCollider2D>();
            go.AddComponent<SpriteRenderer>().sprite = new Sprite();
            var boss = go.AddComponent<T>();
            boss.Animator = go.AddComponent<Animator>();
            // Any boss type other than Moskitor, including BigShell, is given the Shell enemy
            // type.
            boss.Type = typeof(T) == typeof(Moskitor) ? Enemy.EnemiesTypes.Moskitor : Enemy.EnemiesTypes.Shell;
            boss.HitPointsFactor = 5f;
            boss.ScreenTravelTimeFactor = 0.5f;
            boss.VerticalSpeedFactor = 0.1f;
            boss.AttackSpeedFactor = 1f;
            boss.SpecificBehaviourDuration = 2f;
            boss.WeaponCoolDown = 0.2f;
            boss.EnemiesToSpawn = new[] { "Moskito" };
            // The boss reuses the Moskito explosion for its own explosion and inside its big boom.
            boss.Explosion = game.Enemy("Moskito").GetComponent<ExplodingPiecesEnemy>().Explosion;
            var boom = Build.Root("BigBoom");
            boss.BigBoom = boom.AddComponent<MultiExplosions>();
            boss.BigBoom.Explosions = new[] { boss.Explosion };
            boss.BigBoom.ExplosionsDuration = 0.2f;
            Host.Prefab(boom);
            // The only death piece is a BossGarbage carrying the weapon name, so killing the boss
            // leaves that weapon's garbage.
            var garbage = GameScene.Prefab(weaponName + "Garbage", typeof(BoxCollider2D)).AddComponent<BossGarbage>();
            garbage.WeaponName = weaponName;
            boss.PiecePrefabs = new[] { garbage };
            boss.NumberOfPieces = 1;
            // setUp runs last, so it can override the defaults above; the BigShell test does this
            // with SpecificBehaviourDuration and the big boom duration.
            setUp(boss);
            return Host.Prefab(go);
        }

        [Fact]
        public void AMoskitorTakesWeaponTurnsAndDiesLeavingTheGarbageOfItsWeapon()
        {
            var game = new GameScene(string.Empty);
            var prefab = Boss<Moskitor>(game, "TESLA_GUN", boss => Weapon<Boss.Moskitor.MoskitorTesla.MoskitorTesla>(boss.gameObject, "Tesla").ElecEffect = boss.Explosion);
            game.Open();
            var moskitor = Object.Instantiate(prefab, new Vector3(8f, 0f), Quaternion.identity).GetComponent<Moskitor>();
            // The collider starts disabled and is enabled by the time the boss is in its specific
            // behaviour.
            Assert.False(moskitor.GetComponent<Collider2D>().enabled);

            Host.RunSeconds(1f);
            Assert.Equal(ABoss.State.SpecificBehaviour, moskitor.CurrentBehaviour);
            Assert.True(moskitor.GetComponent<Collider2D>().enabled);
            // After one second the base is at 95 and two enemies are alive.
            Assert.Equal(95f, Base.MainBase.FinalBaseHealth);
            Assert.Equal(2, Enemy.NbEnemiesAlive);
            Host.RunSeconds(3f);
            Assert.True(Base.MainBase.FinalBaseHealth <= 85f);

            // Five damage kills this boss, which has a HitPointsFactor of 5.
            moskitor.Touched(5f);
            Host.RunSeconds(0.5f);
            Assert.True(moskitor == null);
            Assert.Equal(0, Enemy.NbEnemiesAlive);
            Assert.Equal(1, Stats.Instance.GetKillCount(Enemy.EnemiesTypes.Moskitor, true));
            // Killing the boss leaves bg_tesla at 0; the level changes only when the garbage is
            // collected.
            Assert.Equal(0, (int)JsonProgress()["bg_tesla"].Number);

            var garbage = BossGarbage.Instance;
            Assert.Equal("Tesla gun", garbage.WeaponFullName);
            // The ship is docked before its collision with the garbage. Collecting it gives the
            // ship a Tesla gun with 2 rounds.
            game.Dock();
            Host.Trigger(garbage.gameObject, game.Ship.gameObject);
            Host.RunFrames(1);
            Assert.IsType<TeslaGun>(game.Ship.CurrentBigGun);
            Assert.Equal(2, game.Ship.CurrentBigGun.Rounds);
        }

        /// <summary>
        /// The file is re-read on each call, so assertions see what was last written to disk.
        /// </summary>
        private static Boomlagoon.JSON.JSONObject JsonProgress() => Boomlagoon.JSON.JSONObject.Parse(File.ReadAllText(Story.ProgressionFile));

        [Fact]
        public void BossGarbageRaisesTheWeaponLevelButNeverLowersIt()
        {
            // The starting levels are laser 1 and tesla 2.
            File.WriteAllText(Story.ProgressionFile, "{\"version\": 1, \"gemsCollected\": 10, \"metalCollected\": 0, \"bg_laser\": 1, \"bg_tesla\": 2}");
            var game = new GameScene(string.Empty).Open();
            // The same prefab is reconfigured between two Instantiate calls; each clone keeps the
            // values it was copied with. Creating the garbage is enough to update the file, with
            // no pickup needed.
            var garbage = GameScene.Prefab("Garbage", typeof(BoxCollider2D)).AddComponent<BossGarbage>();
            garbage.WeaponName = "LASER";
            garbage.UpgradeLevel = 2;
            Object.Instantiate(garbage);
            garbage.WeaponName = "TESLA_GUN";
            garbage.UpgradeLevel = 1;
            Object.Instantiate(garbage);

            // Laser rises from 1 to 2, while tesla stays at 2 despite the level-1 garbage.
            Assert.Equal(2, (int)JsonProgress()["bg_laser"].Number);
            Assert.Equal(2, (int)JsonProgress()["bg_tesla"].Number);
        }

        [Fact]
        public void ABossThatCanAttackChargesTheSecondWallBeforeTheBase()
        {
            var game = new GameScene(string.Empty);
            var prefab = Boss<Moskitor>(game, "LASER", boss =>
            {
                // CanAttack enables the wall charge; the WallBoom flash is what the position
                // assertion finds.
                boss.CanAttack = true;
                Weapon<Boss.Moskitor.MoskitorTesla.MoskitorTesla>(boss.gameObject, "Tesla").ElecEffect = boss.Explosion;
                var wallBoom = Build.Root("WallBoom");
                boss.WallBoom = wallBoom.AddComponent<MultiExplosions>();
                boss.WallBoom.Explosions = new[] { GameScene.Prefab("WallFlash") };
                boss.WallBoom.ExplosionsDuration = 0.2f;
                Host.Prefab(wallBoom);
            });
            game.Open();
            var wall = Object.Instantiate(Build.Named<GameObject>("Wall"));
            // The second wall stands at x = -4, the point the boss is moved to before the
            // collision.
            wall.AddComponent<Player.SpecialAbilities.SecondWall.TheSecondWall>().transform.position = new Vector3(-4f, 0f);
            wall.AddComponent<BoxCollider2D>();
            var moskitor = Object.Instantiate(prefab, new Vector3(8f, 0f), Quaternion.identity).GetComponent<Moskitor>();

            Host.RunSeconds(3f);
            Assert.Equal(ABoss.State.AttackingWall, moskitor.CurrentBehaviour);
            // SendMessage starts the charge directly; the boss then moves left.
            moskitor.SendMessage("Attack");
            Assert.True(moskitor.GetComponent<Rigidbody2D>().velocity.x < 0f);
            moskitor.transform.position = new Vector3(-4f, 0f);
            // Touching the wall reverses the boss, and the flash appears at about x = -4.25.
            Host.Trigger(wall, moskitor.gameObject);
            Host.RunFrames(1);
            Assert.True(moskitor.GetComponent<Rigidbody2D>().velocity.x > 0f);
            Assert.Equal(-4.25f, GameObject.Find("WallFlash(Clone)").transform.position.x, 2);
            // Back at x = 8.5, the boss returns to its specific behaviour on the next frame.
            moskitor.transform.position = new Vector3(8.5f, 0f);
            Host.RunFrames(1);
            Assert.Equal(ABoss.State.SpecificBehaviour, moskitor.CurrentBehaviour);
        }

        [Fact]
        public void MoskitorWeaponsHitTheShipInTheirLaneOrTheBase()
        {
            var game = new GameScene(string.Empty);
            var prefab = Boss<Moskitor>(game, "LASER", boss =>
            {
                var laser = Weapon<Boss.Moskitor.MoskitorLaser.MoskitorLaser>(boss.gameObject, "Laser");
                laser.LaserFire = Build.Add<SpriteRenderer>(laser.gameObject, "Beam");
                laser.LaserHitPrefab = boss.Explosion;
                // The laser deals 10 per second for one second, in ticks half a second apart.
                laser.DamagePerSecond = 10f;
                laser.LaserDuration = 1f;
                laser.DamageInterval = 0.5f;
                var shot = Weapon<Boss.Moskitor.MoskitorSuperShot.MoskitorSuperShot>(boss.gameObject, "SuperShot");
                shot.BulletPrefab = game.Enemy("Moskito");
                shot.Muzzle = shot.transform;
            });
            game.Open();
            // At this position the laser ends up on the base; 2.5 seconds leave it at 90, a loss
            // of 10.
            var moskitor = Object.Instantiate(prefab, new Vector3(9.5f, 3f), Quaternion.identity);
            Host.RunFrames(1);

            moskitor.GetComponentInChildren<Boss.Moskitor.MoskitorLaser.MoskitorLaser>().Use(() => { });
            Host.RunSeconds(2.5f);
            Assert.Equal(90f, Base.MainBase.FinalBaseHealth);

            moskitor.GetComponentInChildren<Boss.Moskitor.MoskitorSuperShot.MoskitorSuperShot>().Use(() => { });
            Host.RunSeconds(0.3f);
            // Shots are Moskito clones told apart by a negative x scale; exactly one is expected.
            var shots = game.LivingEnemies.Where(e => e.transform.localScale.x < 0f).ToArray();
            Assert.Single(shots);
        }

        [Fact]
        public void ABigShellFiresThenHidesThenJamsTheShip()
        {
            var game = new GameScene(string.Empty);
            var prefab = Boss<BigShell>(game, "JAMMER", boss =>
            {
                boss.Muzzle = boss.transform;
                boss.BulletPrefab = game.Enemy("Moskito");
                boss.Shots = 2;
                boss.TimeBetweenTwoShots = 0.2f;
                // Two shots 0.2 seconds apart, then half a second behind the shield.
                boss.TimeWhileProtected = 0.5f;
                boss.SpecificBehaviourDuration = 10f;
                boss.Shield = Build.Child(boss.gameObject, "Shield");
                var jammer = Weapon<BigShellJammer>(boss.gameObject, "Jammer");
                jammer.Duration = 1f;
                jammer.ShieldPrefab = GameScene.Prefab("EnemyShield");
                jammer.WaveAnim = Build.Child(jammer.gameObject, "Wave");
                boss.BigBoom.ExplosionsDuration = 3f;
            });
            game.Open();
            var shell = Object.Instantiate(prefab, new Vector3(8f, 0f), Quaternion.identity).GetComponent<BigShell>();

            // After 1.3 seconds both shots exist and the shield is up. After another 1.5 seconds
            // the shield is down, the ship is jammed, and some enemy carries an EnemyShield child.
            Host.RunSeconds(1.3f);
            Assert.Equal(2, game.LivingEnemies.Count(e => e.transform.localScale.x < 0f));
            Assert.True(shell.Shield.activeSelf);
            Host.RunSeconds(1.5f);
            Assert.False(shell.Shield.activeSelf);
            Assert.True(game.Ship.Jammed);
            Assert.Contains(game.LivingEnemies, e => e.transform.Cast<Transform>().Any(c => c.name.StartsWith("EnemyShield")));
            // The one-second jam ends on its own, and 2.5 seconds later the cycle jams the ship
            // again.
            Host.RunSeconds(1f);
            Assert.False(game.Ship.Jammed);

            Host.RunSeconds(2.5f);
            Assert.True(game.Ship.Jammed);
            // Killing the shell with its full hit points clears the jam on the next frame, and it
            // stays clear afterwards.
            shell.Touched(shell.HitPoints);
            Host.RunFrames(1);
            Assert.False(game.Ship.Jammed);
            Host.RunSeconds(1.5f);
            Assert.False(game.Ship.Jammed);
        }

        [Fact]
        public void AnIceShotReachingTheBaseFreezesTheShipForAWhile()
        {
            var game = new GameScene(string.Empty);
            var ice = game.Enemy<ExplodingPiecesEnemy>("IceShot", Enemy.EnemiesTypes.BossBullet, 1f, shot => shot.gameObject.AddComponent<CanHitBase>());
            var prefab = Boss<BigShell>(game, "TIMEFREEZE", boss =>
            {
                boss.Shield = Build.Child(boss.gameObject, "Shield");
                var freeze = Weapon<BossTimeFreeze>(boss.gameObject, "TimeFreeze");
                freeze.NumberOfShots = 2;
                // A SlowDown of 2 doubles the cannon cooldown while the ship is frozen.
                freeze.SlowDown = 2f;
                freeze.Duration = 1f;
                freeze.IceBulletPrefab = ice.GetComponent<CanHitBase>();
                freeze.Muzzle = freeze.transform;
                freeze.FreezePlayerSpritePrefab = GameScene.Prefab("Frozen", typeof(Animator));
            });
            game.Open();
            var weapon = Object.Instantiate(prefab, new Vector3(9.5f, 0f), Quaternion.identity).GetComponentInChildren<BossTimeFreeze>();
            Host.RunFrames(1);
            var finished = 0;
            var cooldown = game.Ship.CannonCooldown;

            weapon.Use(() => finished++);
            Host.RunSeconds(1.1f);
            // Single() expects exactly one ice shot alive 1.1 seconds after Use. When it reaches
            // the base, the ship switches to ice bullets with double cooldown.
            Host.Trigger(Object.FindObjectsOfType<CanHitBase>().Single().gameObject, game.Base.gameObject);
            Assert.Equal(BulletPool.BulletType.Ice, game.Ship.CurrentBulletType);
            Assert.Equal(cooldown * 2f, game.Ship.CannonCooldown);
            // After the one-second freeze the ship returns to regular bullets and its original
            // cooldown, and the Use callback has run once.
            Host.RunSeconds(1.1f);
            Assert.Equal(BulletPool.BulletType.Regular, game.Ship.CurrentBulletType);
            Assert.Equal(cooldown, game.Ship.CannonCooldown);
            Assert.Equal(1, finished);

            weapon.Use(() => finished++);
            Host.RunSeconds(1.1f);
            var bullet = game.Pool.GetBullet();
            bullet.gameObject.SetActive(true);
            // An ice shot hit by a ship bullet is removed; the callback still runs, bringing the
            // count to 2.
            Host.Trigger(Object.FindObjectsOfType<CanHitBase>().Single().gameObject, bullet.gameObject);
            Host.RunSeconds(1f);
            Assert.Empty(Object.FindObjectsOfType<CanHitBase>());
            Assert.Equal(2, finished);
            weapon.Use(() => finished++);
            Host.RunSeconds(1.1f);
            // Interrupt removes the pending shot and the callback is not called, so the count
            // stays at 2.
            weapon.Interrupt();
            Host.RunSeconds(1f);
            Assert.Empty(Object.FindObjectsOfType<CanHitBase>());
            Assert.Equal(2, finished);
        }
    }
}
