/*
 * Shared base for bosses, run as a state machine. A boss arrives from the right, and once it
 * reaches FireXPosition it becomes hittable and enters a subclass-defined SpecificBehaviour. The
 * subclass ends that phase through ExitSpecificBehaviour, which either starts a charge at the
 * wall, marks the boss broken or repeats the behaviour. While AttackingWall, the boss moves left
 * to the second wall or the main base, turns back and resumes its behaviour once it is back at
 * FireXPosition. Awake derives the firing band and vertical speed from the main camera and the
 * sprite size, shows the boss gauge and switches the music; death stops the boss and cancels
 * pending spawns.
 */
using Enemies;
using Player.SpecialAbilities.SecondWall;
using UI.InGame;
using UnityEngine;
using Base;

namespace Boss
{
    public abstract class ABoss : BigEnemy
    {
        public enum State
        {
            None,
            Arriving,
            SpecificBehaviour,
            AttackingWall,
            Broken
        }

        public Animator Animator;

        public float VerticalSpeedFactor;
        public float AttackSpeedFactor;

        protected float _verticalSpeed;

        /// <summary>
        /// Every boss starts in Arriving, which Update watches.
        /// </summary>
        protected State CurrentState = State.Arriving;
        public State CurrentBehaviour
        {
            get { return CurrentState; }
        }

        public bool CanAttack;

        /// <summary>
        /// World-space limits computed in Awake: the x where the boss stops arriving and the
        /// vertical band it moves in.
        /// </summary>
        protected float FireXPosition;
        protected float FireTopPosition;
        protected float FireBottomPosition;

        public float SpecificBehaviourDuration;
        public float WeaponCoolDown;

        public string[] EnemiesToSpawn;

        protected ABossWeapon[] Weapons;

        protected override void Awake()
        {
            base.Awake();

            Weapons = GetComponentsInChildren<ABossWeapon>();
            var sprite = GetComponent<SpriteRenderer>().sprite;
            var spriteXSize = sprite.bounds.size.x;
            var spriteYSize = sprite.bounds.size.y;
            var cam = Camera.main;
            var fireXPosition = cam.ViewportToWorldPoint(new Vector3(1, 0.5f, 1.0f)).x;
            var fireTopPosition = cam.ViewportToWorldPoint(new Vector3(1, 1, 1.0f)).y;
            var fireBottomPosition = cam.ViewportToWorldPoint(new Vector3(1, 0, 1.0f)).y;

            // If the right camera edge is at x 8.9 and the sprite is 4 wide, FireXPosition is 6.9,
            // the point where the sprite is fully on screen. The top limit keeps half the sprite
            // height plus 0.25 below the screen top, and the bottom limit sits 3 units above the
            // screen bottom.
            FireXPosition = fireXPosition - spriteXSize / 2f;
            FireTopPosition = fireTopPosition - spriteYSize / 2f - .25f;
            FireBottomPosition = fireBottomPosition + 3f;

            var camAppearedVerticalSize = Camera.main.orthographicSize * 2f;
            // An orthographicSize of 5 makes the view 10 units high; with factor 0.5 and a travel
            // time of 10 this gives 0.5 units per second.
            _verticalSpeed = VerticalSpeedFactor * camAppearedVerticalSize / Enemy.OriginalMoskitoTravelTime;

            // The boss cannot be hit while arriving; Update turns the collider back on at
            // FireXPosition.
            GetComponent<Collider2D>().enabled = false;

            BossGaugeUpdater.Show();
            // The gauge starts full at the boss's starting hit points and follows them in
            // _doTouched.
            BossGaugeUpdater.InitFull(HitPoints);

            AudioController.Stop("Game", 3f);
            AudioController.Play("Boss", 1f, 3f);
        }

        protected override void _doTouched()
        {
            base._doTouched();
            BossGaugeUpdater.SetValue(HitPoints);
        }

        /// <summary>
        /// The BigEnemy base starts the explosion. If the boss dies during its behaviour,
        /// ExitSpecificBehaviour runs first, and with CanAttack false and AlreadyDead set it lands
        /// on Broken; the state is then forced to Broken in any case.
        /// </summary>
        protected override void _doDie()
        {
            base._doDie();
            Animator.SetTrigger("Killed");

            if (CurrentState == State.SpecificBehaviour)
            {
                ExitSpecificBehaviour();
            }

            CurrentState = State.Broken;
            StartCoroutine ("SlowDownWhenBroken");
            YAMGEnemiesSpawn.Instance.CancelAndKillSpawns();
        }

        /// <summary>
        /// t grows by half the frame time, so the velocity eases from its value at death to zero
        /// over 2 seconds. Outside the vertical band it is zeroed at once; the loop ends when both
        /// components are exactly zero.
        /// </summary>
        protected System.Collections.IEnumerator SlowDownWhenBroken()
        {
            Vector2 initV = GetComponent<Rigidbody2D>().velocity;
            Vector2 endV = Vector2.zero;

            float t = 0f;

            while (GetComponent<Rigidbody2D>().velocity.x != 0f || GetComponent<Rigidbody2D>().velocity.y != 0f)
            {
                t += Time.deltaTime / 2f;
                var newVelocity = Vector2.Lerp(initV, endV, t);
                if (transform.position.y > FireTopPosition || transform.position.y < FireBottomPosition)
                {
                    newVelocity = Vector2.zero;
                }

                GetComponent<Rigidbody2D>().velocity = newVelocity;
                yield return null;
            }
        }

