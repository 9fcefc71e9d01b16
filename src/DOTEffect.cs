/*
 * Deals damage over time as a component added to the enemy itself. ApplyDOT ignores a request when
 * the enemy already has an effect with the same non-empty name. Otherwise it configures a new
 * component and calls StartDOT. StartDOT starts the damage chain, shows the visual effect and
 * schedules StopDOT after Duration. Each tick damages once, raises the static kill event when its
 * hit drops hit points from positive to zero or below, and starts the next tick after Interval
 * while the enemy lives.
 */
using UnityEngine;
using System.Collections;
using Enemies;

public class DOTEffect: MonoBehaviour
{
    public string EffectName;
    public float Duration;
    public float Interval;
    public float Damage;
    public float MinimunLifeTime;
    public GameObject EffectPrefab;
    private float _creationTime;

    /// <summary>
    /// The event is static, so subscribers get kills from every effect, with the effect's name.
    /// </summary>
    public static event DotEffectHasKilled OnEnemyKilledByDOT;
    public delegate void DotEffectHasKilled(string effectName);

    public void StartDOT(TakeHits enemy)
    {
        _creationTime = Time.time;
        StartCoroutine("DoTakeDamage", enemy);
        // StartCoroutine runs the first tick immediately, so an enemy killed by that tick takes
        // the else branch. That branch shows a free-standing effect for MinimunLifeTime instead of
        // one attached to the enemy.
        if (enemy.HitPoints > 0)
        {
            GameObject effect = Instantiate(EffectPrefab, enemy.transform, false);
            effect.transform.localPosition = Vector3.zero;
            Destroy(effect, Duration);
        }
        else
        {
            GameObject effect = Instantiate(EffectPrefab);
            effect.transform.position = enemy.transform.position;
            Destroy(effect, MinimunLifeTime);
        }
        // Destroying the component also ends its coroutines.
        Invoke("StopDOT", Duration);
    }

    public void StopDOT()
    {
        Destroy(this);
    }

    private IEnumerator DoTakeDamage(TakeHits enemy)
    {
            //Check if effect is longer than expected
        if(IsEffectOver())
        {
            // This guards the chain if a tick outlasts Duration before the scheduled StopDOT
            // removes the component.
            StopDOT();
            yield break;
        }

            //Damage!
        float previousHitPoints = enemy.HitPoints;
        enemy.Touched(Damage);
        // The check only fires on the hit that crosses zero, so later ticks on a dead enemy do not
        // report the kill again.
        if (enemy.HitPoints <= 0 && previousHitPoints > 0 && OnEnemyKilledByDOT != null)
        {
            OnEnemyKilledByDOT(EffectName);
        }

        if (enemy.HitPoints > 0)
        {
            yield return new WaitForSeconds(Interval);
            // Each tick starts a new coroutine instead of looping. The chain ends on death, when
            // the time has run out, or when the component is destroyed.
            StartCoroutine("DoTakeDamage", enemy);
        }


    }

    private bool IsEffectOver()
    {
        return Time.time - _creationTime > Duration;
    }

    public static void ApplyDOT(string effectName, TakeHits enemy, float duration, float damage, float interval, float minDuration, GameObject effect)
    {
        // Check if the enemy has already this effect ongoing
        if (effectName != string.Empty)
        {
            DOTEffect[] dotEffects = enemy.gameObject.GetComponents<DOTEffect>();
            for (int i = 0; i < dotEffects.Length; ++i)
            {
                if (dotEffects[i].EffectName == effectName)
                {
                    // The existing effect keeps its remaining time; the new request does not
                    // refresh it.
                    return; //There is already an ongoing effect of this name on this enemy
                }
            }
        }
        DOTEffect dotEffect = enemy.gameObject.AddComponent<DOTEffect>();
        dotEffect.EffectName = effectName;
        dotEffect.Duration = duration;
        dotEffect.Damage = damage;
        dotEffect.Interval = interval;
        dotEffect.MinimunLifeTime = minDuration;
        dotEffect.EffectPrefab = effect;
        dotEffect.StartDOT(enemy);
    }
}
