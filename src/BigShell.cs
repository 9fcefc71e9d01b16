/*
 * Drives boss 2's special behaviour as a loop of phases: fire, then protect, then a random special
 * weapon, then fire again. Each phase is a coroutine started through StartMyCoroutine. Each
 * phase's exit method checks the time left and either ends the behaviour or starts the next phase.
 * Update bounces the boss vertically between FireTopPosition and FireBottomPosition and counts the
 * time down. Once the state changes, it interrupts the active weapon and stops every tracked
 * coroutine.
 */
using UnityEngine;
using System.Collections;

// SA = Special Attack
// Boss 2
public class BigShell : ABoss
{
    public Transform Muzzle;
    public GameObject BulletPrefab;
    public float TimeBetweenTwoShots;
    public float TimeWhileProtected;
    public GameObject Shield;

    private float _timeLeftInSpecificBehaviourState;
    /// <summary>
    /// Set only while a special weapon runs, so Update knows what to interrupt.
    /// </summary>
    protected ABossWeapon _weaponInUse;
    public int Shots;

    protected override void EnterSpecificBehaviour(float stateDuration)
    {
        rigidbody2D.velocity = Vector2.zero;
        _timeLeftInSpecificBehaviourState = stateDuration;
        StartMyCoroutine(EnterFire());
    }

    protected override void Update()
    {
        float speedY = rigidbody2D.velocity.y;
        // Speed flips only while still moving past a limit, so the boss does not flip again each
        // frame it stays beyond it.
        bool bounceUp = (transform.position.y >= FireTopPosition) && (speedY > 0);
        bool bounceDown = (transform.position.y <= FireBottomPosition) && (speedY < 0);
        if ((bounceUp || bounceDown))
        {
            speedY *= -1;
            rigidbody2D.velocity = new Vector2(0, speedY);
        }

        if (CurrentState != State.SpecificBehaviour)
        {
            // Interrupt on-going attack
            if (_weaponInUse != null)
            {
                _weaponInUse.Interrupt();
                _weaponInUse = null;
            }
            StopMyCoroutines();
            base.Update();
            return;
        }

        // Once time runs out, the countdown stops and base logic runs; the current phase still
        // finishes, and its exit method then leaves.
        if (_timeLeftInSpecificBehaviourState <= 0)
        {
            base.Update();
            return;
        }

        _timeLeftInSpecificBehaviourState -= Time.deltaTime;
    }

    protected IEnumerator EnterUseSA()
    {
        Animator.SetBool("FireState", true);

        // The int overload of Random.Range excludes the max, so any weapon index from 0 to
        // Length−1 can be picked.
        _weaponInUse = Weapons[Random.Range(0, Weapons.Length)];

        if (_weaponInUse.OnGroundOnly)
        {
            // Viewport y 0 maps to the camera's bottom edge in world space.
            float bottom = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 1)).y;
            // The weapon's centre is aimed one half-height below that edge. For example, with
            // bottom −5, height 0.5, weapon at −3 and boss at 1: target −5.5, yDist −2.5, yTarget
            // −1.5.
            float weaponTargetPos = bottom - _weaponInUse.Height();
            float yDist = weaponTargetPos - _weaponInUse.transform.position.y;
            float yTarget = transform.position.y + yDist;
            Vector3 target = new Vector3(transform.position.x, yTarget, transform.position.z);
            rigidbody2D.velocity = Vector2.zero;
            // MoveTowards lands exactly on the target when the step would overshoot, so the
            // equality test does end the loop.
            while (transform.position.y != yTarget)
            {
                transform.position = Vector3.MoveTowards(transform.position, target, 3 * _verticalSpeed * Time.deltaTime);
                yield return null;
            }
        }

        // This callback is the only way back from the special-weapon phase into the loop.
        _weaponInUse.Use(() =>
            {
                if (_weaponInUse.OnGroundOnly)
                {
                    ChangeVerticalSpeedWhileFiring();
                }
                _weaponInUse = null;
                Animator.SetBool("FireState", false);
                ExitUseSA();
            });

        yield return null;
    }

    protected void ExitUseSA()
    {
        if (_timeLeftInSpecificBehaviourState <= 0)
        {
            LeaveSpecificBehaviour();
        }
        else
        {
            StartMyCoroutine(EnterFire());
        }
    }

    private IEnumerator EnterFire()
    {
        Animator.SetBool("FireState", true);
        // The first shot also waits one interval. With Shots 3 and an interval of 1 s, firing
        // lasts 1 + 3 × 1.2 = 4.6 s.
        yield return new WaitForSeconds(TimeBetweenTwoShots);
        for (int shot = 0; shot < Shots; shot++)
        {
            Shoot();
            yield return new WaitForSeconds(.2f);
            StartMyCoroutine(ChangeVerticalSpeedWhileFiring());
            yield return new WaitForSeconds(TimeBetweenTwoShots);
        }
        Animator.SetBool("FireState", false);
        ExitFire();
    }

    private void ExitFire()
    {
        if (_timeLeftInSpecificBehaviourState <= 0)
        {
            LeaveSpecificBehaviour();
        }
        else
        {
            StartMyCoroutine(EnterProtect());
        }
    }

    private IEnumerator EnterProtect()
    {
        // The shield stays up for TimeWhileProtected while the summoned enemies arrive.
        SpawnEnemies();
        StartMyCoroutine(ChangeVerticalSpeedWhileFiring());
        Shield.SetActive(true);
        Animator.SetBool("ProtectedState", true);
        yield return new WaitForSeconds(TimeWhileProtected);
        Animator.SetBool("ProtectedState", false);
        Shield.SetActive(false);
        ExitProtect();
    }

    private void ExitProtect()
    {
        if (_timeLeftInSpecificBehaviourState <= 0)
        {
            LeaveSpecificBehaviour();
        }
        else
        {
            StartMyCoroutine(EnterUseSA());
        }
    }

    private void LeaveSpecificBehaviour()
    {
        // Stops the boss's movement before handing control back to the base state logic.
        rigidbody2D.velocity = Vector2.zero;
        ExitSpecificBehaviour();
    }

    private void Shoot()
    {
        Animator.SetTrigger("Fire");
        GameObject go = Instantiate(BulletPrefab);
        // A negative x scale mirrors the bullet horizontally.
        go.transform.localScale = new Vector3(-1, 1, 1);
        go.transform.position = Muzzle.position;
    }
}
