/*
 * Implements the Moskitor boss's SpecificBehaviour. Entering it starts a timer, resets the weapon
 * cooldown, spawns enemies and sets a random vertical speed. While in it, each time the cooldown
 * ends and no weapon is active, a random child weapon fires. The weapon reports back through
 * OnWeaponFinishedFiring. The phase ends once the timer has run out and no weapon is firing, and
 * the boss bounces between the vertical limits meanwhile.
 */
using System;
using UnityEngine;

namespace Boss.Moskitor
{
    public class Moskitor : ABoss
    {
        protected float FireCurrentCoolDown;

        private ABossWeapon _weaponInUse;

        private float _remainingTime = -1f;

        protected void Update()
        {
            base.Update();

            // Leaving the behaviour interrupts any weapon still firing.
            if (CurrentState != State.SpecificBehaviour)
            {
                if (_weaponInUse == null)
                {
                    return;
                }

                _weaponInUse.Interrupt();
                _weaponInUse = null;
                return;
            }

            
            if (_remainingTime > 0f)
            {
                _remainingTime -= Time.deltaTime;
            }

            FireCurrentCoolDown -= Time.deltaTime;

            if (FireCurrentCoolDown <= 0 && _weaponInUse == null)
            {
                // use any weapon
                _weaponInUse = Weapons[UnityEngine.Random.Range(0, Weapons.Length)];
                _weaponInUse.Use(() => {});
            }

            // Exits only when no weapon is firing, so a weapon started late still finishes.
            if (_weaponInUse == null && _remainingTime <= 0)
            {
                ExitSpecificBehaviour();
            }
            AvoidVerticalOutOfScreen();
        }

        protected override void EnterSpecificBehaviour(float stateDuration)
        {
            _remainingTime = stateDuration;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            StartFiring();
        }

        private void StartFiring()
        {
            FireCurrentCoolDown = WeaponCoolDown;
            SpawnEnemies();
            ChangeVerticalSpeedWhileFiring();
        }

        public void OnWeaponFinishedFiring()
        {
            _weaponInUse = null;
            if (_remainingTime <= 0)
            {
                ExitSpecificBehaviour();
                return;
            }

            // The next cooldown is 1.8 to 2.2 times WeaponCoolDown; for example, 2 gives 3.6 to
            // 4.4 seconds.
            FireCurrentCoolDown = WeaponCoolDown + UnityEngine.Random.Range(0.8f * WeaponCoolDown, 1.2f * WeaponCoolDown);
        }

        /// <summary>
        /// Speed flips only when the boss is past a limit and still moving outward, so it cannot
        /// get stuck flipping at the edge.
        /// </summary>
        private void AvoidVerticalOutOfScreen()
        {
            var vSpeed = GetComponent<Rigidbody2D>().velocity.y;
            var turnUp = transform.position.y >= FireTopPosition && vSpeed > 0f;
            var turnDown = transform.position.y <= FireBottomPosition && vSpeed < 0f;

            if (turnUp || turnDown)
            {
                vSpeed *= -1f;
                GetComponent<Rigidbody2D>().velocity = new Vector2(0f, vSpeed);
            }
        }
    }
}
