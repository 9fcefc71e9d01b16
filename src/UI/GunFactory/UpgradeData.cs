/*
 * Holds one upgrade's screen data. Name, description, icon and level count are fixed at
 * construction; cost, level and time to the next level are refreshed through the first Set. The
 * state is loaded from UpgradeStatus, and every later change is written back through the second
 * Set.
 */
using UnityEngine;

namespace UI.GunFactory
{
    public class UpgradeData
    {
        public readonly string NameId;
        
        public UpgradeData(string nameId, string name, string description, Sprite icon, int totalLevels,
            Price cost = default(Price), int level = 0, int totalTimeToNextLevel = 0)
        {
            NameId = nameId;
            Name = name;
            Cost = cost;
            Description = description;
            Level = level;
            TotalLevels = totalLevels;
            TotalTimeToNextLevel = totalTimeToNextLevel;
            Icon = icon;
            // The state is not a constructor argument; it is read from stored preferences, so an
            // upgrade in progress keeps its state across sessions.
            State = UpgradeStatus.Load(NameId);
        }

        public string Name { get; private set; }
        public string Description { get; private set; }
        public Price Cost { get; private set; }
        public int Level { get; private set;}
        public int TotalLevels { get; private set;}
        public int TotalTimeToNextLevel { get; private set; }
        public Sprite Icon { get; private set; }
        public UpgradeStatus.State State { get; private set; }

        public void Set(Price cost, int level, int totalTimeToNextLevel)
        {
            Cost = cost;
            Level = level;
            TotalTimeToNextLevel = totalTimeToNextLevel;
        }

        public void Set(UpgradeStatus.State state)
        {
            State = state;
            // Every state change is persisted immediately, not only the in-memory copy.
            UpgradeStatus.Set(NameId, state);
        }
    }
}
