/*
 * Boss 2's blast weapon. Use stores the callback and starts a coroutine that opens the blast and,
 * after WarmupTime, triggers the hit animation. DamageWall shakes the screen, damages the main
 * base and spawns the blast effect. EndBlast runs the stored callback, and only then does the
 * boss's cycle resume.
 */
using UnityEngine;
using System.Collections;

// Boss 2
public class BossBlast : ABossWeapon
{
    public float DamageOnHit;
    public float WarmupTime;
    private SpriteRenderer _renderer;
    public Transform Muzzle;
    public GameObject BlastPrefab;
    private System.Action _after;

    private void Start()
    {
        base.Start();
        _renderer = GetComponent<SpriteRenderer>();
    }

    public override void Use(System.Action after)
    {
        _after = after;
        // The coroutine is started by name.
        StartCoroutine("Blast");
    }

    private IEnumerator Blast()
    {
        Animator.SetTrigger("OpenBlast");
        yield return new WaitForSeconds(WarmupTime);
        Animator.SetTrigger("Hit");
    }

    private void DamageWall()
    {
        ScreenShake.Instance.SetShake(1.0f, 3.0f);
        MainBase.Instance.BaseHit(DamageOnHit);
        Instantiate(BlastPrefab);
    }

    private void EndBlast()
    {
        _after();
    }

    public override void Interrupt()
    {
        // The stored callback is not run, so the caller must resume on its own.
        Animator.SetTrigger("Abort");
        StopAllCoroutines();
    }

    public float Height()
    {
        // Half of the sprite's world-space height.
        return _renderer.bounds.extents.y;
    }
}
