/*
 * Gives enemies a death burst. Awake sets sprite sorting from the travel factor and pre-creates a
 * pool of inactive debris pieces plus one inactive explosion. On death, _doDie activates the
 * explosion at ExplosionPosition, releases still-inactive pieces at the enemy's position, triggers
 * smoke sized by the piece count, adds screen shake and sends a "Boom" message. WallTouched is the
 * other exit: it plays an optional wall explosion at the left screen edge, then destroys unused
 * pieces, the explosion and the enemy, without any of the death effects.
 */
using System.Collections.Generic;
using Common;
using Levels.SmokeEffect;
using UnityEngine;
using Scraps;

namespace Enemies {
    /// <summary>
    /// Every enemy that bursts when it dies must derive from this class
    /// </summary>
    public class ExplodingPiecesEnemy : Enemy {
        public GameObject Explosion;

        public GameObject WallExplosion;

        public AGarbage[] PiecePrefabs;

        public int NumberOfPieces;

        protected GameObject PreInstanciatedExplosion { get; set; }

        public bool ScaleAndRotateExplosion = false;

        protected LinkedList<GameObject> Pieces;

        protected override void Awake() {
            base.Awake();

            // Faster enemies (higher factor) draw in front. For example, factor 1.5 gives sorting
            // order 300, and the explosion sits 5 above at 305.
            int sortingOrder = (int) (ScreenTravelTimeFactor * 200);
            SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
            foreach (var s in sprites) {
                s.sortingOrder = sortingOrder;
            }
            SpriteRenderer explosionSprite = Explosion.GetComponent<SpriteRenderer>();
            explosionSprite.sortingOrder = sortingOrder + 5;

            // Reset _pieces
            int i = 0;
            Pieces = new LinkedList<GameObject>();

            // The budget is counted in ammo units, not objects: each AmmoGarbage adds its NbAmmo
            // to i, so NumberOfPieces is a total ammo amount.
            while (i < NumberOfPieces) {
                GameObject piece = Instantiate(ChooseRandomPiece());
                piece.transform.Rotate(Vector3.forward, Random.value * 360);
                piece.SetActive(false);


                AmmoGarbage ammoGarbage = piece.GetComponent<AmmoGarbage>();

                // Je sais pas comment mais celui la en a pas ?
                if (ammoGarbage == null) {
                    // A piece without AmmoGarbage is still added but ends the loop, even if budget
                    // remains.
                    i = NumberOfPieces; // 100% sur
                } else {
                    // Si on depasse le maximum, on met le reste que l'on peut 
                    if (i + ammoGarbage.NbAmmo > NumberOfPieces) {
                        // Clamps the last piece to the remaining budget. For example, budget 10, i
                        // = 8 and NbAmmo 5 set NbAmmo to 2, so i reaches exactly 10.
                        ammoGarbage.NbAmmo = NumberOfPieces - i; // si il en manque, il y en aura pas

                    }
                    i += ammoGarbage.NbAmmo;
                }

                Pieces.AddLast(piece);
            }

            PreInstanciatedExplosion = Instantiate(Explosion);
            // With ScaleAndRotateExplosion the explosion gets a random Z rotation and a uniform
            // scale between 0.8 and 1.2. Otherwise its prefab rotation and scale are written back
            // unchanged.
            Quaternion explosionRotation = ScaleAndRotateExplosion ? GetRandomRotation() : PreInstanciatedExplosion.transform.rotation;
            Vector3 explosionScale = ScaleAndRotateExplosion ? GetRandomScale(0.8f, 1.2f) : PreInstanciatedExplosion.transform.localScale;

            PreInstanciatedExplosion.transform.rotation = explosionRotation;
            PreInstanciatedExplosion.transform.localScale = explosionScale;
            PreInstanciatedExplosion.SetActive(false);
        }

        protected override void _doDie() {
            base._doDie();
            GameObject preparedExplosion = PreInstanciatedExplosion;

            if (preparedExplosion != null) {
                preparedExplosion.SetActive(true);
                preparedExplosion.transform.position = ExplosionPosition();
            }

            if (Pieces != null) {
                foreach (GameObject piece in Pieces) {
                    // Only pieces still inactive in the pool are moved to the enemy and activated.
                    if (piece != null && !piece.activeSelf) {
                        piece.transform.position = transform.position;
                        piece.SetActive(true);
                    }
                }
            }
            // Smoke
            SmokeGenerator.ExplosionSize explosionSize = (SmokeGenerator.ExplosionSize) Mathf.Min(System.Enum.GetValues(typeof(SmokeGenerator.ExplosionSize)).Length - 1,
                NumberOfPieces / 4);
            SmokeGenerator.Explode(transform.position, explosionSize);
            
            ScreenShake.Instance.AddStress((HitPointsFactor) / 15);

            // DontRequireReceiver lets enemies that have no Boom handler die without a Unity
            // error.
            SendMessage("Boom", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Overridable anchor for the explosion; JellyFish moves it to its own transform.
        /// </summary>
        protected virtual Vector3 ExplosionPosition() {
            return transform.position;
        }

        private GameObject ChooseRandomPiece() {
            return PiecePrefabs[Random.Range(0, PiecePrefabs.Length)].gameObject;
        }

        public virtual void WallTouched() {
            if (WallExplosion != null) {
                GameObject wallExplosion = Instantiate(WallExplosion);
                Vector3 sceneTopLeft = transform.position;
                // Keeps the enemy's y and z but sets x to the world position of the viewport's
                // left edge (viewport x 0).
                sceneTopLeft.x = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, transform.position.z)).x;
                wallExplosion.transform.position = sceneTopLeft;
            }


            if (Pieces != null) {
                foreach (GameObject piece in Pieces) {
                    // Active pieces were already released and are left in the scene; only pooled
                    // ones are destroyed.
                    if (piece != null && !piece.activeSelf) {
                        Destroy(piece);
                    }
                }
            }
            Destroy(PreInstanciatedExplosion);
            Destroy(gameObject);
        }

        public static Quaternion GetRandomRotation(float min = 0f, float max = 360f) {
            float angle = Random.Range(min, max);
            return Quaternion.Euler(new Vector3(0, 0, angle));
        }

        public static Vector3 GetRandomScale(float min, float max) {
            float scale = Random.Range(min, max);
            return new Vector3(scale, scale, scale);
        }
    }
}
