/*
 * Each public method forwards one debug-menu action to Common.MainMenuCheats in a form that UI
 * button events can call.
 */
namespace DebugMode
{
    using Base;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class DebugMenuAction : MonoBehaviour
    {

        public void UnlockAll()
        {
            Common.MainMenuCheats.UnlockAll();
        }

        public void LockAll()
        {
            Common.MainMenuCheats.LockAll();
        }

        public void ClearBackup()
        {
            Common.MainMenuCheats.ClearBackup();
        }

        public void GoProd()
        {
            // Deletes the debug marker file.
            Common.MainMenuCheats.DeleteDebugMarkerFile();
        }
        public void Restart()
        {
            Common.MainMenuCheats.RestartGame();
        }

	}
}
