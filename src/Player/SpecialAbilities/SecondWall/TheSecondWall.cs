using Enemies;
using UnityEngine;

namespace Player.SpecialAbilities.SecondWall
{
    /// <summary>
    /// A wall raised in front of the base: enemies reaching it burst on it instead of on the base,
    /// and it falls once their impacts have used up its hit points.
    /// </summary>
    public class TheSecondWall : MonoBehaviour
    {
        public static TheSecondWall Instance { get; private set; }

        public float HitPoints;

        private void OnEnable()
        {
            Instance = this;
        }

        private void OnDisable()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.tag != "enemy")
            {
                return;
            }

            var enemy = other.GetComponent<Enemy>();
            if (enemy == null)
            {
                return;
            }

            var exploding = enemy as ExplodingPiecesEnemy;
            if (exploding != null)
            {
                exploding.WallTouched();
            }

            HitPoints -= enemy.DamageDealtOnImpact;
            if (HitPoints <= 0f)
            {
                Destroy(gameObject);
            }
        }
    }
}
