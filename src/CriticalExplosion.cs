/*
 * Moves the object left so it crosses the orthographic screen width in Enemy.MoskitoTravelTime
 * divided by ScreenTravelTimeFactor.
 */
using UnityEngine;

public class CriticalExplosion : MonoBehaviour
{
    public float ScreenTravelTimeFactor;

    void Start()
    {
        var screenWidth = Camera.main.orthographicSize * Camera.main.aspect * 2f;
        rigidbody2D.velocity = new Vector2(ScreenTravelTimeFactor * -screenWidth / Enemy.MoskitoTravelTime, 0f);
    }
}
