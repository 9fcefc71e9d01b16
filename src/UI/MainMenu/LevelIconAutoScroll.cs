/*
 * When a level icon is selected on a non-mobile target, asks the shared smoother to scroll so that
 * the icon's row falls inside the visible range.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Init;

namespace UI.MainMenu
{
    public class LevelIconAutoScroll : MonoBehaviour, ISelectHandler
    {
        public ScrollRect ScrollArea;

        public float LineNumberFromBottom;
        public float LineNumberFromTop;

        public float LineNormalizedHeight;

        public LevelIconScrollSmoother Smoother;





        public void OnSelect(BaseEventData eventData)
        {
            if (GameMode.Target == GameMode.TargetGroups.Mobile) { return; }

            // Normalized 0 is the bottom and 1 the top. With height 0.25, 1 line from the bottom
            // and 2 from the top, the targets are 0.25 and 0.5. If both checks pass, the second
            // GoTo wins.
            float bottomTarget = LineNormalizedHeight * LineNumberFromBottom;
            float topTarget = 1.0f - (LineNormalizedHeight * LineNumberFromTop);
            if (bottomTarget < ScrollArea.verticalNormalizedPosition)
            {
                Smoother.GoTo(bottomTarget);
            }

            if (topTarget > ScrollArea.verticalNormalizedPosition)
            {
                Smoother.GoTo(topTarget);
            }
        }
    }
}