        /// <summary>
        /// Only Arriving and AttackingWall are driven here; subclasses run SpecificBehaviour.
        /// </summary>
        protected virtual void Update()
        {
            Debug.DrawLine(new Vector3(FireXPosition, -100f, 2.0f), new Vector3(FireXPosition, 100f, 2.0f));
            switch (CurrentState)
            {
                case State.Arriving:
                    if (transform.position.x <= FireXPosition)
                    {
                        GetComponent<Collider2D>().enabled = true;

                        CurrentState = State.SpecificBehaviour;
                        ScreenTravelTimeFactor = 0f;
                        EnterSpecificBehaviour(SpecificBehaviourDuration);
                    }
                    break;
                case State.AttackingWall:
                    AttackingWall();
                    break;
            }
        }

        protected abstract void EnterSpecificBehaviour(float stateDuration);
        /// <summary>
        /// A boss that can attack stops and charges the wall, a dead one becomes Broken, and any
        /// other boss starts its behaviour again for another SpecificBehaviourDuration.
        /// </summary>
        protected void ExitSpecificBehaviour()
        {
            if (CanAttack)
            {
                // Arrêt horizontal
                GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                CurrentState = State.AttackingWall;
                Animator.SetBool("Attacking", true);
            }
            else if (AlreadyDead)
            {
                CurrentState = State.Broken;
            }
            else
            {
                CurrentState = State.SpecificBehaviour;
                EnterSpecificBehaviour(SpecificBehaviourDuration);
            }
        }


        /// <summary>
        /// The speed is _verticalSpeed plus 0.6 to 1.4 times itself, with a random sign. For
        /// example, a base speed of 0.5 gives 0.8 to 1.2 up or down.
        /// </summary>
        public void ChangeVerticalSpeedWhileFiring()
        {
            var vSpeed = _verticalSpeed;

            vSpeed += Random.Range(_verticalSpeed * 0.6f, _verticalSpeed * 1.4f);
            vSpeed *= Random.value < 0.5f ? 1f : -1f;

            GetComponent<Rigidbody2D>().velocity = new Vector2(0f, vSpeed);
        }

        /// <summary>
        /// Cached x of the charge target: the second wall if one exists, else the main base. It is
        /// cleared when reached so the next charge looks it up again.
        /// </summary>
        private float? _targetX = null;
        private void AttackingWall()
        {
            if (!_targetX.HasValue)
            {
                _targetX = (TheSecondWall.Instance != null ? TheSecondWall.Instance.transform.position.x : Base.MainBase.Instance.transform.position.x);
            }

            // On reaching the target the boss turns back, moving right at attack speed.
            if (_targetX != null && gameObject.transform.position.x <= _targetX)
            {
                SetAttackSpeed(false);
                _targetX = null;
            }
            else if (gameObject.transform.position.x >= FireXPosition)
            {
                // Once back at or past FireXPosition and still moving right, the attack ends and
                // the behaviour restarts.
                if (GetComponent<Rigidbody2D>().velocity.x > 0.0f)
                {
                    Animator.SetBool("Attacking", false);
                    CurrentState = State.SpecificBehaviour;
                    EnterSpecificBehaviour(SpecificBehaviourDuration);
                }
            }
        }
        /// <summary>
        /// Starts the charge by moving left at attack speed.
        /// </summary>
        private void Attack()
        {
            SetAttackSpeed(true);
        }

        protected void SetAttackSpeed(bool attacking)
        {
            // Speed is AttackSpeedFactor times the camera width divided by MoskitoTravelTime. For
            // example, size 5 and aspect 1.6 give a width of 16, so factor 1 and time 8 give 2
            // units per second. It is negative while attacking, positive while returning.
            var camAppearedHorizontalSize = Camera.main.orthographicSize * Camera.main.aspect * 2f;
            var attackSpeed = AttackSpeedFactor * camAppearedHorizontalSize / Enemy.MoskitoTravelTime;
            attackSpeed *= attacking ? -1f : 1f;

            GetComponent<Rigidbody2D>().velocity = new Vector2(attackSpeed, 0f);
        }

        /// <summary>
        /// During a wall attack only the return speed is reapplied, so base speed changes do not
        /// disturb the charge.
        /// </summary>
        public override void RecomputeSpeed()
        {
            if (CurrentState != State.AttackingWall)
            {
                base.RecomputeSpeed();
            }
            else
            {
                SetAttackSpeed(false);
            }
        }

        /// <summary>
        /// Spawns one enemy per listed type. The third argument grows by the duration divided by
        /// the type count, and the last argument is always half the duration. For example, 4 types
        /// and a duration of 8 pass 0, 2, 4 and 6, each with 4.
        /// </summary>
        protected void SpawnEnemies()
        {
            var previousPosition = 0f;
            foreach (var enemyType in EnemiesToSpawn)
            {
                YAMGEnemiesSpawn.Instance.SpawnEnemies(enemyType, 1, previousPosition, SpecificBehaviourDuration/2);
                previousPosition += SpecificBehaviourDuration / EnemiesToSpawn.Length;
            }
        }
    }
}
