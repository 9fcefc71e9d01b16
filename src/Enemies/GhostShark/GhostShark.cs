/*
 * Enemy that shifts vertically when hit or when its detector calls Move. MoveWhenTouched picks a
 * random height between the scene's SpawnLowerBound and SpawnUpperBound objects and slides there
 * at TeleportSpeed units per second. CanMove, cleared by the detector on jam or freeze, blocks
 * this.
 */
using UnityEngine;
using System.Collections;

namespace Enemies.GhostShark {
    public class GhostShark : ExplodingPiecesEnemy
    {
        public float TeleportSpeed;
        private Transform LowerBound;
        private Transform UpperBound;

        public bool CanMove { get; set; }

        protected override void Awake()
        {
            base.Awake();
			CanMove = true;
            LowerBound = GameObject.Find("SpawnLowerBound").transform;
            UpperBound = GameObject.Find("SpawnUpperBound").transform;
        }

        protected override void _doTouched()
        {
            base._doTouched();
			Move();
        }
		
		public void Move(){
			if(!CanMove){
				return;
			}
            // Uses the string form so the running move can be stopped by name; each new trigger
            // cancels it and restarts from the current position.
            StopCoroutine("MoveWhenTouched");
            StartCoroutine("MoveWhenTouched");
		}

        protected IEnumerator MoveWhenTouched()
        {
            if(LowerBound == null || UpperBound == null){
                yield break;
            }
            float minY = LowerBound.position.y;
            float maxY = UpperBound.position.y;

            // The new height must differ by at least 20% of the band. For example, a band from 0
            // to 10 requires a jump of at least 2 units.
            float minMove = 0.2f * (maxY - minY);

            float newY = transform.position.y;
			//We look for a new position until we respect mimMove.
            while(Mathf.Abs(transform.position.y - newY) < minMove ){
                  newY = Random.Range(minY, maxY);
            }

            // MoveTowards returns the target exactly once it is within reach, so the exact
            // equality test does end the loop.
            while (transform.position.y != newY)
            {
                Vector3 targetPos = new Vector3(transform.position.x, newY, transform.position.z);
                transform.position = Vector3.MoveTowards(transform.position, targetPos, TeleportSpeed * Time.deltaTime);
                yield return null;
            }
        }
    }
}
