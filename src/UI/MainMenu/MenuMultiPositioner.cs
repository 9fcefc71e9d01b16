using UnityEngine;
using Common;

namespace UI.MainMenu
{
    public class MenuMultiPositioner : MonoBehaviour
    {
        public MenuPositionedElement[] MenuElements;
        public RectTransform MenuCanvasTransform;
        public float AnimTime;

        /// <summary>
        /// Speed is set so that sliding one full canvas width takes AnimTime seconds.
        /// </summary>
        public void Start()
        {
            float width = MenuCanvasTransform.rect.width;
            float speed = width / AnimTime;

            foreach (var menuElel in MenuElements)
            {
                menuElel.Init(width, speed);
                menuElel.GoToPositionNow(0);
            }
        }

        /// <summary>
        /// Moves all elements together, either instantly or by animation.
        /// </summary>
        public void GoToPosition(int menuIndex, bool now)
        {
            foreach (var menuElel in MenuElements)
            {
                if (now)
                {
                    menuElel.GoToPositionNow(menuIndex);
                }
                else
                {
                    menuElel.GoToPosition(menuIndex);
                }

            }
        }
    }
}
