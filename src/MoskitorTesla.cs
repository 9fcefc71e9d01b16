/*
 * Boss 3's tesla weapon. It stops the parent, and after 0.5 s it spawns an effect on the player
 * ship, damages the main base by 5 and locks the ship for EffectDuration. At 1 s it ends and
 * reports to the parent.
 */
using UnityEngine;

// Boss 3
public class MoskitorTesla : ABossWeapon
{
    public GameObject ElecEffect;
    private Moskitor _parent;
    public float EffectDuration;

    protected void Start()
    {
        base.Start();
        _parent = GetComponentInParent<Moskitor>();
    }

    public override void Use(System.Action after)
    {
        _parent.rigidbody2D.velocity = Vector2.zero;
        Animator.SetTrigger("FireTesla");
        Invoke("FireTesla", .5f);
        Invoke("StopTesla", 1f);
    }

    public override void Interrupt()
    {
        // Reuses StopTesla, so an interrupted tesla still notifies the parent.
        StopTesla();
    }

    private void FireTesla()
    {
        GameObject go = Instantiate(ElecEffect);
        go.transform.position = SpaceShip.Instance.transform.position;
        MainBase.Instance.BaseHit(5f);
        SpaceShip.Instance.Lock(EffectDuration);
        // The effect object is removed after the same time the ship stays locked.
        Destroy(go, EffectDuration);
    }

    private void StopTesla()
    {
        // An early stop also cancels a FireTesla call that has not run yet.
        CancelInvoke();
        _parent.ChangeVerticalSpeedWhileFiring();
        _parent.OnWeaponFinishedFiring();
    }
}
