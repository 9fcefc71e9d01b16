using UnityEngine;

namespace UI
{
    /// <summary>
    /// The icons of the currencies, shared by the menus.
    /// </summary>
    public class YamgunSprites : MonoBehaviour
    {
        public Sprite Metal;
        public Sprite Gems;

        public static YamgunSprites Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }
    }
}
