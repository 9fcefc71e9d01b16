/*
 * With a TutorialKey set, lets an object appear only once: the first Awake stores 1 under the key
 * in PlayerPrefs, and later Awakes skip the object.
 */
using System;
using UnityEngine;

public class OneTime : MonoBehaviour
{

    public string TutorialKey;
    [Tooltip("If given, will disable only this script and not the whole gameobject")]public MonoBehaviour ScriptToDisable;

    protected virtual void Awake()
    {
        if (String.IsNullOrEmpty(TutorialKey))
        {
            return;
        }

        if (PlayerPrefs.GetInt(TutorialKey) == 1)
        {
            SkipMe();
        } else
        {
            PlayerPrefs.SetInt(TutorialKey, 1);
        }
    }

    protected void SkipMe()
    {
        // Lets a TutorialStep on this object dispose its chain before the object is hidden.
        SendMessage("Dispose", SendMessageOptions.DontRequireReceiver);

        if (ScriptToDisable != null) ScriptToDisable.enabled = false;
        else gameObject.SetActive(false);
    }


}
