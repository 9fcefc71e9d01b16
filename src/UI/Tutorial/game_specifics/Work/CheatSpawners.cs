/*
 * Work step that holds the enemy spawner with EnemyWaitingToSpawn for Cheat, releases it with
 * EnemySpawned for Uncheat, and does nothing for None.
 */
using UnityEngine;
using Init.Story;

namespace UI.Tutorial.game_specifics.Work {
    public class CheatSpawners : WorkStep {
        public CheatType How;

        public enum CheatType { None, Cheat, Uncheat }

        public override void WorkStepIn() {
            if (How == CheatType.Cheat)
                Enemies.YAMGEnemiesSpawn.Instance.EnemyWaitingToSpawn();

            if (How == CheatType.Uncheat)
                Enemies.YAMGEnemiesSpawn.Instance.EnemySpawned();
        }
    }
}
