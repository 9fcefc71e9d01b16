/*
 * Achievement earned when all-time enemy kills reach 100, tracked as progress.
 */
using Init.Story;

public class AchSergeant : Yamchievement
{
    public override int GetCurrentProgress()
    {
        return Stats.Instance.GetKillCount(false);
    }

    public override int GetTotalProgress()
    {
        return 100;
    }
}
