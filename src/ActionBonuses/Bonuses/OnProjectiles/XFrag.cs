/*
 * Counts kills, meaning hits that leave the target at zero or fewer hit points, and gives the
 * bonus once when KillsRequired is reached; boss bullets are never counted.
 */
using System;
using Enemies;

namespace ActionBonuses.Bonuses.OnProjectiles
{
    [Serializable]
    public class XFrag : ADamageBasedBonus
    {
        /// <summary>
        /// KillsRequired 2 gives DOUBLE FRAG, 3 gives TRIPLE FRAG, and any other count gives
        /// MULTIFRAG.
        /// </summary>
        public override string OnBonusText { get { return (KillsRequired == 2 ? "DOUBLE FRAG" : (KillsRequired == 3 ? "TRIPLE FRAG" : "MULTIFRAG")); } }

        private bool _alreadyHappened;

        public int KillsRequired;

        private int _killsDone;

        protected override void DamageDealt(TakeHits thing, float dmg)
        {
            var enemyThing = thing as Enemy;

            if (enemyThing != null && enemyThing.Type == Enemy.EnemiesTypes.BossBullet)
            {
                return;
            }

            // Hits on a target that is still alive are ignored, as is every hit after the bonus
            // has been given.
            if (thing.HitPoints > 0f || _alreadyHappened) return;
            _killsDone++;
            if (_killsDone >= KillsRequired)
            {
                _alreadyHappened = true;
                GiveBonus();
            }
        }
        /// <summary>
        /// Resets the kill count but not the given flag, so this alone does not allow a second
        /// bonus.
        /// </summary>
        protected override void Reset()
        {
            _killsDone = 0;
        }
        /// <summary>
        /// Re-enabling the object re-arms the bonus.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();
            _alreadyHappened = false;
        }
    }
}
