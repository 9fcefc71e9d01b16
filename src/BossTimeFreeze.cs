/*
 * Boss 2's time-freeze weapon. After one second it fires NumberOfShots ice bullets, 0.75 s apart.
 * A bullet that hits the base starts a freeze on the player ship for Duration and then ends the
 * attack. A bullet shot down by the player ends the attack at once. Use wraps the caller's
 * callback so that ending stops further shots, destroys every remaining bullet and calls the
 * callback at most once.
 */
using UnityEngine;
using System.Collections;

// Boss 2
public class BossTimeFreeze : ABossWeapon
{
    public int NumberOfShots;
    public float SlowDown;
    public float Duration;
    public CanHitBase IceBulletPrefab;
    public Transform Muzzle;
    public GameObject FreezePlayerSpritePrefab;
    private CanHitBase[] _bullets;

    private Animator _freezePlayerSpriteAnimator; 

    private void Start()
    {
        base.Start();
        _freezePlayerSpriteAnimator = Instantiate(FreezePlayerSpritePrefab).GetComponent<Animator>();
        // One slot per shot; slots are filled as bullets are fired.
        _bullets = new CanHitBase[NumberOfShots];
    }

    public override void Use(System.Action after)
    {
        // Several bullets can end the attack, so this flag blocks a second call of the callback.
        bool afterCalled = false;
        Coroutine shooting = null;

        shooting = StartCoroutine(
            ShootBullet(
                () =>
                {
                    // Stops any shots not yet fired.
                    StopCoroutine(shooting);
                    for (int i = 0; i < NumberOfShots; i++)
                    {
                        if (_bullets[i] != null)
                        {
                            Destroy(_bullets[i].gameObject);
                        }
                    }
                    if (afterCalled)
                    {
                        return;
                    }
                    after();
                    afterCalled = true;
                }));
    }

    public override void Interrupt()
    {
        StopAllCoroutines();
        for (int i = 0; i < NumberOfShots; i++)
        {
            if (_bullets[i] != null)
            {
                Destroy(_bullets[i].gameObject);
            }
        }        
        // Unlike the wrapped callback, Interrupt does not call the caller's callback.
        StopFreeze();
    }

    private IEnumerator ShootBullet(System.Action after)
    {
        Animator.SetBool("Open", true);
        yield return new WaitForSeconds(1);
        for (int shot = 0; shot < NumberOfShots; shot++)
        {
            CanHitBase bullet = Instantiate(IceBulletPrefab);
            bullet.transform.position = Muzzle.position;
            bullet.OnBaseHit += () =>
                {
                    // The freeze runs on this component, so it keeps going after the bullet is
                    // destroyed.
                    StartCoroutine(DoTimeFreeze(after));
                    if (bullet != null)
                    {
                        Destroy(bullet.gameObject);
                    }
                };
            bullet.OnHitByBullet += () =>
                {
                    after();
                };
            _bullets[shot] = bullet;
            // With 3 shots, bullets leave at about 1 s, 1.75 s and 2.5 s.
            yield return new WaitForSeconds(.75f);
        }
    }

    private IEnumerator DoTimeFreeze(System.Action after)
    {
        StartFreeze();
        yield return new WaitForSeconds(Duration);
        StopFreeze();
        after();
    }

    private void StartFreeze()
    {
        // Ice bullets mean a freeze is already on, so the cooldown is not slowed twice.
        if (SpaceShip.Instance.CurrentBulletType == BulletPool.BulletType.Ice)
        {
            return;
        }
        _freezePlayerSpriteAnimator.SetBool("Freeze", true);
        SpaceShip.Instance.Lock(true);
        // For example, a cooldown of 0.2 with SlowDown 3 becomes 0.6.
        SpaceShip.Instance.CannonCooldown *= SlowDown;
        SpaceShip.Instance.CurrentBulletType = BulletPool.BulletType.Ice;
    }

    private void StopFreeze()
    {
        // Null checks let this run from OnDestroy even when these objects are gone.
        if (Animator != null)
        {
            Animator.SetBool("Open", false);
        }
        if (_freezePlayerSpriteAnimator != null)
        {
            _freezePlayerSpriteAnimator.SetBool("Freeze", false);
        }
        SpaceShip.Instance.Lock(false);
        // Resets to the initial cooldown, not to the value held before the freeze.
        SpaceShip.Instance.CannonCooldown = SpaceShip.InitialCannonCooldown;
        SpaceShip.Instance.CurrentBulletType = BulletPool.BulletType.Regular;
    }

    private void OnDestroy()
    {
        StopFreeze();
    }
}
