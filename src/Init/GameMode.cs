using System.IO;
using UnityEngine;

namespace Init
{
    /// <summary>
    /// Build settings of the game: the edition, the target platform group and the optional modes.
    /// Debug mode lasts as long as its marker file stays in the persistent folder.
    /// </summary>
    public static class GameMode
    {
        public enum TargetGroups
        {
            Mobile,
            PCConsole
        }

        public enum Versions
        {
            Standard,
            LightTelnero2016,
            LightAubonne2016
        }

        public static Versions Version = Versions.Standard;

        public static TargetGroups Target = Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer
            ? TargetGroups.Mobile
            : TargetGroups.PCConsole;

        public static bool IsUnderground;

        public static bool UseRotationReload;

        public static string CheatFile()
        {
            return Application.persistentDataPath + "/debug";
        }

        public static bool IsDebugMode
        {
            get { return File.Exists(CheatFile()); }
            set
            {
                if (value)
                {
                    File.WriteAllText(CheatFile(), string.Empty);
                }
                else if (File.Exists(CheatFile()))
                {
                    File.Delete(CheatFile());
                }
            }
        }
    }
}
