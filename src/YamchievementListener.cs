/*
 * Shows each earned achievement's name and description in the tutorial panel's top box for two
 * seconds.
 */
using System.Collections;
using UnityEngine;

public class YamchievementListener : MonoBehaviour
{
    public TutorialPanel TutoPanel;

    private void Start()
    {
        Yamchievement.OnAchievmentWon += OnAchievementEarned;
    }

    private void OnAchievementEarned(Yamchievement achievement)
    {
        TutoPanel.Say(achievement.Name + "\n" + achievement.Descr, TutorialPanel.Characters.ACHIEVEMENT,
                      TutorialPanel.Panels.TopBox);
        // Both calls use the string form, which StopCoroutine needs to stop a coroutine started by
        // name; a new achievement restarts the two-second wait.
        StopCoroutine("ShowPanel");
        StartCoroutine("ShowPanel");
    }

    IEnumerator ShowPanel()
    {
        TutoPanel.FadeIn(TutorialPanel.Panels.TopBox);
        yield return new WaitForSeconds(2f);
        TutoPanel.FadeOut(TutorialPanel.Panels.TopBox);
    }

    void OnDestroy()
    {
        Yamchievement.OnAchievmentWon -= OnAchievementEarned;
    }
}
