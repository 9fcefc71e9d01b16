/*
 * Checks how a docked ship collects scrap and how the recycler turns it into ammo and metal. Drop
 * instantiates a scrap prefab, and Counter builds an ammo label with an Animator and a warning
 * object before the scene opens. Each test then docks the ship, triggers contacts through Host and
 * reads the recycler, the story and the stats. The all-collected event is static, so its handler
 * is removed in a finally block.
 */
using Init.Story;
using Scraps;
using UI.InGame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class RecyclingTests : GameTest
    {
        private static AGarbage Drop(GameObject prefab, Vector3 position) =>
            Object.Instantiate(prefab, position, Quaternion.identity).GetComponent<AGarbage>();

        /// <summary>
        /// Must be called before game.Open so the label exists when the scene starts. It warns once
        /// a quarter of the capacity or less is left, and shows EMPTY at zero.
        /// </summary>
        private static AmmoCounterUI Counter(GameScene game)
        {
            var counter = Build.Add<Text>(game.Root, "Ammo").gameObject.AddComponent<AmmoCounterUI>();
            counter.gameObject.AddComponent<Animator>();
            counter.WarnSprite = Build.Child(counter.gameObject, "Warn");
            counter.WarnAtPctEmpty = 0.25f;
            counter.TextWhenEmpty = "EMPTY";
            return counter;
        }

        [Fact]
        public void TheDockedShipVacuumsScrapThatTheRecyclerTurnsIntoAmmoAndMetal()
        {
            var game = new GameScene();
            var counter = Counter(game);
            game.Open();
            // Three shots first make room for the scrap. Starting from the 20 rounds the ship
            // tests also expect, ammo is 17 before the scrap and 18 after.
            for (var i = 0; i < 3; i++)
            {
                game.Recycler.Shoot();
            }
            var recycled = 0;
            game.Recycler.OnMetalRecycled += nb => recycled += nb;
            var scrap = Drop(game.Scrap, new Vector3(0f, -3f));

            game.Dock();
            Host.RunFrames(2);
            // Two frames after docking, the scrap is being pulled to the left toward the ship.
            Assert.True(scrap.GetComponent<Rigidbody2D>().velocity.x < 0f);
            Host.Trigger(scrap.gameObject, game.Ship.gameObject);
            Host.RunFrames(1);

            Assert.True(scrap == null);
            Assert.Equal(18, game.Recycler.Ammo);
            Assert.Equal("18", counter.GetComponent<Text>().text);
            Assert.True(counter.GetComponent<Animator>().IsTriggerSet("tween"));
            Assert.Equal(1, recycled);
            Assert.Equal(1, game.Story.MetalAvailable);
            Assert.Equal(1, Stats.Instance.GetMetalCount(true));
            Assert.Equal(1, Stats.Instance.GetAmmoCollected(true));

            // Once the ship leaves the dock, new scrap keeps a constant drift. Touching the ship
            // then neither destroys it nor adds ammo.
            game.Ship.MoveTo(0f);
            var later = Drop(game.Scrap, new Vector3(0f, -3f));
            Host.RunFrames(2);
            var drift = later.GetComponent<Rigidbody2D>().velocity;
            Host.RunFrames(5);
            Assert.Equal(drift, later.GetComponent<Rigidbody2D>().velocity);
            Host.Trigger(later.gameObject, game.Ship.gameObject);
            Host.RunFrames(1);
            Assert.False(later == null);
            Assert.Equal(18, game.Recycler.Ammo);
        }

        [Fact]
        public void AmmoStopsAtCapacityAndMetalFragmentsFillBatches()
        {
            var game = new GameScene();
            // The batch size is set before Open so the recycler starts with it.
            game.Recycler.MetalBatchSize = 3f;
            var counter = Counter(game);
            var metalScrap = GameScene.Prefab("MetalScrap", typeof(BoxCollider2D));
            metalScrap.AddComponent<MetalGarbage>().NbMetal = 4;
            game.Open();
            game.Dock();

            for (var i = 0; i < 5; i++)
            {
                Host.Trigger(Drop(game.Scrap, Vector3.zero).gameObject, game.Ship.gameObject);
            }
            // Five scraps would give 25 rounds, but ammo stops at 20. Metal rises to 1, and the
            // fragment scrap's four bring it to 5.
            Assert.Equal(20, game.Recycler.Ammo);
            Assert.Equal(1, game.Story.MetalAvailable);
            Host.Trigger(Drop(metalScrap, Vector3.zero).gameObject, game.Ship.gameObject);
            Assert.Equal(5, game.Story.MetalAvailable);

            for (var i = 0; i < 16; i++)
            {
                game.Recycler.Shoot();
            }
            Host.RunFrames(1);
            // Sixteen shots leave 4 of 20, which is 20 percent and under the 25 percent threshold,
            // so the warning shows. Four more shots empty the cannon and the label reads EMPTY.
            Assert.True(counter.WarnSprite.activeSelf);
            Assert.Equal("4", counter.GetComponent<Text>().text);
            for (var i = 0; i < 4; i++)
            {
                game.Recycler.Shoot();
            }
            Host.RunFrames(1);
            Assert.Equal("EMPTY", counter.GetComponent<Text>().text);
        }

        [Fact]
        public void TheLastScrapCollectedIsAnnounced()
        {
            var game = new GameScene().Open();
            var collected = 0;
            AGarbage.AllGarbageCollectedEvent onCollected = () => collected++;
            AGarbage.OnAllGarbageCollected += onCollected;
            try
            {
                var first = Drop(game.Scrap, Vector3.zero);
                var second = Drop(game.Scrap, Vector3.zero);
                game.Dock();
                Host.Trigger(first.gameObject, game.Ship.gameObject);
                Host.RunFrames(1);
                // The event waits for the second scrap and fires once, only when none remain.
                Assert.Equal(0, collected);
                Host.Trigger(second.gameObject, game.Ship.gameObject);
                Host.RunFrames(1);
                Assert.Equal(1, collected);
            }
            finally
            {
                AGarbage.OnAllGarbageCollected -= onCollected;
            }
        }
    }
}
