/// <summary>
/// Work step that, on step-in, calls the spawner's EnemyWaitingToSpawn for Cheat, EnemySpawned for
/// Uncheat, and nothing for None.
/// </summary>
public class CheatSpawners : WorkStep {
    public enum CheatType
    {
        None,
        Cheat,
        Uncheat
    }

    public CheatType How;

    public override void WorkStepIn()
    {
        if (How == CheatType.Cheat)
            YAMGEnemiesSpawn.Instance.EnemyWaitingToSpawn();
        if (How == CheatType.Uncheat)
            YAMGEnemiesSpawn.Instance.EnemySpawned();
    }
}
