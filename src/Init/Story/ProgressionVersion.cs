using Boomlagoon.JSON;

namespace Init.Story
{
    /// <summary>
    /// Brings a progression saved by an older story version up to the story's version. Progression
    /// from before gems lacks "gemsCollected", so the counters missing from it are added at their
    /// starting values.
    /// </summary>
    public class ProgressionVersion
    {
        private readonly JSONObject _story;

        public ProgressionVersion(JSONObject story)
        {
            _story = story;
        }

        public void CheckAndUpdate(JSONObject progression, int version)
        {
            var progressionVersion = progression.ContainsKey("version") ? (int) progression["version"].Number : 0;
            if (progressionVersion >= version)
            {
                return;
            }

            AddIfMissing(progression, "metalCollected", 0);
            AddIfMissing(progression, "enemiesKilled", 0);
            AddIfMissing(progression, "gemsCollected", 10);
            progression.Add("version", version);
        }

        private static void AddIfMissing(JSONObject progression, string key, int value)
        {
            if (!progression.ContainsKey(key))
            {
                progression.Add(key, value);
            }
        }
    }
}
