/*
 * Shakes this object by offsetting it randomly in x and y around the position it had at Start
 * while a shake timer runs, then snaps it back.
 */
using UnityEngine;

public class ScreenShake : MonoBehaviour 
{
    public float ShakeFactor;
    public float ShakeDuration;
    private float _shakeAmount;
    private float _shakeTime;
    private Vector3 _camPosition ;

    public static ScreenShake Instance { get; private set; }
	// Use this for initialization
	void Start () 
    {
        _shakeTime = 0;
        Instance = this;
        _camPosition = transform.position;
    }

    // Update is called once per frame
    void Update () 
    {
        if(_shakeTime> 0)
        {
            Vector3 offset = Random.insideUnitSphere * _shakeAmount * ShakeFactor;
            offset.z = 0;
            transform.position = _camPosition+ offset;
            _shakeTime -= Time.deltaTime;
        } 
        else
        {
            transform.position = _camPosition;
            _shakeAmount = 0;
            
        }
        
    }

    public void SetShake(float time, float amount)
    {
        _shakeTime = time;
        // A new call restarts the timer but keeps the larger strength: amount 1 during an amount 2
        // shake still shakes at 2, and only the end of a shake clears it.
        if(_shakeAmount < amount)
                _shakeAmount = amount;
    }

    public static void Shake(float amount)
    {
        Instance.SetShake(Instance.ShakeDuration, amount);
    }
}
