/*
 * Holds a spawned baby still, then slides it outward from CenterPosition along its current
 * direction from the center. It stops at a random point between 60% and 100% of Radius and gets
 * back the velocity it had at Awake. SpiderMama sets CenterPosition and Radius before activating
 * it, so Start reads them in time.
 */
namespace Enemies.SpiderMama
{
    using UnityEngine;

    public class SpiderBaby : ExplodingPiecesEnemy
    {
        public float DeploySpeed;

        public Vector3 CenterPosition { get; set; }
        public float Radius { get; set; }

        private Vector2 _savedSpeed;

        protected override void Awake() {
            base.Awake();
            _savedSpeed = GetComponent<Rigidbody2D>().velocity;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }

        // Use this for initialization
        void Start() {
            StartCoroutine(Expend());
        }

        System.Collections.IEnumerator Expend() {
            var directionUnit = (transform.position - CenterPosition).normalized;
            var ratio = Random.Range(0.6f, 1.0f);

            var targetPosition = CenterPosition + directionUnit * ratio * Radius;
            // MoveTowards returns the target exactly once it is within reach, so the loop ends.
            while (transform.position != targetPosition) {
                transform.position = Vector3.MoveTowards(transform.position, targetPosition, Time.deltaTime * DeploySpeed);
                yield return null;
            }

            GetComponent<Rigidbody2D>().velocity = _savedSpeed;
            yield break;
        }
    }
}
