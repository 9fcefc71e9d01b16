/*
 * Places one menu screen horizontally by index, offset by (StartIndex - target) screen widths, so
 * the screen whose StartIndex equals the target sits at 0. Init must supply width and speed before
 * any move. GoToPosition animates through a coroutine, and GoToPositionNow snaps.
 */
using System;
using UnityEngine;
using System.Collections;

namespace UI.MainMenu
{
    public class MenuPositionedElement : MonoBehaviour
    {
        private float _width, _speed;
        private RectTransform _rectTransform;
        private int _targetIndex;


        public int StartIndex;


        public void Awake()
        {
            _rectTransform = (transform as RectTransform);
            if (_rectTransform == null)
            {
                throw new InvalidCastException();
            }
        }

        public void Init(float width, float speed)
        {
            _width = width;
            _speed = speed;
        }

        public void GoToPosition(int targetIndex)
        {
            _targetIndex = targetIndex;
            // Stopping first leaves only one Move running, so a newer target replaces an older
            // one.
            StopAllCoroutines();
            StartCoroutine(Move());
        }

        public void GoToPositionNow(int targetIndex)
        {
            StopAllCoroutines();
            _targetIndex = targetIndex;
            // StartIndex 2, target 0 and width 1080 give x = 2160, which is two widths to the
            // right.
            float x = (StartIndex - targetIndex) * _width;
            _rectTransform.offsetMin = new Vector2(x, _rectTransform.offsetMin.y);
            _rectTransform.offsetMax = new Vector2(x, _rectTransform.offsetMax.y);
        }

        private IEnumerator Move()
        {
            float targetPosition = (StartIndex - _targetIndex) * _width;
            Vector2 minTargetPosition = new Vector2(targetPosition, _rectTransform.offsetMin.y);
            Vector2 maxTargetPosition = new Vector2(targetPosition, _rectTransform.offsetMax.y);

            // MoveTowards lands exactly on the target, so the loop ends. Both offsets share the
            // same target x and step.
            while (!TargetReached(targetPosition))
            {
                Vector2 newMinPos = Vector2.MoveTowards(_rectTransform.offsetMin, minTargetPosition, _speed * Time.deltaTime);
                Vector2 newMaxPos = Vector2.MoveTowards(_rectTransform.offsetMax, maxTargetPosition, _speed * Time.deltaTime);
                _rectTransform.offsetMin = newMinPos;
                _rectTransform.offsetMax = newMaxPos;

                yield return null;
            }
        }

        /// <summary>
        /// Only the left offset is checked, because the right one moves with the same target and
        /// step.
        /// </summary>
        private bool TargetReached(float target)
        {
            return Math.Abs(_rectTransform.offsetMin.x - target) < 0.00001f;
        }
    }
}
