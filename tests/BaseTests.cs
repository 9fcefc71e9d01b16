/*
 * Checks the main base through GameScene. An enemy touching the base is removed without counting
 * as a kill and takes 10 health. Repeated hits drive health to 0, which opens the end screen as a
 * loss and fires the game-ended event once. The wall sprite and label colour follow the health
 * thresholds, and a boss shot either hits the base or is shot down.
 */
using Base;
using Enemies;
using Init.Story;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BaseTests : GameTest
    {
        [Fact]
        public void EnemiesReachingTheBaseWearItDownUntilItFallsAndTheLevelIsLost()
        {
            var game = new GameScene().Open();
            var ended = 0;
            // OnGameEnded is static, so the handler is removed in finally to keep it from counting
            // in other tests.
            WinOrLossController.GameEndedEvent onEnded = () => ended++;
            WinOrLossController.OnGameEnded += onEnded;
            try
            {
                var moskito = game.Place("Moskito", new Vector3(-8f, 0f));
                Host.Trigger(moskito.gameObject, game.Base.gameObject);
                Host.RunFrames(1);
                // Unity's overloaded equality makes a destroyed object compare equal to null.
                Assert.True(moskito == null);
                // Touching the base is not a kill; the wall-damage stat records the 10 lost as
                // -10.
                Assert.Equal(0, Stats.Instance.GetKillCount(true));
                Assert.Equal(90f, MainBase.FinalBaseHealth);
                Assert.Equal("90%", game.Base.MainBaseLabel.text);
                Assert.Equal(-10, Stats.Instance.GetWallDamage(true));

                // Nine hits of 10 take health from 90 to 0.
                for (var i = 0; i < 9; i++)
                {
                    game.Base.BaseHit(10f);
                }
                Host.RunFrames(1);
                Assert.Equal(0f, MainBase.FinalBaseHealth);
                Assert.True(game.EndGame.gameObject.activeSelf);
                Assert.False(game.EndGame.Victory);
                Assert.True(game.EndGame.GameOverText.activeSelf);
                Assert.False(game.EndGame.PlayOrRetryButton.gameObject.activeSelf);
                // A lost level stores no progression entry for w1d1.
                Assert.Null(game.Story.Progression["w1d1"]);

                // A hit after health reaches 0 does not raise the end event again, so the counter
                // stays at 1.
                game.Base.BaseHit(10f);
                Host.RunFrames(1);
                Assert.Equal(1, ended);
            }
            finally
            {
                WinOrLossController.OnGameEnded -= onEnded;
            }
        }

        [Fact]
        public void TheWallLooksAsDamagedAsTheBaseAndTheLabelTurnsRed()
        {
            var game = new GameScene();
            // The 75% stage has two sprites. The one whose name contains the selected background
            // name is expected to be used, as asserted after the 10 damage below.
            game.Base.WallDamage.Wall75 = new[] { Build.Named<Sprite>("wall75"), Build.Named<Sprite>("wall75 main wall background") };
            game.Base.ColorWhenGood = Color.white;
            game.Base.ColorWhenBad = Color.black;
            game.Base.WhenIsItBad = 30f;
            UI.MainMenu.WallSelector.LevelBackgroundTexture = "main wall background";
            // Open runs after the base settings are made, so they apply from the first frame.
            game.Open();
            var wall = game.Base.WallDamage.WallSprite;
            Assert.Equal("wall100", wall.sprite.name);

            // Health goes 100 → 80, which still shows wall100. At 70 it shows the
            // background-specific 75% sprite. At 30 it shows wall50 with a black label, since 30
            // equals WhenIsItBad. At 20 it shows wall25.
            game.Base.BaseHit(20f);
            Assert.Equal("wall100", wall.sprite.name);
            game.Base.BaseHit(10f);
            Assert.Equal("wall75 main wall background", wall.sprite.name);
            game.Base.BaseHit(40f);
            Assert.Equal("wall50", wall.sprite.name);
            Assert.Equal(Color.black, game.Base.MainBaseLabel.color);
            game.Base.BaseHit(10f);
            Assert.Equal("wall25", wall.sprite.name);

            // Regenerating 100 per second for one second brings health to 100, not above. The wall
            // returns to wall100 and the label to white.
            game.Base.RegenOverTime = 100f;
            Host.RunSeconds(1f);
            Assert.Equal(100f, MainBase.FinalBaseHealth);
            Assert.Equal("wall100", wall.sprite.name);
            Assert.Equal(Color.white, game.Base.MainBaseLabel.color);
        }

        [Fact]
        public void ABossShotEitherHitsTheBaseOrIsShotDown()
        {
            var game = new GameScene();
            // The boss shot is an enemy of type BossBullet; the callback gives the prefab a
            // CanHitBase.
            var shotPrefab = game.Enemy<ExplodingPiecesEnemy>("BossShot", Enemy.EnemiesTypes.BossBullet, 1f, shot => shot.gameObject.AddComponent<CanHitBase>());
            game.Open();
            int baseHits = 0, shotDown = 0;
            var atBase = Object.Instantiate(shotPrefab).GetComponent<CanHitBase>();
            atBase.OnBaseHit += () => baseHits++;
            var inFlight = Object.Instantiate(shotPrefab).GetComponent<CanHitBase>();
            inFlight.OnHitByBullet += () => shotDown++;
            Host.RunFrames(1);

            // One shot touches the base and the other is struck by a regular bullet in the same
            // frame.
            Host.Trigger(atBase.gameObject, game.Base.gameObject);
            var bullet = game.Pool.RegularBulletPrefab;
            Host.Trigger(inFlight.gameObject, Object.Instantiate(bullet));
            Host.RunFrames(1);

            Assert.Equal(1, baseHits);
            Assert.Equal(1, shotDown);
            Assert.True(atBase == null && inFlight == null);
            // Both shots are destroyed, but only the one shot down is counted as a kill.
            Assert.Equal(1, Stats.Instance.GetKillCount(Enemy.EnemiesTypes.BossBullet, true));
        }
    }
}
