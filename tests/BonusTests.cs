/*
 * Checks bullet bonuses added to the regular bullet prefab before GameScene.Open. XFrag rewards
 * several kills by one bullet, SuperFrag and BounceKill count special hits, and GlobalDamageBonus
 * counts kills and damage across a frame. Results are read from the bonus text, the ammo in play
 * and the in-game bonus counts in Stats.Instance.
 */
using System.Linq;
using ActionBonuses.Bonuses.OnProjectiles;
using Enemies;
using Init.Story;
using Player.Cannon.Bullets;
using Scraps;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class BonusTests : GameTest
    {
        /// <summary>
        /// Every entry of AGarbage.AllGarbages must be an AmmoGarbage here, or the cast throws.
        /// </summary>
        private static int AmmoInPlay => AGarbage.AllGarbages.Sum(scrap => ((AmmoGarbage)scrap).NbAmmo);

        [Fact]
        public void OneBulletKillingTwoEnemiesEarnsADoubleFragPaidInScrap()
        {
            var game = new GameScene(string.Empty);
            // The bullet gets two hit points so it is still there to hit the second Moskito.
            game.Pool.RegularBulletPrefab.GetComponent<Bullet>().HitPoints = 2f;
            var frag = game.Pool.RegularBulletPrefab.AddComponent<XFrag>();
            frag.KillsRequired = 2;
            frag.Reward = 10;
            game.Open();
            Host.RunSeconds(0.5f);
            var first = game.Place("Moskito", new Vector3(2f, 0f));
            var second = game.Place("Moskito", new Vector3(2f, 0f));

            // The bullet is fired at the first Moskito, then made to touch the second, giving one
            // bullet two kills.
            var bullet = game.Shoot(BulletPool.BulletType.Regular, first.gameObject);
            Host.Trigger(bullet.gameObject, second.gameObject);
            Host.RunFrames(1);

            Assert.Equal("DOUBLE FRAG +10", Object.FindObjectsOfType<Text>().Single(text => text.name.StartsWith("BonusText")).text);
            // The expected 14 is the 10 reward on top of 4 other ammo in play.
            Assert.Equal(4 + 10, AmmoInPlay);
            Assert.Equal(1, Stats.Instance.GetInGameBonusCount("DOUBLE FRAG", true));
            Assert.Equal(10, Stats.Instance.GetInGameBonusMetalCount("DOUBLE FRAG", true));
        }

        [Fact]
        public void DamageBonusesCountTheirOwnKindOfHit()
        {
            var game = new GameScene(string.Empty);
            var bulletPrefab = game.Pool.RegularBulletPrefab;
            bulletPrefab.GetComponent<Bullet>().HitPoints = 10f;
            var superFrag = bulletPrefab.AddComponent<SuperFrag>();
            superFrag.DamageFactorRequired = 3f;
            superFrag.Reward = 3;
            var bounce = bulletPrefab.AddComponent<BounceKill>();
            bounce.Reward = 4;
            // The massacre bonus needs 2 damage and 2 kills. Its higher tier needs 4 and 3.
            var global = Build.Add<GlobalDamageBonus>(game.Root, "Massacre");
            global.BonusText = "MASSACRE";
            global.Reward = 5;
            global.DamageRequired = 2;
            global.KillsRequiered = 2;
            global.HigherBonusDamage = 4;
            global.HigherBonusKills = 3;
            game.Open();

            // The Rhino has 100 hit points, so the 10-point bullet hits it without killing it, and
            // no bounce kill is counted yet.
            var armour = game.Place("Rhino", new Vector3(2f, 1f), true);
            armour.HitPoints = 100f;
            var bullet = game.Shoot(BulletPool.BulletType.Regular, armour.gameObject);
            Assert.Equal(0, Stats.Instance.GetInGameBonusCount(BounceKill.StatKey, true));
            var moskitos = Enumerable.Range(0, 3).Select(i => game.Place("Moskito", new Vector3(3f, i))).ToArray();
            // The first kill by a bullet that has already hit the Rhino counts as a bounce kill.
            Host.Trigger(bullet.gameObject, moskitos[0].gameObject);
            Assert.Equal(1, Stats.Instance.GetInGameBonusCount(BounceKill.StatKey, true));
            Host.Trigger(bullet.gameObject, moskitos[1].gameObject);
            Host.Trigger(bullet.gameObject, moskitos[2].gameObject);
            // After the third Moskito, SUPERFRAG has been counted once.
            Assert.Equal(1, Stats.Instance.GetInGameBonusCount("SUPERFRAG", true));
            Host.RunFrames(1);
            // MASSACRE is counted only after the next frame runs.
            Assert.Equal(1, Stats.Instance.GetInGameBonusCount("MASSACRE", true));

            // Five more Moskitos each take 1 damage. The massacre count stays at 1 after the next
            // frame.
            foreach (var moskito in Enumerable.Range(0, 5).Select(i => game.Place("Moskito", new Vector3(4f, i))).ToArray())
            {
                moskito.Touched(1f);
            }
            Host.RunFrames(1);
            Assert.Equal(1, Stats.Instance.GetInGameBonusCount("MASSACRE", true));
        }
    }
}
