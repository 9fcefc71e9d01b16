/*
 * Forwards a message name to Target, or to this object when Target is unset or destroyed: Shout
 * reaches the object and its children, ShoutUpwards the object and its ancestors.
 */
using UnityEngine;

public class Broadcaster : MonoBehaviour
{
    public GameObject Target;
    public void Shout(string message)
    {
        if (Target)
        {
            Target.BroadcastMessage(message);
        }
        else
        {
            gameObject.BroadcastMessage(message);
        }
    }

    public void ShoutUpwards(string message)
    {
        if ( Target )
        {
            Target.SendMessageUpwards(message);
        }
        else
        {
            gameObject.SendMessageUpwards(message);
        }
    }
}
