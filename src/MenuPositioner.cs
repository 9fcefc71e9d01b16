/*
 * Slides a UI panel on or off screen along one axis. Start measures the canvas in its own units
 * and parks the panel one full screen away on the side given by MoveAnimation. Show and Hide then
 * run the Move coroutine, which steps the offsets toward the target each frame until it lands.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MenuPositioner : MonoBehaviour
{
    public enum MoveDirection
    {
        Down,
        Up,
        Left,
        Right
    }

    public MoveDirection MoveAnimation;
    private float _height;
    private float _width;
    private RectTransform _rectTransform;
    private float _target;

    public bool IsVisible;
    public Canvas MenuCanvas;
    public float AnimTime;

    private void Start()
    {
        // Dividing the pixel size by the canvas scale turns screen pixels into canvas units, which
        // is the unit the offsets use.
        _height = MenuCanvas.pixelRect.height / MenuCanvas.transform.localScale.y;
        _width = MenuCanvas.pixelRect.width / MenuCanvas.transform.localScale.x;
        _rectTransform = transform as RectTransform;

        switch (MoveAnimation)
        {
            case MoveDirection.Up:
                // Up starts the panel one screen below so it can slide up into view. Each other
                // direction starts on the side opposite its move.
                _rectTransform.offsetMin = new Vector2(_rectTransform.offsetMin.x, -_height);
                _rectTransform.offsetMax = new Vector2(_rectTransform.offsetMax.x, -_height);
                break;
            case MoveDirection.Down:
                _rectTransform.offsetMin = new Vector2(_rectTransform.offsetMin.x, _height);
                _rectTransform.offsetMax = new Vector2(_rectTransform.offsetMax.x, _height);
                break;
            case MoveDirection.Right:
                _rectTransform.offsetMin = new Vector2(-_width, _rectTransform.offsetMin.y);
                _rectTransform.offsetMax = new Vector2(-_width, _rectTransform.offsetMax.y);
                break;
            case MoveDirection.Left:
                _rectTransform.offsetMin = new Vector2(_width, _rectTransform.offsetMin.y);
                _rectTransform.offsetMax = new Vector2(_width, _rectTransform.offsetMax.y);
                break;
        }

        if (IsVisible)
            Show();
        else
            Hide();
    }

    public void Show()
    {
        // Stopping all coroutines first means a new Show or Hide replaces any slide still running.
        StopAllCoroutines();
        IsVisible = true;
        StartCoroutine("Move");
    }

    public void Hide()
    {
        StopAllCoroutines();
        IsVisible = false;
        StartCoroutine("Move");
    }

    public IEnumerator Move()
    {
        // Show or Hide can be called before Start has cached the RectTransform, so the coroutine
        // waits frame by frame until it exists.
        while (_rectTransform == null)
            yield return null;

        // target setup
        if (IsVisible)
        {
            _target = 0;
        }
        else
        {
            // When hidden, the panel goes back to the same offscreen side that Start used for that
            // direction.
            switch (MoveAnimation)
            {
                case MoveDirection.Down:
                    _target = _height;
                    break;
                case MoveDirection.Up:
                    _target = -_height;
                    break;
                case MoveDirection.Left:
                    _target = _width;
                    break;
                case MoveDirection.Right:
                    _target = -_width;
                    break;
            }
        }

        Vector2 minTarget = Vector2.zero;
        Vector2 maxTarget = Vector2.zero;
        float speed = 0;

        switch (MoveAnimation)
        {
            case MoveDirection.Down:
            case MoveDirection.Up:
                minTarget = new Vector2(_rectTransform.offsetMin.x, _target);
                maxTarget = new Vector2(_rectTransform.offsetMax.x, _target);
                // A full trip always takes AnimTime seconds. For example, a height of 1920 with
                // AnimTime 0.5 moves 3840 units a second.
                speed = _height/AnimTime;
                break;
            case MoveDirection.Left:
            case MoveDirection.Right:
                minTarget = new Vector2(_target, _rectTransform.offsetMin.y);
                maxTarget = new Vector2(_target, _rectTransform.offsetMax.y);
                speed = _width/AnimTime;
                break;
        }

        while (!targetReached())
        {
            // MoveTowards never overshoots and lands exactly on the target, so the equality test
            // in targetReached ends the loop.
            Vector2 newMinPos = Vector2.MoveTowards(_rectTransform.offsetMin, minTarget, speed*Time.deltaTime);
            Vector2 newMaxPos = Vector2.MoveTowards(_rectTransform.offsetMax, maxTarget, speed*Time.deltaTime);
            _rectTransform.offsetMin = newMinPos;
            _rectTransform.offsetMax = newMaxPos;
            yield return null;
        }
    }

    /// <summary>
    /// Only the offsetMin axis being animated is compared, because both offsets move at the same
    /// speed.
    /// </summary>
    private bool targetReached()
    {
        switch (MoveAnimation)
        {
            case MoveDirection.Down:
            case MoveDirection.Up:
                return _rectTransform.offsetMin.y == _target;
            case MoveDirection.Left:
            case MoveDirection.Right:
                return _rectTransform.offsetMin.x == _target;
            default:
                return true;
        }
    }
}
