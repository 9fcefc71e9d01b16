/*
 * Makes the death of a large enemy a staged explosion. The first _doDie spawns the BigBoom effect
 * as a child, spreads the enemy's scrap pieces over the explosion's duration and waits until the
 * effect object is gone. It then calls BeforeDie and the base death. Touching the wall instead
 * spawns a thin, detached WallBoom explosion along the enemy's height.
 */
using System.Collections;
using Enemies;
using UnityEngine;

namespace Boss
{
    public class BigEnemy : ExplodingPiecesEnemy
    {
        public MultiExplosions BigBoom;
        public MultiExplosions WallBoom;

        protected bool AlreadyDead;

        private int _droppedScrapsCount;

        protected override void _doDie()
        {
            // Guards against a second explosion, since the real base death only runs after the
            // coroutine finishes.
            if (AlreadyDead) return;
            StartCoroutine(ExplodeAndWait());
            AlreadyDead = true;
        }

        private IEnumerator ExplodeAndWait()
        {
            // Set on the prefab before Instantiate so the new effect uses this enemy's collider as
            // its area.
            BigBoom.ExplosionBox = GetComponent<Collider2D>();
            var boom = Instantiate(BigBoom.gameObject, transform.position, Quaternion.identity);
            boom.transform.parent = transform;
            DropScrapsProgressively(BigBoom.ExplosionsDuration);
            // Waits until the effect instance has been destroyed.
            while (boom != null)
            {
                yield return null;
            }

            BeforeDie();
            base._doDie();
        }

        private IEnumerator WallExplodeAndWait()
        {
            Debug.Log("Wall Explode and Wait()");
            if (WallBoom == null) yield break;
            var enemyExplodeBox = GetComponent<Collider2D>();
            var wallBox = WallBoom.GetComponent<BoxCollider2D>();
            if (wallBox == null) wallBox = WallBoom.gameObject.AddComponent<BoxCollider2D>();
            // Places the thin box a quarter of the enemy's width left of its collider's center,
            // relative to the enemy's position. Its height is the enemy's height, capped at the
            // screen height.
            wallBox.offset = new Vector2(enemyExplodeBox.bounds.center.x - enemyExplodeBox.bounds.extents.x / 2, enemyExplodeBox.bounds.center.y) - (Vector2)transform.position;
            var explosionYSize = Mathf.Min(2 * enemyExplodeBox.bounds.extents.y, Camera.main.orthographicSize * 2.0f);
            wallBox.size = new Vector2(0.01f, explosionYSize);
            WallBoom.ExplosionBox = wallBox;

            var wallboom = Instantiate(WallBoom.gameObject, transform.position, Quaternion.identity);
            // Detached, so the wall effect is not moved or destroyed along with the enemy.
            wallboom.transform.parent = null;

            while (wallboom != null)
            {
                yield return null;
            }
        }

        protected virtual void BeforeDie()
        {}

        public override void WallTouched()
        {
            if (AlreadyDead) return;
            StartCoroutine(WallExplodeAndWait());
        }

        /// <summary>
        /// With Pieces.Count 5, one piece drops at once, one at the end of the duration and 3 at
        /// random times within it.
        /// </summary>
        private void DropScrapsProgressively(float duration)
        {
            Invoke("DoDropOneScrap", 0f);
            if (NumberOfPieces == 1) return;
            Invoke("DoDropOneScrap", duration);

            for (var i = 0; i < Pieces.Count - 2; i++)
            {
                Invoke("DoDropOneScrap", Random.value * duration);
            }
        }

        /// <summary>
        /// Each call places the first remaining piece at the enemy, activates it and removes it
        /// from the list.
        /// </summary>
        private void DoDropOneScrap()
        {
            Pieces.First.Value.transform.position = transform.position;
            Pieces.First.Value.SetActive(true);
            Pieces.RemoveFirst();
            _droppedScrapsCount++;
        }
    }
}
