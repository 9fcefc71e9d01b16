/*
 * Boss 3's rapid-fire weapon. It slows the parent to a fraction of its speed and fires bullets at
 * a fixed rate for Duration. It then restores the saved speed and reports to the parent.
 */
using UnityEngine;

// Boss 3
public class MoskitorVulcain : ABossWeapon
{
    public GameObject BulletPrefab;
    public float BulletsPerSecond;
    public Transform Muzzle;
    private Moskitor _parent;
    public float Duration;
    public float FractionOfPreviousSpeed;
    private Vector2 _previousSpeed;

    protected void Start()
    {
        base.Start();
        _parent = GetComponentInParent<Moskitor>();
    }

    public override void Use(System.Action after)
    {
        // Saved so that StopVulcain can restore it.
        _previousSpeed = _parent.rigidbody2D.velocity;
        // For example, a fraction of 0.5 halves the parent's current velocity.
        _parent.rigidbody2D.velocity = _previousSpeed * FractionOfPreviousSpeed;
        Animator.SetTrigger("FireVulcain");
        // The first bullet comes at 0.4 s; with 10 bullets per second, later ones follow every 0.1
        // s.
        InvokeRepeating("FireVulcain", .4f, 1f / BulletsPerSecond);
        Invoke("StopVulcain", Duration);
    }

    public override void Interrupt()
    {
        StopVulcain();
    }

    private void FireVulcain()
    {
        GameObject go = Instantiate(BulletPrefab);
        go.transform.localScale = new Vector3(-1, 1, 1);
        go.transform.position = Muzzle.position;
    }

    private void StopVulcain()
    {
        // Clears both the repeating fire and a still-pending StopVulcain, so an interrupt stops
        // only once.
        CancelInvoke();
        Animator.SetTrigger("StopVulcain");
        _parent.rigidbody2D.velocity = _previousSpeed;
        _parent.OnWeaponFinishedFiring();
    }
}
