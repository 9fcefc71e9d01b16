/*
 * Hides its game object when the story loads if any listed level id is missing from Progression.
 * Only presence counts, not the medal earned.
 */
using System;
using UnityEngine;

public class RequireLevelsCompleted : MonoBehaviour
{
    public String[] RequiredLevelIds;

    private void Awake()
    {
        Story.OnStoryLoaded += StoryLoaded;
    }

    private void StoryLoaded(Boomlagoon.JSON.JSONObject json)
    {
        foreach (var id in RequiredLevelIds)
        {
            if (!Story.Instance.Progression.ContainsKey(id))
                gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        // Unsubscribing stops the static event from calling into a destroyed object.
        Story.OnStoryLoaded -= StoryLoaded;
    }
}
