/*
 * Stores each upgrade's State in PlayerPrefs as the enum member's name, under the key
 * "UpgradeStatus" followed by the upgrade name id. Reading a key that was never written yields
 * ReadyForNext.
 */
using UnityEngine;

namespace UI.GunFactory
{
    public class UpgradeStatus : MonoBehaviour
    {
        public enum State
        {
            ReadyForNext,
            Upgrading,
            ReadyForValidation
        }

        private const string BaseKey = "UpgradeStatus";

        public static State Load(string upgradeNameId)
        {
            var state = PlayerPrefs.GetString(Key(upgradeNameId), State.ReadyForNext.ToString());
            // Enum.Parse throws if the stored text is not a current State name, for example after
            // a member is renamed.
            return (State) System.Enum.Parse(typeof(State), state);
        }

        public static void Set(string upgradeNameId, State state)
        {
            PlayerPrefs.SetString(Key(upgradeNameId), state.ToString());
            PlayerPrefs.Save();
        }

        private static string Key(string upgradeName)
        {
            return BaseKey + upgradeName;
        }
    }
}
