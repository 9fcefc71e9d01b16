/*
 * Runs a boss's special-behaviour phase as a repeating cycle: a bullet burst, then a shielded
 * pause that spawns enemies, then one randomly chosen weapon, then back to the burst. Entering the
 * phase sets a countdown that Update decreases. The exit method of each stage checks the
 * countdown, so the phase ends only between stages, through LeaveSpecificBehaviour. Update also
 * bounces the boss vertically between FireBottomPosition and FireTopPosition. When the base state
 * is no longer the special behaviour, Update interrupts the weapon in use and stops the stage
 * coroutines. _weaponInUse is shared by the weapon stage, its callback and Update.
 */
namespace Boss.Shell
{
    using UnityEngine;
    using Enemies;
    using System.Collections;

    public class BigShell : ABoss
    {
        public Transform Muzzle;
        public GameObject BulletPrefab;
        public float TimeBetweenTwoShots;
        public float TimeWhileProtected;
        public GameObject Shield;
        /// <summary>
        /// This counts down only while in SpecificBehaviour; the stage exit methods compare it with
        /// zero.
        /// </summary>
        private float _timeLeftInSpecificBehaviourState;
        protected ABossWeapon _weaponInUse;
        public int Shots;

        protected override void EnterSpecificBehaviour(float stateDuration)
        {
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            _timeLeftInSpecificBehaviourState = stateDuration;
            StartMyCoroutine(EnterFire());
        }

              override protected void Update()
       {
            float speed = GetComponent<Rigidbody2D>().velocity.y;
            // Speed is flipped only when the boss is past a limit and still moving outward. For
            // example, a y speed of 2 at or above FireTopPosition becomes -2. Flipping it every
            // frame at the limit would make the boss jitter.
            bool notAcceptableTop = transform.position.y >= FireTopPosition && speed > 0f;
            bool notAcceptableBottom = transform.position.y <= FireBottomPosition && speed < 0f;
            
            if(notAcceptableTop || notAcceptableBottom)
            {
                speed*=-1;
                // The x velocity is set to zero, so the boss moves only vertically.
                GetComponent<Rigidbody2D>().velocity = new Vector2(0,speed);
            }


            // When the state has changed away, the running weapon is interrupted and the stage
            // coroutines are stopped every frame before the base logic runs.
            if (CurrentState != State.SpecificBehaviour)
            {

                if (_weaponInUse != null)
                {
                    _weaponInUse.Interrupt();
                    _weaponInUse = null;
                }
                StopMyCoroutines();
                base.Update();
                return;
            }

            // Once time has run out, only the base update runs. The current stage keeps going
            // until its exit method calls LeaveSpecificBehaviour.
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
            // The upper bound of Random.Range for integers is exclusive, so any weapon index from
            // 0 to Length-1 can be picked.
            _weaponInUse = Weapons[UnityEngine.Random.Range(0, Weapons.Length)];
            if (_weaponInUse.OnGroundOnly)
            {
                // Viewport y 0 is the bottom edge of the main camera's view.
                float bottom = UnityEngine.Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 1)).y;
                float weaponTargetPos = bottom - _weaponInUse.Height();
                float yDist = weaponTargetPos - _weaponInUse.transform.position.y;
                // This moves the boss by however far the weapon is from its target. For example,
                // bottom -5 and Height 1 give a target of -6. With the weapon at -3, yDist is -3,
                // so a boss at -2 heads for -5.
                float yTarget = this.transform.position.y + yDist;
                Vector3 target = new Vector3(this.transform.position.x, yTarget, this.transform.position.z);
                this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                // MoveTowards lands exactly on the target, so the exact comparison ends the loop.
                while (this.transform.position.y != yTarget)
                {
                    this.transform.position = Vector3.MoveTowards(this.transform.position, target, 3 * _verticalSpeed * Time.deltaTime);
                    yield return null;
                }
            }
            // The callback clears the weapon, resets FireState and moves on to ExitUseSA. Without
            // this call, the cycle does not continue past this weapon.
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
            // The first wait comes before the first shot. For example, Shots 3 and
            // TimeBetweenTwoShots 1 take 4 × 1 + 3 × 0.2 = 4.6 s.
            yield return new WaitForSeconds(TimeBetweenTwoShots);
            for (int i = 0; i < Shots; i++)
            {
                Shoot();
                yield return new WaitForSeconds(0.2f);
                ChangeVerticalSpeedWhileFiring();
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
            SpawnEnemies();
            ChangeVerticalSpeedWhileFiring();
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
            // Velocity is zeroed before the base class takes over.
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            ExitSpecificBehaviour();
        }


        private void Shoot()
        {
            Animator.SetTrigger("Fire");

            GameObject bullet = Instantiate(BulletPrefab);
            bullet.transform.localScale = new Vector3(-1, 1, 1);
            bullet.transform.position = Muzzle.position;
        }
    }
}
