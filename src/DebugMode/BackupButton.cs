/*
 * Works as a toggle button. It restores progression from the backup when one exists, and otherwise
 * creates one. After either action, and at Start, it relabels itself from whether a backup exists
 * at that moment.
 */
namespace DebugMode
{
    using UnityEngine;
    using UnityEngine.UI;

    public class BackupButton : MonoBehaviour
    {

        public Text ButtonText;
        public Text Description;
        public void Start()
        {
            SwitchText();
        }

        public void SwitchAction()
        {
            if (Common.MainMenuCheats.HasBackup())
            {
                Common.MainMenuCheats.FromBackup();
            }
            else
            {
                Common.MainMenuCheats.BackupProgression();
            }
            // The label is read again after the action, so it shows the state the action left
            // behind.
            SwitchText();
        }

        private void SwitchText()
        {
            if (Common.MainMenuCheats.HasBackup())
            {
                ButtonText.text = "FROM BACKUP";
                Description.text = "Replace progression by the backup file";
            }
            else
            {
                ButtonText.text = "BACKUP";
                Description.text = "Create a backup file of the progression";
            }
        }
    }
}
