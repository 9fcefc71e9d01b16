/*
 * Sends StepInVerified whenever the spawner reports that its spawns are empty.
 */
using Enemies;
using UnityEngine;

public class WaitForEnnemiesDead : MonoBehaviour {
    void Start()
    {
        YAMGEnemiesSpawn.Instance.OnSpawnsEmpty += () => SendMessage("StepInVerified", SendMessageOptions.DontRequireReceiver);
    }
}
