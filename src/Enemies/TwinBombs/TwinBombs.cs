/*
 * Owns one shield shared by two twins, starting on the up twin. A shield request dims the other
 * twin's lights, waits TimeToGetShield and then moves the shield to the requester. A death
 * destroys the shield for good, and the component removes itself once both twins are gone.
 */
namespace Enemies.TwinBombs {
    using UnityEngine;

    public class TwinBombs : MonoBehaviour
    {
        public GameObject SharedShield;

        public Twin UpTwin;
        public Twin DownTwin;

        public float TimeToGetShield;

        void Start() {
            UpTwin.UpTwin = true;
            DownTwin.UpTwin = false;

            UpTwin.ObtainShield(SharedShield);
        }

        void GetShield(Twin requestingTwin) {
            StartCoroutine(DoGiveShield(requestingTwin));
        }

        System.Collections.IEnumerator DoGiveShield(Twin requestingTwin) {
            if (UpTwin == null || DownTwin == null) {
                yield break;
            }

            if (requestingTwin != UpTwin) {
                UpTwin.LoseShield();
            }
            if (requestingTwin != DownTwin) {
                DownTwin.LoseShield();
            }

            yield return new WaitForSeconds(TimeToGetShield);

            // Either twin may die during the wait, and TwinDied clears its reference, so the
            // handover is dropped.
            if (UpTwin == null || DownTwin == null) {
                yield break;
            }

            requestingTwin.ObtainShield(SharedShield);
        }

        void TwinDied(Twin deadTwin) {
            if (deadTwin == UpTwin) {
                UpTwin = null;
            }
            if (deadTwin == DownTwin) {
                DownTwin = null;
            }

            if (SharedShield != null) {
                Destroy(SharedShield);
                SharedShield = null;
            }

            if (UpTwin == null && DownTwin == null) {
                // Destroys only this component, not its GameObject.
                Destroy(this);
            }
        }
    }
}
