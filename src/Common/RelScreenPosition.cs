/*
 * Moves the object to the world point under a fraction of the screen, for example 0.5 and 0.5 for
 * the center, using the main camera. This happens once at Start, or every frame when OnUpdate is
 * set.
 */
namespace Common
{
    using UnityEngine;

    public class RelScreenPosition : MonoBehaviour
    {
        public float RelWidth;
        public float RelHeight;
        public bool OnUpdate;

        void Start()
        {
            Replace();
        }

        void Update()
        {
            if (OnUpdate) Replace();
        }

        private void Replace()
        {
            var rel = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width * RelWidth, Screen.height * RelHeight));
            // Only x and y follow the screen point; the object keeps its own depth.
            rel.z = transform.position.z;
            transform.position = rel;
        }
    }
}
