/*
 * Sets the sprite of the required Image component to AndroidSprite when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OnlineServices
{
    [RequireComponent(typeof(Image))]
    public class AndroidIPhoneIcon : MonoBehaviour
    {
        public Sprite AndroidSprite;
        public Sprite IphoneSprite;

        private void Start()
        {
            Image image = GetComponent<Image>();
            image.sprite = AndroidSprite;
        }
    }
}
