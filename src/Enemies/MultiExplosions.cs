/*
 * Scatters explosion prefabs at random points inside ExplosionBox's bounds over ExplosionsDuration
 * seconds, then destroys its own GameObject. Start places one explosion immediately and schedules
 * one at 0.05 s. It then schedules NumberOfExplosions − 2 at random times and one at the very end.
 */
using UnityEngine;

namespace Enemies {
    public class MultiExplosions : MonoBehaviour {

        public GameObject[] Explosions;

        public Collider2D ExplosionBox;

        public float ExplosionsDuration;
        public int NumberOfExplosions;

        public bool EnableRotation;
        public bool PivotForWallExplosions;

        // Use this for initialization
        private void Start () {
            Destroy(gameObject, ExplosionsDuration);
            Instantiate(Explosions[0], GetRandomLocation(), GetRandomRotation());
            Invoke("CreateExplosion", 0.05f);

            for (int i = 1; i < NumberOfExplosions - 1; i++) {
                Invoke("CreateExplosion", Random.value * ExplosionsDuration);
            }
            Invoke("CreateExplosion", ExplosionsDuration);
        }

        private void CreateExplosion() {
            if (ExplosionBox == null) {
                return;
            }
            int explosionRank = Random.Range(0, Explosions.Length);
            Instantiate(Explosions[explosionRank], GetRandomLocation(), GetRandomRotation());
        }

        private Vector3 GetRandomLocation() {
            // Bounds is the world-space axis-aligned box, so center ± extents gives its edges; z
            // is taken from this object.
            float minX = ExplosionBox.bounds.center.x - ExplosionBox.bounds.extents.x;
            float maxX = ExplosionBox.bounds.center.x + ExplosionBox.bounds.extents.x;
            float maxY = ExplosionBox.bounds.center.y + ExplosionBox.bounds.extents.y;
            float minY = ExplosionBox.bounds.center.y - ExplosionBox.bounds.extents.y;

            return new Vector3(
                Random.Range(minX, maxX),
                Random.Range(minY, maxY),
                transform.position.z
            );
        }
        
        private Quaternion GetRandomRotation(){
            // Without EnableRotation every explosion is placed with the identity rotation.
            if(!EnableRotation){
                return Quaternion.identity;
            }
            float angle = Random.Range(0f, 360f);
            return Quaternion.Euler(new Vector3(0, 0, angle));
        }
    }
}
