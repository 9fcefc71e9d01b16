/*
 * Work step that asks the enemy spawner to resume spawning when StartSpawns is set, and to stop
 * otherwise.
 */
using UnityEngine;

public class StartOrStopSpawners : WorkStep
{
    public bool StartSpawns;

    public override void WorkStepIn()
    {
        if (StartSpawns)
        {
            YAMGEnemiesSpawn.Instance.RequestSpawnResume();
        }
        else
        {
            YAMGEnemiesSpawn.Instance.RequestSpawnStop();
        }
    }
}
