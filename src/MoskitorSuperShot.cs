/*
 * Boss 3's super-shot weapon. It stops the parent Moskitor, fires one mirrored bullet 0.2 s later,
 * then after another 0.2 s changes the parent's vertical speed and reports the end through the
 * parent.
 */
using UnityEngine;

// Boss 3
public class MoskitorSuperShot : ABossWeapon
{
    public GameObject BulletPrefab;
    public Transform Muzzle;
    private Moskitor _parent;

    protected void Start()
    {
        base.Start();
        _parent = GetComponentInParent<Moskitor>();
    }

    public override void Use(System.Action after)
    {
        _parent.rigidbody2D.velocity = Vector2.zero;
        Invoke("FireSuperShot", .2f);
    }

    public override void Interrupt()
    {
        // Cancels pending invokes only; the parent is not told the weapon finished.
        CancelInvoke();
    }

    private void FireSuperShot()
    {
        GameObject go = Instantiate(BulletPrefab);
        go.transform.localScale = new Vector3(-1, 1, 1);
        go.transform.position = Muzzle.position;
        Animator.SetTrigger("FireSuperShot");
        Invoke("Fired", .2f);
    }

    private void Fired()
    {
        _parent.ChangeVerticalSpeedWhileFiring();
        // The end is reported through the parent rather than the callback passed to Use.
        _parent.OnWeaponFinishedFiring();
    }
}
