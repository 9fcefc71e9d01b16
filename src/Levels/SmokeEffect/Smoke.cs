/*
 * Animates one pooled smoke puff. Pop restarts it with a randomised velocity, zero scale and a
 * fresh sorting order. Update fades and grows it, and a coroutine deactivates it after LifeTime
 * seconds.
 */
using System.Collections;
using UnityEngine;

namespace Levels.SmokeEffect
{
    public class Smoke : MonoBehaviour
    {
        public Vector2 Speed;

        public Vector2 SpeedVariation;

        public float FadeTimeInSeconds;

        public float FastScaleSpeed;

        public float ScaleSpeed;

        public float LifeTime;

        public SpriteRenderer Sprite = null;

        private float _timeSinceStart = 0;

        /// <summary>
        /// Shared by all puffs so that newer puffs draw over older ones; SetOrder cycles it.
        /// </summary>
        public static int orderIndex = 0;
        private void Start()
        {
            // Starting at LifeTime keeps a puff that was never popped from animating past its
            // first frame.
            _timeSinceStart = LifeTime;
        }

        public void Pop()
        {
            // Stopping the old timer first keeps an earlier coroutine from hiding a puff that was
            // just reused.
            StopCoroutine("StartLife");
            StartCoroutine("StartLife");
            var speed = Variate(Speed, SpeedVariation);
            GetComponent<Rigidbody2D>().velocity = speed;
            _timeSinceStart = 0;
            transform.localScale = Vector3.zero;
            SetOrder();
        }

        IEnumerator StartLife()
        {
            yield return new WaitForSeconds(LifeTime);

            gameObject.SetActive(false);
        }

        private void Update()
        {
            if (_timeSinceStart > LifeTime)
            {
                return;
            }
            _timeSinceStart += Time.deltaTime;

            // Opacity falls linearly from 0.3 to 0 over FadeTimeInSeconds. Example: with a fade
            // time of 2, opacity is 0.15 after 1 second.
            var opacity = 0.3f - 0.3f * (_timeSinceStart / FadeTimeInSeconds);
            if (opacity < 0)
            {
                opacity = 0;
            }
            var newColor = Sprite.color;
            newColor.a = opacity;
            Sprite.color = newColor;

            var aScale = transform.localScale;
            // Fast growth runs until the squared length of the scale reaches 1, which is about
            // 0.58 per axis when all axes grow alike; after that the slower ScaleSpeed takes over
            // with no cap.
            if (aScale.sqrMagnitude < 1)
            {
                aScale.x = Mathf.Min(1, aScale.x + Time.deltaTime * FastScaleSpeed);
                aScale.y = Mathf.Min(1, aScale.y + Time.deltaTime * FastScaleSpeed);
                aScale.z = Mathf.Min(1, aScale.z + Time.deltaTime * FastScaleSpeed);
            }
            else
            {
                aScale.x += Time.deltaTime * ScaleSpeed;
                aScale.y += Time.deltaTime * ScaleSpeed;
                aScale.z += Time.deltaTime * ScaleSpeed;
            }

            transform.localScale = aScale;
        }

        private Vector2 Variate(Vector2 speed, Vector2 variation)
        {
            var x = Random.Range(-variation.x, variation.x);
            var y = Random.Range(-variation.y, variation.y);
            return new Vector2(speed.x + x, speed.y + y);
        }

        private void SetOrder()
        {
            Sprite.sortingOrder = orderIndex;
            orderIndex++;
            // After the first cycle the order stays in 1..100: when 100 is used, the index becomes
            // 101 and wraps to 1.
            while (orderIndex > 100)
            {
                orderIndex -= 100;
            }
        }
    }
}
