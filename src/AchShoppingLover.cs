/*
 * Achievement earned after the gun factory has been opened five times overall.
 */
using Init.Story;

public class AchShoppingLover : Yamchievement
{
    public override int GetCurrentProgress()
    {
        return Stats.Instance.GetGunFacOpeningCount(false);
    }

    public override int GetTotalProgress()
    {
        return 5;
    }
}
