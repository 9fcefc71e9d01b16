/*
 * Boolean achievement earned once the all-time enemy kill count reaches one.
 */
using Init.Story;

public class AchKillOneEnemy : Yamchievement
{
    public override int GetCurrentProgress()
    {
        return Stats.Instance.GetKillCount(false);
    }

    public override int GetTotalProgress()
    {
        return 1;
    }
}
