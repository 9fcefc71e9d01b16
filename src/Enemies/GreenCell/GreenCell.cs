/*
 * Enemy that splits in two once it moves left past a viewport x threshold. The spawner calls
 * Initialize with a spawn callback, and Initialize chooses the threshold and saves the current
 * travel factor. SparseUpdate checks every 0.2 s until the cell crosses the threshold. Duplicate
 * then stops it, plays the animation, calls the callback after 0.5 s and restores its speed.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Enemies.GreenCell {
    public class GreenCell : ExplodingPiecesEnemy {
        
        private float _speedFactor;
        private bool _duplicated;
        private float _duplicationPositionX;

        [Tooltip("Screen division between 0 and 1, Ascendent order")]
        public float[] DuplicateSteps;

        public Action<Vector2, float, int> SpawnGreenCellChildren { get; set; }

        public void Initialize(Action<Vector2, float, int> spawnChildrenFunction) {
            SpawnGreenCellChildren = spawnChildrenFunction;
            _speedFactor = ScreenTravelTimeFactor;

            Vector2 viewportPosition = Camera.main.WorldToViewportPoint(transform.position);
            _duplicated = true;
            // Walks the ascending DuplicateSteps while the cell's viewport x lies beyond each step
            // and keeps the last one passed. With steps {0.3, 0.6}: x 0.8 gives threshold 0.6, and
            // x 0.5 gives 0.3. At x 0.2 _duplicated stays true, so the cell never splits.
            for(int i = 0; i < DuplicateSteps.Length && viewportPosition.x > DuplicateSteps[i]; ++i){
                _duplicated = false;
                _duplicationPositionX = DuplicateSteps[i];
            }
        }

        private void Start() {
            StartCoroutine(SparseUpdate());
        }

        private IEnumerator SparseUpdate() {
            while(!_duplicated){
                Vector2 viewportPos = Camera.main.WorldToViewportPoint(transform.position);
                if(viewportPos.x < _duplicationPositionX){
                    StartCoroutine(Duplicate(viewportPos));
                    AudioController.Play("GreenCellDuplicate");
                    _duplicated = true;
                }
                yield return new WaitForSeconds(0.2f);
            }
        }

        private IEnumerator Duplicate(Vector2 currentViewportPos) {
            Debug.Log("Duplicate");
            ScreenTravelTimeFactor = 0;
            RecomputeSpeed();

            Animator animator = GetComponent<Animator>();
            animator.SetTrigger("Duplicate");
            yield return new WaitForSeconds(0.5f);
            SpawnGreenCellChildren(currentViewportPos, transform.position.z, Level);

            ScreenTravelTimeFactor = _speedFactor;
            RecomputeSpeed();
        }
    }
}
