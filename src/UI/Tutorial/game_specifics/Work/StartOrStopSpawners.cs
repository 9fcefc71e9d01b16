/*
 * Work step that resumes enemy spawning when StartSpawns is set. Otherwise, which is the default,
 * it requests that spawning stop.
 */
namespace UI.Tutorial.game_specifics.Work {
    public class StartOrStopSpawners : WorkStep {
        public bool StartSpawns = false;

        public override void WorkStepIn() {
            if (StartSpawns)
                Enemies.YAMGEnemiesSpawn.Instance.RequestSpawnResume();
            else
                Enemies.YAMGEnemiesSpawn.Instance.RequestSpawnStop();
        }
    }
}
