using UnityEngine;

namespace UI
{
    /// <summary>
    /// The colours of the currencies, shared by the menus.
    /// </summary>
    public class YamgunColors : MonoBehaviour
    {
        public Color Metal;
        public Color Gems;

        public static YamgunColors Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }
    }
}
