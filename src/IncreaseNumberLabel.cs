/*
 * Counts a Text label up from FromValue to ToValue. The count starts after WaitBeforeStart seconds
 * and takes TransitionTime seconds, so 0 to 100 over 2 seconds climbs 50 a second.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class IncreaseNumberLabel : MonoBehaviour
{
    Text label;
    public int FromValue;
    public int ToValue;
    public float WaitBeforeStart;
    public float TransitionTime;

    private float _displayedValue;
    private float _unitsPerSecond;

    private void Start()
    {
        label = GetComponent<Text>();
        Restart();      
    }

    public void Restart()
    {
        // Stopping by name cancels a pending delay, because DoStart is always started by name.
        StopCoroutine("DoStart");
        _displayedValue = FromValue;
        StartCoroutine("DoStart");
    }

    void Update()
    {
        // While the rate is 0 during the wait, the label keeps showing FromValue. Mathf.Min caps
        // the value at ToValue, and the int cast truncates it for display.
        _displayedValue += _unitsPerSecond * Time.deltaTime;
        _displayedValue = Mathf.Min(ToValue, _displayedValue);
        label.text = String.Format("{0}", (int)_displayedValue);
        if (_displayedValue >= ToValue)
            _unitsPerSecond = 0;
    }

    private IEnumerator DoStart()
    {
        _unitsPerSecond = 0;
        yield return new WaitForSeconds(WaitBeforeStart);
        _unitsPerSecond = (ToValue - FromValue) / TransitionTime;
    }
}
