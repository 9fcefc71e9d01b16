/*
 * Boss 2's napalm weapon. A single cloud is created at start and kept inactive. Each use opens the
 * launcher and waits WarmupTime. It then shakes the screen and shows the cloud for CloudTime,
 * resets and hides the cloud, aborts the launcher animation and runs the stored callback.
 * Interrupt does the same cleanup but skips the callback.
 */
using UnityEngine;
using System.Collections;

// Boss 2
public class BossNapalm : ABossWeapon
{
    public float WarmupTime;
    public float CloudTime;
    private SpriteRenderer _renderer;
    public Transform Muzzle;
    public GameObject NapalmPrefab;
    private System.Action _after;
    private NapalmCloud _napalm;

    private void Start()
    {
        base.Start();
        _renderer = GetComponent<SpriteRenderer>();
        // This one cloud instance is reused for every use.
        GameObject go = Instantiate(NapalmPrefab);
        _napalm = go.GetComponent<NapalmCloud>();
        _napalm.Deactivate();
    }

    public override void Use(System.Action after)
    {
        _after = after;
        StartCoroutine("Napalm");
    }

    private IEnumerator Napalm()
    {       
        Animator.SetTrigger("OpenNapalm");
        yield return new WaitForSeconds(WarmupTime);
        // The shake lasts as long as the cloud is shown.
        ScreenShake.Instance.SetShake(CloudTime, 3.0f);
        _napalm.Activate();
        _napalm.GetComponent<Animator>().SetTrigger("LoadCloud");
        yield return new WaitForSeconds(CloudTime);
        _napalm.GetComponent<Animator>().SetTrigger("ResetCloud");
        _napalm.Deactivate();
        // The Abort trigger also returns the launcher to its closed animation at the normal end.
        Animator.SetTrigger("Abort");
        EndNapalm();
    }

    private void EndNapalm()
    {
        _after();
    }

    /// <summary>
    /// The cloud is reset and hidden before stopping the coroutine, so an interrupted cloud does
    /// not stay on screen.
    /// </summary>
    public override void Interrupt()
    {
        Animator.SetTrigger("Abort");
        _napalm.GetComponent<Animator>().SetTrigger("ResetCloud");
        _napalm.Deactivate();
        StopAllCoroutines();
    }

    public float Height()
    {
        // Half of the sprite's world-space height.
        return _renderer.bounds.extents.y;
    }
}
