/*
 * Puts enemies into a GameScene and drives them with direct Touched calls, simulated trigger
 * contacts, and frame or time steps from the test host. GameScene.Enemy sets up an enemy prefab
 * before Open, Place creates one in the scene, and Part adds an enemy piece under a hand-built
 * prefab root that Host.Prefab registers. The assertions read positions, velocities, animator
 * triggers, Enemy.NbEnemiesAlive and kill statistics. Destroyed objects are checked with == null,
 * which Unity equality makes true once an object has been destroyed.
 */
using System.Linq;
using Enemies;
using Enemies.BigBecky;
using Enemies.GhostShark;
using Enemies.GreenCell;
using Enemies.Jellyfish;
using Enemies.LittleGirl;
using Enemies.SpiderMama;
using Enemies.TwinBombs;
using Init.Story;
using Player.Cannon.Bullets;
using Scraps;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class EnemyTests : GameTest
    {
        /// <summary>
        /// Builds a laser-tagged object with a 2D box collider, to stand on the other side of
        /// trigger contacts that react to lasers.
        /// </summary>
        private static GameObject Laser()
        {
            var laser = new GameObject("Laser") { tag = "laser" };
            laser.AddComponent<BoxCollider2D>();
            return laser;
        }

        /// <summary>A scene object set up as the given enemy kind, whose parts the caller adds before it wakes.</summary>
        private static T Part<T>(GameScene game, GameObject parent, string name, Enemy.EnemiesTypes type, float hitPoints) where T : ExplodingPiecesEnemy =>
            game.MakeEnemy<T>(Build.Child(parent, name), type, hitPoints);

        [Fact]
        public void ShootingAnEnemyUntilItDiesDropsItsScrapAndCountsTheKill()
        {
            var game = new GameScene().Open();
            var rhino = game.Place("Rhino", new Vector3(2f, 1f));
            for (var shot = 0; shot < 4; shot++)
            {
                // The rhino is checked before each shot, so it must survive the first three
                // regular shots and die on the fourth.
                Assert.False(rhino == null);
                game.Shoot(BulletPool.BulletType.Regular, rhino.gameObject);
            }

            Assert.True(rhino == null);
            Assert.Equal(0, Enemy.NbEnemiesAlive);
            Assert.Equal(1, Stats.Instance.GetKillCount(Enemy.EnemiesTypes.Rhino, 0, true));
            // The dead rhino leaves two ammo scraps, and each one lies at its height of y = 1.
            Assert.Equal(2, AGarbage.NbAmmoInstances);
            Assert.All(AGarbage.AllGarbages, scrap => Assert.Equal(1f, scrap.transform.position.y));

            var swarm = (ExplodingPiecesEnemy)game.Place("Moskito", new Vector3(2f, -1f));
            swarm.NumberOfPieces = 16;
            // Touched(1) on the 16-piece swarm must move the smoke index on by 4. Adding 100
            // before taking the remainder keeps the difference right if the index wraps past 99:
            // for example, 98 to 2 gives (2 - 98 + 100) % 100 = 4.
            var puffs = Levels.SmokeEffect.Smoke.orderIndex;
            swarm.Touched(1f);
            Assert.Equal(4, (Levels.SmokeEffect.Smoke.orderIndex - puffs + 100) % 100);
        }

        [Fact]
        public void AHitReportsNoMoreThanTheHitPointsLeftAndArmourStaysOutOfTheTally()
        {
            var game = new GameScene().Open();
            float tallied = 0;
            // Adds up the damage of every enemy hit. The handler is removed in finally because the
            // event is static and would otherwise add into later tests.
            TakeHits.TouchedEvent onTouched = (damage, killed) => tallied += damage;
            TakeHits.OnAnyEnemyTouched += onTouched;
            try
            {
                var armoured = game.Place("Rhino", Vector3.zero, true);
                // The armoured rhino's hit is left out of the tally, which ends at 3 + 1 + 0 = 4.
                armoured.Touched(1f);
                var rhino = game.Place("Rhino", Vector3.zero);
                // A hit of 3 reports 3 and pushes the rhino to x = 0.15. A hit of 5 then reports
                // only the 1 hit point left, and a hit after death reports 0.
                Assert.Equal(3f, rhino.Touched(3f));
                Assert.Equal(0.15f, rhino.transform.position.x, 4);
                Assert.Equal(1f, rhino.Touched(5f));
                Assert.Equal(0f, rhino.Touched(1f));
                Assert.Equal(4f, tallied);
            }
            finally
            {
                TakeHits.OnAnyEnemyTouched -= onTouched;
            }
        }

        [Fact]
        public void ARhinoChargesAfterItsThirdHitOnly()
        {
            var game = new GameScene().Open();
            var rhino = game.Place("Rhino", Vector3.zero);
            var speed = rhino.GetComponent<Rigidbody2D>().velocity.x;

            rhino.Touched(0.5f);
            rhino.Touched(0.5f);
            // Two half-point hits leave the speed unchanged. After four, the x velocity is doubled
            // and the TransitionTrigger is set.
            Assert.Equal(speed, rhino.GetComponent<Rigidbody2D>().velocity.x);
            rhino.Touched(0.5f);
            rhino.Touched(0.5f);
            Assert.Equal(2f * speed, rhino.GetComponent<Rigidbody2D>().velocity.x, 4);
            Assert.True(rhino.GetComponent<Animator>().IsTriggerSet("TransitionTrigger"));
        }

        [Fact]
        public void ABuzzkillStopsBehindItsShieldThenGoesOn()
        {
            var game = new GameScene();
            game.Enemy<Enemies.Buzzkill.Buzzkill>("Buzzkill", Enemy.EnemiesTypes.Buzzkill, 4f, buzzkill =>
            {
                // The shield shows every 0.5 lost and stays up for 1 second. The shield object is
                // a child so that the test can read its active state.
                buzzkill.ShieldEveryPctLost = 0.5f;
                buzzkill.WaitBeforeUnshield = 1f;
                buzzkill.Shield = Build.Child(buzzkill.gameObject, "Shield");
            });
            game.Open();
            var enemy = (Enemies.Buzzkill.Buzzkill)game.Place("Buzzkill", Vector3.zero);
            var speed = enemy.GetComponent<Rigidbody2D>().velocity;

            enemy.Touched(0.5f);
            enemy.Touched(0.5f);
            // Two half hits stop the Buzzkill. The ShieldAnimationCompleted message then shows its
            // shield.
            Assert.Equal(Vector2.zero, enemy.GetComponent<Rigidbody2D>().velocity);
            enemy.SendMessage("ShieldAnimationCompleted");
            Assert.True(enemy.Shield.activeSelf);

            // 1.1 seconds is just past WaitBeforeUnshield. By then the shield is hidden, the
            // velocity read before the hits is back, and the Unshield trigger is set.
            Host.RunSeconds(1.1f);
            Assert.False(enemy.Shield.activeSelf);
            Assert.Equal(speed, enemy.GetComponent<Rigidbody2D>().velocity);
            Assert.True(enemy.GetComponent<Animator>().IsTriggerSet("Unshield"));
        }

        [Fact]
        public void AGhostSharkDodgesALaserOncePerLock()
        {
            var game = new GameScene();
            game.Enemy<GhostShark>("GhostShark", Enemy.EnemiesTypes.GhostShark, 2f, shark =>
            {
                shark.TeleportSpeed = 100f;
                var detector = Build.Child(shark.gameObject, "Detector").AddComponent<GhosSharkBulletDetector>();
                detector.GhostSharkBehaviour = shark;
                detector.DodgeLockTime = 1f;
            });
            game.Open();
            var enemy = game.Place("GhostShark", Vector3.zero);
            var detectorObject = enemy.GetComponentInChildren<GhosSharkBulletDetector>().gameObject;
            var laser = Laser();
            // One frame runs so the detector child wakes before it receives a contact.
            Host.RunFrames(1);

            Host.Trigger(detectorObject, laser);
            Host.RunSeconds(0.2f);
            var dodgedTo = enemy.transform.position.y;
            // The first laser contact moves the shark at least 1.2 along y within 0.2 seconds.
            Assert.True(Mathf.Abs(dodgedTo) >= 1.2f);
            // A second contact inside the 1 second DodgeLockTime leaves the shark exactly where it
            // is.
            Host.Trigger(detectorObject, laser);
            Host.RunSeconds(0.2f);
            Assert.Equal(dodgedTo, enemy.transform.position.y);
        }

        [Fact]
        public void ASpiderMamaReleasesHerBabiesUnlessACriticalHitKillsHer()
        {
            var game = new GameScene();
            var mamaPrefab = Build.Root("SpiderMama");
            var mama = Part<SpiderMama>(game, mamaPrefab, "Mama", Enemy.EnemiesTypes.SpiderMama, 2f);
            // The weak spot is a DestroyTrigger with its own collider. A laser touching it kills
            // the mama outright.
            Build.Child(mama.gameObject, "Weak spot").AddComponent<DestroyTrigger>().gameObject.AddComponent<BoxCollider2D>();
            mama.BabiesCenter = mama.transform;
            mama.BabiesMaxRadius = 2f;
            // The critical explosion is borrowed from the Moskito prefab, so no separate explosion
            // prefab has to be built.
            mama.CriticalExplosion = game.Enemy("Moskito").GetComponent<ExplodingPiecesEnemy>().Explosion;
            // Two babies start at local y = +1 and -1, with a fast DeploySpeed so they spread
            // within the half second the test waits.
            mama.Babies = new[] { 1f, -1f }.Select(y =>
            {
                var baby = Part<SpiderBaby>(game, mama.gameObject, "Baby", Enemy.EnemiesTypes.SpiderBaby, 1f);
                baby.transform.localPosition = new Vector3(0f, y);
                baby.DeploySpeed = 20f;
                return baby.gameObject;
            }).ToArray();
            Host.Prefab(mamaPrefab);
            game.Open();

            var first = Object.Instantiate(mamaPrefab).GetComponentInChildren<SpiderMama>();
            // An ordinary hit of 2 uses up the mama's hit points. Both babies are then released
            // and spread to at least 1.2 along y.
            first.Touched(2f);
            Host.RunSeconds(0.5f);
            var babies = Object.FindObjectsOfType<SpiderBaby>();
            Assert.Equal(2, babies.Length);
            Assert.All(babies, baby => Assert.True(Mathf.Abs(baby.transform.position.y) >= 1.2f));

            var second = Object.Instantiate(mamaPrefab).GetComponentInChildren<SpiderMama>();
            Host.RunFrames(1);
            // The second mama dies through the weak spot. The baby count stays at 2, so she
            // released none, and the statistics record two kills, one of them perfect.
            Host.Trigger(second.GetComponentInChildren<DestroyTrigger>().gameObject, Laser());
            Host.RunFrames(1);
            Assert.True(second == null);
            Assert.Equal(2, Object.FindObjectsOfType<SpiderBaby>().Length);
            Assert.Equal(2, Stats.Instance.GetKillCount(Enemy.EnemiesTypes.SpiderMama, 0, true));
            Assert.Equal(1, Stats.Instance.GetSpiderMamaPerfectCount(true));
        }

        [Fact]
        public void TwinBombsPassTheirShieldToTheTwinUnderFireUntilOneDies()
        {
            var game = new GameScene();
            var pairPrefab = Build.Root("TwinBombs");
            var pair = pairPrefab.AddComponent<TwinBombs>();
            pair.SharedShield = Build.Child(pairPrefab, "Shield");
            pair.TimeToGetShield = 0.5f;
            Twin MakeTwin(string name)
            {
                var twin = Part<Twin>(game, pairPrefab, name, Enemy.EnemiesTypes.TwinBomb, 2f);
                twin.ShieldActivatingLights = Build.Child(twin.gameObject, "Lights");
                twin.WaitBeforeDeploy = 0.1f;
                twin.TransitionTime = 0.1f;
                twin.DeltaY = 1f;
                // The twins wait 0.1 to deploy, move 1 along y, and ask for the shield 0.2 after
                // being hit. The pair takes 0.5 to hand the shield over.
                twin.TimeBeforeRequestShield = 0.2f;
                return twin;
            }
            pair.UpTwin = MakeTwin("Up");
            pair.DownTwin = MakeTwin("Down");
            Host.Prefab(pairPrefab);
            game.Open();

            var bombs = Object.Instantiate(pairPrefab).GetComponent<TwinBombs>();
            Host.RunSeconds(0.5f);
            // Half a second after spawning, the shared shield belongs to the upper twin.
            Assert.Equal(bombs.UpTwin.transform, bombs.SharedShield.transform.parent);
            bombs.DownTwin.SendMessage("Deployed");
            // The Deployed message puts the lower twin in a state where a hit makes it ask for the
            // shield. Its lights show the request after 0.3 seconds, and 0.5 seconds later the
            // shield has moved to it.
            bombs.DownTwin.Touched(0.5f);
            Host.RunSeconds(0.3f);
            Assert.True(bombs.DownTwin.ShieldActivatingLights.activeSelf);
            Host.RunSeconds(0.5f);
            Assert.Equal(bombs.DownTwin.transform, bombs.SharedShield.transform.parent);

            var shield = bombs.SharedShield;
            // Killing the upper twin destroys the shared shield with it.
            bombs.UpTwin.Touched(2f);
            Host.RunFrames(1);
            Assert.True(shield == null);
        }

        [Fact]
        public void AGreenCellSplitsInTwoOnceItCrossesItsStep()
        {
            var game = new GameScene();
            var cell = game.Enemy<GreenCell>("GreenCell", Enemy.EnemiesTypes.GreenCell, 1f, c => c.DuplicateSteps = new[] { 0.5f });
            var spawner = Build.Add<GreenCellSpawner>(game.Spawns.gameObject, "GreenCell");
            // Both bounds of the spawner are the spawner itself, at x = 8, so every cell starts
            // from that one point.
            spawner.LowerBound = spawner.UpperBound = spawner.gameObject;
            spawner.transform.position = new Vector3(8f, 0f);
            spawner.Items = new[] { cell };
            game.Open();

            game.Spawns.SpawnEnemies("GreenCell", 1, 0f, 0.1f);
            Host.RunSeconds(0.5f);
            var parent = Object.FindObjectOfType<GreenCell>();
            // Moving the cell to x = -1 crosses its single step at 0.5. It then splits, leaving
            // three cells: the parent and two children.
            parent.transform.position = new Vector3(-1f, 0f);
            Host.RunSeconds(1f);
            Assert.Equal(3, Object.FindObjectsOfType<GreenCell>().Length);

            foreach (var child in Object.FindObjectsOfType<GreenCell>())
            {
                // Moving every cell on to x = -4 adds no cells, because the only step has already
                // been used.
                child.transform.position = new Vector3(-4f, child.transform.position.y);
            }
            Host.RunSeconds(1f);
            Assert.Equal(3, Object.FindObjectsOfType<GreenCell>().Length);
        }

        [Fact]
        public void AJellyfishHidesAndComesBack()
        {
            var game = new GameScene();
            game.Enemy<JellyFish>("Jellyfish", Enemy.EnemiesTypes.Jellyfish, 1f, jelly =>
            {
                jelly.VisibleDuration = 1f;
                jelly.InvisibleDuration = 0.5f;
                jelly.Lights = Build.Child(jelly.gameObject, "Lights");
                jelly.ExplosionPositionTransform = jelly.transform;
            });
            game.Open();
            var enemy = (JellyFish)game.Place("Jellyfish", Vector3.zero);
            Host.RunFrames(1);

            // Just past the 1 second of visibility, the jellyfish's collider is off and its lights
            // are on.
            Host.RunSeconds(1.1f);
            Assert.False(enemy.GetComponent<BoxCollider2D>().enabled);
            Assert.True(enemy.Lights.activeSelf);
            // After a further 0.6 seconds, longer than the 0.5 second hidden time, the collider is
            // back on and the animator's Invisible flag is cleared.
            Host.RunSeconds(0.6f);
            Assert.True(enemy.GetComponent<BoxCollider2D>().enabled);
            Assert.False(enemy.GetComponent<Animator>().GetBool("Invisible"));
        }

        [Fact]
        public void ALittleGirlBlowsUpHerNeighboursWhenShot()
        {
            var game = new GameScene();
            game.Enemy<LittleGirl>("LittleGirl", Enemy.EnemiesTypes.LittleGirl, 3f, girl =>
            {
                var blast = girl.gameObject.AddComponent<TriggerExplosion>();
                blast.DamageInBoomFactor = 1f;
                blast.Radius = 2f;
            });
            game.Open();
            var littleGirl = game.Place("LittleGirl", Vector3.zero);
            var near = game.Place("Moskito", new Vector3(1f, 0f));
            var far = game.Place("Moskito", new Vector3(5f, 0f));

            littleGirl.Touched(1.5f);
            // Half her 3 hit points sets the Stage1 trigger. The second hit of 1.5 kills her, and
            // her blast of radius 2 destroys the Moskito at distance 1 but not the one at distance
            // 5.
            Assert.True(littleGirl.GetComponent<Animator>().IsTriggerSet("Stage1"));
            littleGirl.Touched(1.5f);
            Host.RunFrames(1);
            Assert.True(near == null);
            Assert.False(far == null);
        }

        [Fact]
        public void BigBeckysSecondBlockOpensWhenTheFirstFallsAndEndsTheWave()
        {
            var game = new GameScene();
            var boom = Build.Root("BigBoom");
            var explosions = boom.AddComponent<MultiExplosions>();
            explosions.Explosions = new[] { game.Enemy("Moskito").GetComponent<ExplodingPiecesEnemy>().Explosion };
            // The shared explosion prefab plays three explosions over 0.2 seconds, using the
            // Moskito explosion.
            explosions.ExplosionsDuration = 0.2f;
            explosions.NumberOfExplosions = 3;
            Host.Prefab(boom);
            var beckyPrefab = Build.Root("BigBecky");
            var block1 = Part<BigBeckyBlock1>(game, beckyPrefab, "Block1", Enemy.EnemiesTypes.BigBecky, 2f);
            var block2 = Part<BigBeckyBlock2>(game, beckyPrefab, "Block2", Enemy.EnemiesTypes.BigBecky, 3f);
            block1.BigBoom = block2.BigBoom = explosions;
            block1.Block2Renderer = block2.GetComponent<SpriteRenderer>();
            block1.Block3Renderer = Build.Add<SpriteRenderer>(beckyPrefab, "Block3");
            block2.Garbage = game.Scrap;
            // Spawns the hand-built two-block prefab through a named spawner.
            game.Spawner("BigBecky", Host.Prefab(beckyPrefab));
            game.Open();

            game.Spawns.SpawnEnemies("BigBecky", 1, 0f, 0.1f);
            Host.RunSeconds(0.2f);
            var first = Object.FindObjectOfType<BigBeckyBlock1>();
            var second = Object.FindObjectOfType<BigBeckyBlock2>();
            // The second block cannot be hit while the first one stands.
            Assert.False(second.GetComponent<Collider2D>().enabled);

            first.Touched(2f);
            Host.RunSeconds(0.5f);
            Assert.True(first == null);
            // Destroying the first block enables the second block's collider.
            Assert.True(second.GetComponent<Collider2D>().enabled);

            // Three Moskitos are requested just before the last hit. Half a second after the
            // second block dies, no enemy is counted alive, and within four more seconds the block
            // is gone and the end screen is up.
            game.Spawns.SpawnEnemies("Moskito", 3, 10f, 20f);
            second.Touched(3f);
            Host.RunSeconds(0.5f);
            Assert.Equal(0, Enemy.NbEnemiesAlive);
            Host.RunSeconds(4f);
            Assert.Null(Object.FindObjectOfType<BigBeckyBlock2>());
            Assert.True(game.EndGame.gameObject.activeSelf);
        }

        [Fact]
        public void AHitEnemyFlashesForAnInstant()
        {
            var game = new GameScene();
            var flashing = Build.Child(game.Enemy("Moskito"), "Body").AddComponent<Flashing>();
            flashing.gameObject.AddComponent<SpriteRenderer>();
            flashing.flashingMaterial = Build.Named<Material>("white");
            flashing.originalMaterial = Build.Named<Material>("normal");
            game.Open();
            var moskito = game.Place("Moskito", Vector3.zero);
            moskito.HitPointsFactor = 2f;
            // Two hit points mean the hit of 1 does not kill the Moskito, so it stays alive for
            // the flash to be seen.
            moskito.HitPoints = 2f;

            moskito.Touched(1f);
            var sprite = moskito.GetComponentsInChildren<Flashing>()[0].GetComponent<SpriteRenderer>();
            // The hit switches the sprite to the flashing material, and 0.1 seconds later it is
            // back to the original.
            Assert.Equal("white", sprite.material.name);
            Host.RunSeconds(0.1f);
            Assert.Equal("normal", sprite.material.name);
        }
    }
}
