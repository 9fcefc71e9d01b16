/*
 * Eases the sibling ScrollRect's vertical position toward the target set by GoTo, one frame at a
 * time. It stops when the target is reached, or on PC and console when the mouse button is held.
 */
using UnityEngine;
using UnityEngine.UI;
using Init;

namespace UI.MainMenu
{
    public class LevelIconScrollSmoother : MonoBehaviour
    {
        public float Speed;

        private ScrollRect _scrollArea;
        private bool _autoMoving;

        public float NormalizedTarget { get; private set; }

        public void Start()
        {
            _scrollArea = GetComponent<ScrollRect>();
            NormalizedTarget = 1.0f;
        }

        void Update()
        {
            if (GameMode.Target == GameMode.TargetGroups.PCConsole && Input.GetMouseButton(0)) { _autoMoving = false; }

            if (_autoMoving && !Mathf.Approximately(_scrollArea.verticalNormalizedPosition, NormalizedTarget))
            {
                // Each frame covers the fraction Time.deltaTime * Speed of the remaining distance,
                // so the motion slows as it nears the target.
                float pos = Mathf.Lerp(_scrollArea.verticalNormalizedPosition, NormalizedTarget, Time.deltaTime * Speed);
                _scrollArea.verticalNormalizedPosition = pos;
            }
            else
            {
                _autoMoving = false;
            }
        }


        public void GoTo(float normalizedTarget)
        {
            NormalizedTarget = normalizedTarget;
            _autoMoving = true;
        }
    }
}
