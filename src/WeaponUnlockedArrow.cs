/*
 * One-time arrow tied to a weapon named by TutorialKey: after the story loads, it hides itself if
 * that weapon is locked, and otherwise applies the usual one-time check.
 */
using Init.Story;
using UnityEngine;

public class WeaponUnlockedArrow : OneTime
{
    protected override void Awake()
    {
        Story.StoryLoaded += CheckForTutoTrigger;
    }

    void CheckForTutoTrigger()
    {
        var item = Story.Instance.FindWeapon(TutorialKey);
        
        // An unknown weapon leaves the object unchanged.
        if (item == null) return;

        if (Story.Instance.IsUnlocked(item))
        {
            base.Awake();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
        Story.StoryLoaded -= CheckForTutoTrigger;


    }
}
