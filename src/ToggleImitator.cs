/*
 * Mirrors another toggle's on state onto this object's Toggle, once at start and again whenever
 * the other toggle reports a change.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class ToggleImitator : MonoBehaviour
{
    private Toggle _toggle;
    public Toggle OtherToggle;

    // Use this for initialization
    void Start()
    {
        _toggle = GetComponent<Toggle>();
        _toggle.isOn = OtherToggle.isOn;
    }

    public void OnOtherToggleSelected()
    {
        // Fetched here as well because the callback can arrive before Start has run.
        if (_toggle == null)
            _toggle = GetComponent<Toggle>();
        _toggle.isOn = OtherToggle.isOn;
    }
}
