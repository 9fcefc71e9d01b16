/*
 * Slides full-width menu screens side by side. Start gives every element the canvas width and a
 * speed at which one screen-width slide takes AnimTime seconds, then snaps them all to menu 0.
 */
using UnityEngine;
using Common;

namespace UI.MainMenu
{
    public class MenuMultiPositioner : MonoBehaviour
    {
        public MenuPositionedElement[] MenuElements;
        public RectTransform MenuCanvasTransform;
        public float AnimTime;

        public void Start()
        {
            float width = MenuCanvasTransform.rect.width;
            float speed = width / AnimTime;

            foreach (var menuElement in MenuElements)
            {
                menuElement.Init(width, speed);
                menuElement.GoToPositionNow(0);
            }
        }

        /// <summary>
        /// When now is true every element snaps. When it is false they all animate at the same
        /// speed.
        /// </summary>
        public void GoToPosition(int menuIndex, bool now)
        {
            foreach (var menuElement in MenuElements)
            {
                if (now)
                {
                    menuElement.GoToPositionNow(menuIndex);
                }
                else
                {
                    menuElement.GoToPosition(menuIndex);
                }

            }
        }
    }
}
