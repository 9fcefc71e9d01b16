/*
 * Lets events remove this GameObject entirely or only deactivate it.
 */
using UnityEngine;

public class DestroyMe : MonoBehaviour
{
    public void Destroy()
    {
        Destroy(gameObject);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }    
}
