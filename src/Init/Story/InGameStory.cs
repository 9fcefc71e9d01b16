using UI.MainMenu;

namespace Init.Story
{
    /// <summary>
    /// The game scene's story: it reads the story and progression when the scene starts, and
    /// knows the levels and the metal each medal earns.
    /// </summary>
    public class InGameStory : Story
    {
        /// <summary>
        /// Metal earned for each completion, in the order of LevelSelector.Completion.
        /// </summary>
        private static readonly int[] MedalMetal = { 0, 10, 25, 50 };

        public static InGameStory Instance { get; private set; }

        protected new void Awake()
        {
            base.Awake();
            Instance = this;
        }

        protected new void Start()
        {
            base.Start();
            ReadStoryFile();
        }

        public static int MetalForMedal(LevelSelector.Completion medal)
        {
            return MedalMetal[(int) medal];
        }

        public bool IsBossLevel(string levelfileName)
        {
            var level = FindLevel(levelfileName);
            return level != null && level.ContainsKey("boss") && level["boss"].Boolean;
        }

        /// <summary>
        /// A level keeps its best medal. A won level also sets the narration scene that the next trip
        /// to the menu shows.
        /// </summary>
        public void LevelEnded(bool victory)
        {
            var level = FindLevel(LevelSelector.SelectedLevel);
            if (victory && level != null)
            {
                var medal = MedalForLevel();
                if (medal > LevelCompletion(level))
                {
                    Progression.Add(level["id"].Str, medal.ToString());
                }
                SetNarrationScene();
            }
            Save();
        }
    }
}
