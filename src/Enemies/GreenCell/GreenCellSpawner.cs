/*
 * Spawner for GreenCell. Every spawned cell gets SpawnChildren as its split callback. Start caches
 * the spawn band's bounds in viewport y. SpawnChildren places two children diagonally behind the
 * parent, one above and one below, and reports each to the global spawn counter and to the stats.
 */
using Init.Story;
using UnityEngine;

namespace Enemies.GreenCell {
    public class GreenCellSpawner : ConstrainedSpawner {
        private float _viewportUpperSpawnBound;
        private float _viewportLowerSpawnBound;

        protected void Start() {
            base.Start();
            _viewportUpperSpawnBound = Camera.main.WorldToViewportPoint(UpperBound.transform.position).y;
            _viewportLowerSpawnBound = Camera.main.WorldToViewportPoint(LowerBound.transform.position).y;
        }

        protected override GameObject SpawnOne(int index, Vector3? position) {
            GameObject obj = base.SpawnOne(index, position);
            GreenCell script = obj.GetComponent<GreenCell>();
            script.Initialize(SpawnChildren);
            return obj;
        }

        private void SpawnChildren(Vector2 parentViewportPosition, float positionZ, int level) {

            float distToLowerBound = parentViewportPosition.y - _viewportLowerSpawnBound;
            float distToUpperBound = _viewportUpperSpawnBound - parentViewportPosition.y;
            // The offset is a third of the distance to the nearer bound. For example, bounds
            // 0.1–0.9 and parent y 0.3 give shift 0.2 / 3 ≈ 0.067, so both children stay inside
            // the band.
            float shift = Mathf.Min(distToLowerBound, distToUpperBound) / 3;

            Vector2 position = new Vector2(parentViewportPosition.x - shift, parentViewportPosition.y + shift); 
            Vector3 childPos = Camera.main.ViewportToWorldPoint(position);
            // A Vector2 converts with z 0, and ViewportToWorldPoint uses that z as camera
            // distance, so the parent's z is put back explicitly.
            childPos.z = positionZ;
            SpawnOne(level, childPos);
            YAMGEnemiesSpawn.Instance.EnemySpawned();
            Stats.Instance.AddGreenCellDuplication();

            position = new Vector2(parentViewportPosition.x - shift, parentViewportPosition.y - shift);
            childPos = Camera.main.ViewportToWorldPoint(position);
            childPos.z = positionZ;
            SpawnOne(level, childPos);
            YAMGEnemiesSpawn.Instance.EnemySpawned();
            Stats.Instance.AddGreenCellDuplication();
        }
    }
}
