/*
 * One-shot blast effect that runs in Start: every existing garbage is blown within the configured
 * angles and kept from being vacuumed for 5 seconds. Then an ammo prefab is spawned near the
 * bottom of the screen, and its garbages get the same treatment.
 */
using System.Collections.Generic;
using Scraps;
using UnityEngine;

namespace Player.SpecialAbilities.Blast
{
    [RequireComponent(typeof(SpriteRenderer))]
    public class BlastAction : MonoBehaviour
    {
        public GameObject BlastAmmoPrefab;
        public float      LeftAngle;
        public float      RightAngle;

        public float HitPointsPerGarbage { get; set; }

        // Use this for initialization
        private void Start()
        {
            // Uses the list as it is when Start runs. Garbage spawned later is not affected.
            LinkedList<AGarbage> garbages = AGarbage.AllGarbages;

            foreach (AGarbage garbage in garbages)
            {
                garbage.NoVaccumForSeconds(5);
                garbage.BlowUp(LeftAngle, RightAngle, HitPointsPerGarbage);
            }

            var x = transform.position.x;
            // World y at 7% of the viewport height from the bottom, with x and z taken from the
            // blast object.
            var y = Camera.main.ViewportToWorldPoint(new Vector3(0, 0.07f)).y;
            var z = transform.position.z;
            var pos = new Vector3(x, y, z);
            GameObject blastEntity = Instantiate(BlastAmmoPrefab);
            blastEntity.transform.position = pos;

            AGarbage[] blastAmmoGarbages = blastEntity.GetComponentsInChildren<AGarbage>();
            foreach (AGarbage garbage in blastAmmoGarbages)
            {
                garbage.NoVaccumForSeconds(5);

                garbage.BlowUp(LeftAngle, RightAngle, HitPointsPerGarbage);
            }
        }
    }
}
