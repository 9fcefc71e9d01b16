/*
 * Holds the five medal sprites each level icon chooses from.
 */
using UnityEngine;

namespace UI.MainMenu
{
    public class MedalPack : MonoBehaviour
    {
        public Sprite GoldMedal, SilverMedal, BronzeMedal, UncompleteMedal, LockedMedal;
    }
}
