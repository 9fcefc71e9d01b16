/*
 * Holds the medal sprites that level icons pick from.
 */
using UnityEngine;

public class MedalPack : MonoBehaviour {

    public Sprite GoldMedal;
    public Sprite SilverMedal;
    public Sprite BronzeMedal;
    public Sprite UncompleteMedal;
    public Sprite LockedMedal;
}
