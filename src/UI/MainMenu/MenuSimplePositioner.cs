/*
 * Slides a UI panel on or off screen along one axis. Start caches the panel's RectTransform and
 * the canvas width and height. Show and Hide flip IsVisible, which raises Visible, and restart the
 * Move coroutine; Move steps the offsets toward 0 when visible, or one full canvas size away when
 * hidden. ShowNow places the panel at 0 at once. Every call stops the running animation first, so
 * the latest request wins.
 */
using System.Collections;
using System;
using UnityEngine;

namespace UI.MainMenu {
    public class MenuSimplePositioner : MonoBehaviour {
        /// <summary>
        /// Starts with an empty handler so raising it needs no null check.
        /// </summary>
        public event Action Visible = () => {};
        public MoveDirection MoveAnimation;

        /// <summary>
        /// Captured once in Start, so later canvas resizes are not picked up.
        /// </summary>
        private float _height, _width;
        private RectTransform _rectTransform;

        public RectTransform MenuCanvasTransform;
        public float AnimTime;
        private float _target;

        private bool _isVisible;

        public bool IsVisible {
            get { return _isVisible; }
            private set {
                _isVisible = value;
                Visible();
            }
        }

        // Use this for initialization
        private void Start() {
            _rectTransform = transform as RectTransform;
            if (_rectTransform == null) {
                throw new NullReferenceException(GetType().Name + " is designed to work with UI elements");
            }

            _width = MenuCanvasTransform.rect.width;
            _height = MenuCanvasTransform.rect.height;
        }

        public void Show() {
            StopAllCoroutines();
            IsVisible = true;
            StartCoroutine(Move());
        }

        public void ShowNow() {
            StopAllCoroutines();
            // Assigned here as well because ShowNow may run from another object's Start before
            // this component's Start has cached the transform.
            _rectTransform = transform as RectTransform;
            IsVisible = true;
            _target = 0;
            Vector2 targetOffset = GetTargetVector(_target);
            SetOffset(targetOffset);
        }

        public void Hide() {
            StopAllCoroutines();
            IsVisible = false;
            StartCoroutine(Move());
        }

        IEnumerator Move() {
            while (_rectTransform == null) yield return null;

            _target = GetTargetOffset();
            Vector2 targetOffset = GetTargetVector(_target);

            // The speed covers one full canvas size in AnimTime seconds. For example, a height of
            // 1080 with AnimTime 0.5 gives 2160 units per second, so sliding from hidden to 0
            // takes half a second.
            float speed = GetSpeed();

            // MoveTowards never overshoots and lands exactly on the target, so the 0.0001
            // tolerance in TargetReached is met on the last step.
            while (!TargetReached()) {
                Vector2 newtargetOffset = Vector2.MoveTowards(_rectTransform.offsetMin, targetOffset, speed * Time.deltaTime);
                SetOffset(newtargetOffset);
                yield return null;
            }
        }

        private bool TargetReached() {
            switch (MoveAnimation) {
                case MoveDirection.Down:
                    return Math.Abs(_rectTransform.offsetMin.y - _target) < 0.0001f;
                case MoveDirection.Up:
                    return Math.Abs(_rectTransform.offsetMin.y - _target) < 0.0001f;
                case MoveDirection.Left:
                    return Math.Abs(_rectTransform.offsetMin.x - _target) < 0.0001f;
                case MoveDirection.Right:
                    return Math.Abs(_rectTransform.offsetMin.x - _target) < 0.0001f;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Hidden positions push the panel one whole canvas size along the axis: +height for Down,
        /// -height for Up, +width for Left, -width for Right. The visible position is always 0.
        /// </summary>
        private float GetTargetOffset() {
            if (!IsVisible) {
                switch (MoveAnimation) {
                    case MoveDirection.Down:
                        return _height;
                    case MoveDirection.Up:
                        return -_height;
                    case MoveDirection.Left:
                        return _width;
                    case MoveDirection.Right:
                        return -_width;
                }
            }
            return 0;
        }

        /// <summary>
        /// Keeps the other axis at its current offsetMin value so only the animated axis changes.
        /// </summary>
        private Vector2 GetTargetVector(float target) {
            if (MoveAnimation == MoveDirection.Down || MoveAnimation == MoveDirection.Up) {
                return new Vector2(_rectTransform.offsetMin.x, target);
            }
            if (MoveAnimation == MoveDirection.Left || MoveAnimation == MoveDirection.Right) {
                return new Vector2(target, _rectTransform.offsetMin.y);
            }
            return new Vector2();
        }

        private float GetSpeed() {
            if (MoveAnimation == MoveDirection.Down || MoveAnimation == MoveDirection.Up) {
                return _height / AnimTime;
            }
            if (MoveAnimation == MoveDirection.Left || MoveAnimation == MoveDirection.Right) {
                return _width / AnimTime;
            }
            return 0;
        }

        /// <summary>
        /// Setting both corners to the same offset makes the rect exactly the size of its anchor
        /// area, shifted by that offset.
        /// </summary>
        private void SetOffset(Vector2 newtargetOffset) {
            _rectTransform.offsetMin = newtargetOffset;
            _rectTransform.offsetMax = newtargetOffset;
        }

        public enum MoveDirection {
            Down, Up, Left, Right
        }
    }
}
