/*
 * Activates this game object whenever ReallyActivate is called.
 */
using UnityEngine;

public class ActivateWhen : MonoBehaviour
{
    public void ReallyActivate(bool yes)
    {
        gameObject.SetActive(true);
    }
}
