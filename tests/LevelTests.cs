/*
 * Tests that build a game scene, advance the host clock by seconds or frames, and then check enemy
 * counts, spawn positions and the end-game panel. Each test sets up its spawners, prefabs or level
 * file before calling Open, so the scene starts with that setup in place. The later tests pass an
 * empty level name and call SpawnEnemies themselves. Their assertions show its arguments as a
 * spawner name, a count, and a start and end time in seconds.
 */
using System.Linq;
using Enemies;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LevelTests : GameTest
    {
        [Fact]
        public void ALevelSpawnsTheEnemiesOfItsFileOverTimeAndIsWonOnceTheyAreDead()
        {
            var game = new GameScene("main_wall_1").Open();
            // The level's spawns last 10 seconds, so the checks below at 4 and at 10 seconds fall
            // inside the level and at its end.
            Assert.Equal(10f, game.Spawns.TotalTime);

            Host.RunSeconds(4f);
            Assert.Equal(2, Enemy.NbEnemiesAlive);
            Host.RunSeconds(6f);
            Assert.Equal(5, Enemy.NbEnemiesAlive);
            // After the full 10 seconds the timeline image is completely filled, yet the game is
            // not over while enemies live.
            Assert.Equal(1f, game.Timeline.GetComponent<Image>().fillAmount);
            Assert.False(game.EndGame.gameObject.activeSelf);

            // Each living enemy is touched with its own hit points, which kills it.
            foreach (var enemy in game.LivingEnemies)
            {
                enemy.Touched(enemy.HitPoints);
            }
            // Two frames give the scene time to notice the last death and show the end-game panel.
            Host.RunFrames(2);

            Assert.True(game.EndGame.gameObject.activeSelf);
            Assert.True(game.EndGame.Victory);
            Assert.Equal("GOLD", game.Story.Progression["w1d1"].Str);
        }

        [Fact]
        public void ALevelFileInThePersistentFolderSpawnsLevelledEnemiesInItsPattern()
        {
            // The file is written before the scene opens, so the level loads this entry instead of
            // the built-in one. The enemy string carries the type, level and pattern that the
            // assertions below check, and the first spawn is due at 1 second.
            System.IO.File.WriteAllText(System.IO.Path.Combine(DataPath, "main_wall_1.json"),
                "[{\"enemy\": \"Rhino.1.Line\", \"start\": 1, \"end\": 30, \"quantity\": 9}]");
            var game = new GameScene();
            var line = Build.Root("Line");
            Build.Child(line, "A").transform.position = new Vector3(5f, 1f);
            Build.Child(line, "B").transform.position = new Vector3(5f, -1f);
            game.Spawns.PatternPrefabs = new[] { Host.Prefab(line) };
            // The Rhino spawner holds two prefabs, so the type and level assertions check which
            // one the file's entry picks.
            game.Spawns.GetComponentsInChildren<Spawn>(true).Single(spawner => spawner.name == "Rhino").Items = new[] { game.Enemy("Moskito"), game.Enemy("Rhino") };
            game.Open();

            // Nothing is alive at 0.9 seconds; by 1.1 seconds one spawn has happened and the
            // pattern has placed one enemy at each of its two points (y 1 and -1).
            Host.RunSeconds(0.9f);
            Assert.Equal(0, Enemy.NbEnemiesAlive);
            Host.RunSeconds(0.2f);
            var spawned = game.LivingEnemies.ToArray();
            Assert.Equal(2, spawned.Length);
            Assert.All(spawned, enemy => Assert.Equal(Enemy.EnemiesTypes.Rhino, enemy.Type));
            Assert.All(spawned, enemy => Assert.Equal(1, enemy.Level));
            Assert.Equal(new[] { 1f, -1f }, spawned.Select(enemy => enemy.transform.position.y));
        }

        [Fact]
        public void CancellingTheSpawnsSettlesAPendingItemWhoseEnemiesAreItsChildren()
        {
            // An empty level name spawns nothing from a file, so only the items requested below
            // exist.
            var game = new GameScene(string.Empty);
            var pair = Build.Root("Pair");
            game.MakeEnemy<ExplodingPiecesEnemy>(Build.Child(pair, "Front"), Enemy.EnemiesTypes.Moskito, 1f);
            game.MakeEnemy<ExplodingPiecesEnemy>(Build.Child(pair, "Back"), Enemy.EnemiesTypes.Moskito, 1f);
            game.Spawner("Pair", Host.Prefab(pair));
            game.Open();
            var rhino = game.Place("Rhino", Vector3.zero);

            // The two Pair items are due between 10 and 20 seconds, so cancelling straight away
            // leaves them pending. Killing the one placed Rhino must still end the game, showing
            // the pending item's child enemies are not counted.
            game.Spawns.SpawnEnemies("Pair", 2, 10f, 20f);
            game.Spawns.CancelAndKillSpawns();
            rhino.Touched(rhino.HitPoints);
            Host.RunFrames(2);
            Assert.True(game.EndGame.gameObject.activeSelf);
        }

        [Fact]
        public void CancellingTheSpawnsLeavesTheInactiveChildrenOfAnAppearedEnemyOutOfTheCount()
        {
            var game = new GameScene(string.Empty);
            var brood = Build.Root("Brood");
            game.MakeEnemy<ExplodingPiecesEnemy>(brood, Enemy.EnemiesTypes.SpiderMama, 1f);
            // The baby starts inactive inside the brood and must not count as alive once spawns
            // are cancelled.
            game.MakeEnemy<ExplodingPiecesEnemy>(Build.Child(brood, "Baby"), Enemy.EnemiesTypes.SpiderBaby, 1f).gameObject.SetActive(false);
            game.Spawner("Brood", Host.Prefab(brood));
            game.Open();
            game.Place("Rhino", Vector3.zero);
            game.Spawns.SpawnEnemies("Brood", 1, 0f, 0.1f);
            Host.RunSeconds(0.2f);
            // Cancelling comes after the brood has appeared, at 0.2 seconds against its 0.1-second
            // window.
            game.Spawns.CancelAndKillSpawns();

            // Two Moskitos due between 1 and 3 seconds. At 2 seconds one is still pending, so
            // killing every living enemy must not end the game yet.
            game.Spawns.SpawnEnemies("Moskito", 2, 1f, 3f);
            Host.RunSeconds(2f);
            foreach (var enemy in game.LivingEnemies)
            {
                enemy.Touched(enemy.HitPoints);
            }
            Host.RunFrames(2);
            Assert.False(game.EndGame.gameObject.activeSelf);

            Host.RunSeconds(1f);
            // By 3 seconds the last Moskito has appeared; it is touched with 1 damage, and the
            // end-game panel then shows.
            game.LivingEnemies.Single().Touched(1f);
            Host.RunFrames(2);
            Assert.True(game.EndGame.gameObject.activeSelf);
        }

        [Fact]
        public void SpawnersPlaceTheirEnemiesByTheirOwnRules()
        {
            var game = new GameScene();
            var toktoks = Build.Add<Enemies.Toktok.ToktokSpawner>(game.Spawns.gameObject, "Toktok");
            // The bounds span y -5 to 5, a range of 10, so 0.3 of it means consecutive Toktoks
            // must be at least 3 apart, as checked below.
            toktoks.MinSpacePct = 0.3f;
            var narvals = Build.Add<Enemies.Narval.NarvalSpawner>(game.Spawns.gameObject, "Narval");
            foreach (var spawner in new Spawn[] { toktoks, narvals })
            {
                spawner.LowerBound = Build.Child(spawner.gameObject, "Lower");
                spawner.LowerBound.transform.position = new Vector3(9f, -5f);
                spawner.UpperBound = Build.Child(spawner.gameObject, "Upper");
                spawner.UpperBound.transform.position = new Vector3(9f, 5f);
                spawner.Items = new[] { game.Enemy("Moskito") };
            }
            game.Open();

            game.Spawns.SpawnEnemies("Toktok", 6, 0f, 0.5f);
            game.Spawns.SpawnEnemies("Narval", 8, 0f, 0.5f);
            Host.RunSeconds(1f);

            var heights = toktoks.GetComponentsInChildren<Enemy>().Select(enemy => enemy.transform.position.y).ToArray();
            Assert.Equal(6, heights.Length);
            for (var i = 1; i < heights.Length; i++)
            {
                Assert.True(Mathf.Abs(heights[i] - heights[i - 1]) >= 3f);
            }
            // Narvals alternate in pairs between y -4 and 4. Positions are rounded before
            // comparing.
            Assert.Equal(new[] { -4f, -4f, 4f, 4f, -4f, -4f, 4f, 4f },
                narvals.GetComponentsInChildren<Enemy>().Select(enemy => (float)System.Math.Round(enemy.transform.position.y)));
        }
    }
}
