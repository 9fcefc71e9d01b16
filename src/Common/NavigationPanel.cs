/*
 * When enabled, gives focus to FirstSelected if its object is active, otherwise to SecondSelected,
 * so controller navigation starts on a visible item.
 */
namespace Common
{
    using UnityEngine;

    public class NavigationPanel : MonoBehaviour
    {
        public GameObject FirstSelected;
        public GameObject SecondSelected;

        private void OnEnable()
        {
            if (FirstSelected.activeSelf)
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(FirstSelected);
            }
            else
            {
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(SecondSelected);
            }
        }
    }
}
