/*
 * Keeps the game's sound on or off setting in PlayerPrefs, with 1 meaning on and on as the
 * default. It applies the setting to the AudioController and shows it on a toggle that stands for
 * mute.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundToggle : MonoBehaviour
{

    public static bool SoundPref
    {
        get { return PlayerPrefs.GetInt("AudioPref", 1) == 1; }
        set { PlayerPrefs.SetInt("AudioPref", value ? 1 : 0); }
    }

    // Use this for initialization
    void Awake()
    {
        // The saved setting is applied in Awake so sound state is set before any Start runs.
        SetSound(SoundPref);
    }

    void Start()
    {
        Toggle toggle = GetComponent<Toggle>();
        if (toggle != null)
        {
            // The toggle shows mute, so it is on when sound is off.
            toggle.isOn = !SoundPref;
        }
    }

    public void SetMute(bool on)
    {
        SetSound(!on);
    }

    public void SetSound(bool on)
    {
        // The preference is saved even when no AudioController exists yet; it is applied on a
        // later Awake.
        if (SingletonMonoBehaviour<AudioController>.DoesInstanceExist())
        {
            AudioController.MuteSound(!on);
            AudioController.EnableMusic(on);
        }
        SoundPref = on;
    }
}
