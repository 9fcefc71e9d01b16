/*
 * Pre-creates a fixed pool of smoke puffs with random sprites and rotations under a new root
 * object. Any caller can then spawn a burst at a position through the static Explode.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Levels.SmokeEffect
{
    public class SmokeGenerator : MonoBehaviour
    {
        public Sprite[] SmokeSprites;
        public GameObject OneSmokePrefab = null;
        private static SmokeGenerator _instance = null;
        public int SmokePoolSize;
        private Queue<Smoke> _pool;

        private void Start()
        {
            _instance = this;
            var aParent = new GameObject();
            aParent.transform.parent = null;
            aParent.name = "Smoke Generator";

            _pool = new Queue<Smoke>();
            for (int i = 0; i < SmokePoolSize; i++)
            {
                var newPart = Instantiate(OneSmokePrefab, transform.position, Enemies.ExplodingPiecesEnemy.GetRandomRotation(0, 360));
                newPart.GetComponent<SpriteRenderer>().sprite = SmokeSprites[Random.Range(0, SmokeSprites.Length)];
                newPart.transform.parent = aParent.transform;
                _pool.Enqueue(newPart.GetComponent<Smoke>());
            }
        }

        /// <summary>
        /// Reuses puffs round-robin: each puff is dequeued, popped and requeued at the back, so
        /// once the pool wraps the oldest puffs restart even if still showing. An empty pool spawns
        /// nothing.
        /// </summary>
        private void Explode(Vector3 position, int numberOfSmokes)
        {
            for (int i = 0; i < numberOfSmokes; i++)
            {
                if (_pool.Count == 0)
                {
                    return;
                }

                var particle = _pool.Dequeue();
                particle.gameObject.SetActive(true);
                particle.transform.position = position;
                particle.Pop();
                _pool.Enqueue(particle);
            }
        }

        public enum ExplosionSize
        {
            Tiny,
            Small,
            Medium,
            Large
        }
        public static void Explode(Vector3 position, ExplosionSize explosionSize)
        {
            // The puff count is the enum position plus one: Tiny 1, Small 2, Medium 3, Large 4.
            _instance.Explode(position, (int)explosionSize + 1);
        }
    }
}
