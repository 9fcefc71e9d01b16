/*
 * A long press opens a two-second window in which the number of taps picks a menu cheat: three
 * relocks upgrades, four adds 5000 metal, five unlocks all levels, guns and special abilities, and
 * the story file is reread after locking or unlocking. A second long-press handler toggles loading
 * of the staging story file.
 */
using UnityEngine;
using System.Collections;

public class MainMenuCheats : MonoBehaviour
{

    private int tapCount ;

	// Use this for initialization
	void Start ()
	{
	    ResetTapCount();
	}

    void ResetTapCount()
    {
        tapCount = 0;
    }

    void OnLongPress(LongPressGesture gesture)
    {
        ResetTapCount();
        StartCoroutine("WaitForCheats");
        Handheld.Vibrate();
    }

    void OnLongPress2(LongPressGesture gesture)
    {
        Debug.Log("Switching story types");
        StoryUpdater.LoadStagingStoryFile = !StoryUpdater.LoadStagingStoryFile;
        Handheld.Vibrate();
    }

    void OnTap(TapGesture gesture)
    {
        tapCount++;
    }

    IEnumerator WaitForCheats()
    {
        Debug.Log("waiting for cheats");
        yield return new WaitForSeconds(2);
        Debug.Log("tap count " + tapCount);
        if (tapCount == 3)
        {
            Debug.Log("resetting upgrades");
            InMenuStory.Instance.LockAllUpgrades();
            Story.Instance.ReadStoryFile();
        }
        if (tapCount == 4)
        {
            Debug.Log("giving metal");
            Story.Instance.MetalAvailable += 5000;
            Handheld.Vibrate();
        }
        if (tapCount == 5)
        {
            Debug.Log("unlocking all levels");
            InMenuStory.Instance.UnlockAllLevels();
            InMenuStory.Instance.UnlockAllGuns();
            InMenuStory.Instance.UnlockAllSa();
            Story.Instance.ReadStoryFile();
        }
        // Any other count does nothing, and the count is cleared for the next window.
        ResetTapCount();
    }
}
