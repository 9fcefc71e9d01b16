/*
 * Sends the object left at a speed at which a ScreenTravelTimeFactor of 1 crosses the camera's
 * visible width in Enemy.MoskitoTravelTime seconds.
 */
namespace Enemies.SpiderMama
{
    using UnityEngine;

    public class CriticalExplosion : MonoBehaviour
    {
        public float ScreenTravelTimeFactor;

        private void Start() {
            var camera = Camera.main;
            var screenWidth = camera.orthographicSize * camera.aspect * 2;
            GetComponent<Rigidbody2D>().velocity = new Vector2((ScreenTravelTimeFactor * -screenWidth) / Enemy.MoskitoTravelTime, 0.0f);
        }
    }
}
