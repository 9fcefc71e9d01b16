/*
 * Turns its GameObject off at Awake when the game mode is underground.
 */
using UnityEngine;

namespace AmazonUnderground
{
    public class AmazonDisabled : MonoBehaviour
    {
        private void Awake()
        {
            if (Init.GameMode.IsUnderground)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
