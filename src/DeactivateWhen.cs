/*
 * Hides this game object when ReallyDeactivate is called with true; false does nothing.
 */
using UnityEngine;

public class DeactivateWhen : MonoBehaviour
{
    public void ReallyDeactivate (bool yes)
    {
        if(yes)
            gameObject.SetActive(false);
    }
}
