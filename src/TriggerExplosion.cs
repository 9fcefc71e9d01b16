using Enemies;
using UnityEngine;

/// <summary>
/// An explosion that, when it goes off, hurts every living enemy within Radius of this object by
/// DamageInBoomFactor times a Moskito's hit points.
/// </summary>
public class TriggerExplosion : MonoBehaviour
{
    public delegate void DamageDealtEvent(TakeHits thing, float dmg);

    public event DamageDealtEvent OnDamageDealt;

    public float DamageInBoomFactor;
    public float Radius;

    /// <summary>
    /// Returns the number of enemies touched.
    /// </summary>
    public int Boom()
    {
        var touched = 0;
        foreach (var enemy in Enemy.GetAllLivingEnemies())
        {
            if (enemy.HitPoints <= 0 || (enemy.transform.position - transform.position).magnitude > Radius)
            {
                continue;
            }

            var dmg = enemy.Touched(DamageInBoomFactor * TakeHits.MoskitoHitPoints);
            touched++;
            if (OnDamageDealt != null)
            {
                OnDamageDealt(enemy, dmg);
            }
        }
        return touched;
    }
}
