/*
 * Reads level and story JSON text from TextAssets under the Resources folder's Default path; the
 * staging flag picks the staging story file.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Common;

public class Default
{
    const string DEFAULT_STORY_FILE = "Default/story";
    const string DEFAULT_STAGING_STORY_FILE = "Default/story_staging";

    public static Dictionary<string, string> Levels;
    
    public static string getJSONLevel(string levelName)
    {
        Debug.Log("Default/" + levelName);
        TextAsset level = Resources.Load("Default/" + levelName) as TextAsset;
        // Resources.Load returns null for an unknown name, so a missing level throws here.
        return level.text;
    }

    public static string getJSONStory(bool staging)
    {
        string storyFile = staging ? DEFAULT_STAGING_STORY_FILE : DEFAULT_STORY_FILE;
        TextAsset story = Resources.Load(storyFile) as TextAsset;
        return story.text;
    }

}
