/*
 * Hides its own game object as soon as it starts.
 */
using UnityEngine;

public class Deactivate : MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(false);
    }
}
