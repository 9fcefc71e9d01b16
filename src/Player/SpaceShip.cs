/*
 * Runs the player ship: it turns input and handle positions into vertical movement, auto-fire,
 * docking with the base, and use of the equipped big gun or special ability. Update reads input
 * each frame, clamps the ship between the bound objects, and docks it once it drops to ReloadZone.
 * While docked the recycler is open, the special ability button shows, firing is refused and
 * movement is blocked until the ship moves up. Undocked, the big gun button shows and a
 * self-restarting coroutine fires while the fire input is held. Other scripts reach the ship
 * through the static Instance and the connect and disconnect events.
 */
using System;
using System.Collections;
using Init.Story;
using Base;
using Player.BigGuns;
using Player.BigGuns.AtomicNode;
using Player.BigGuns.Laser;
using Player.BigGuns.Supershot;
using Player.BigGuns.TeslaGun;
using Player.BigGuns.VulcainGun;
using Player.Cannon.Bullets;
using Player.Recycler;
using Player.SpecialAbilities;
using Player.SpecialAbilities.Blast;
using Player.SpecialAbilities.Jammer;
using Player.SpecialAbilities.NapalmShot;
using Player.SpecialAbilities.SecondWall;
using Player.SpecialAbilities.SuperFreeze;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;


namespace Player
{
    public class SpaceShip : MonoBehaviour
    {
        public delegate void ShipConnectedEvent();

        public delegate void ShipDisconnectedEvent();

        public Transform              Muzzle;
        public BulletPool             BulletPool;
        [Tooltip("Sensitivity zone (at what height will the player be considered connected, in % of screen height")]
        public float                  ConnectionZone;
        public GameObject             UpperBound;
        public GameObject             LowerBound;
        public GameObject             Sprite;
        public GameObject             VacuumSprite;
        public Recycler.Recycler      Recycler;
        public Toggle                 SpecialAbilityButton;
        public Vector2                MaxSpeed;
        public float                  CannonCooldown;
        /// <summary>
        /// Keeps the inspector cooldown from Awake as a static value, so it survives later changes
        /// to the CannonCooldown field.
        /// </summary>
        public static float           InitialCannonCooldown;
        private bool                  _isFiring;
        /// <summary>
        /// True for the first second after Start. While set, all four big gun and special ability
        /// button handlers return at once.
        /// </summary>
        private bool                  _weaponsAreLockedBecauseSomeIdiotDoubleClicksAfterPressingNextGame;
        private bool                  _locked;
        public  Animator              Animator;
        private bool                  _vacuuming;
        private bool                  _isFiringAreaPressed;

        /// <summary>
        /// Set in Awake to the latest instance, so only one ship is expected per scene.
        /// </summary>
        public static SpaceShip Instance { get; private set; }

        public bool   IsConnected { get; private set; }
        public bool   CanFire     { get; private set; }

        public event ShipConnectedEvent    OnShipConnected;
        public event ShipDisconnectedEvent OnShipDisconnected;
        public float                       ReloadZone { get; private set; }

        public Toggle BigGunButton;

        public ABigGun           CurrentBigGun           { get; private set; }
        public ASpecialAbility   CurrentSpecialAbility   { get; private set; }

        /// <summary>
        /// Kept as an Animator bool rather than a field, so the animation state machine and scripts
        /// read and write the same value.
        /// </summary>
        public bool CanInterruptBG
        {
            get { return Animator.GetBool("CanInterruptBG"); }
            set { Animator.SetBool("CanInterruptBG",value); }
        }

        public bool Jammed { get; set; }

        private void Awake()
        {
            Instance = this;
            InitialCannonCooldown = CannonCooldown;
        }

        /// <summary>
        /// Movement is allowed only if both equipped weapons allow it. A missing weapon counts as
        /// allowing it.
        /// </summary>
        private bool CanMove
        {
            get
            {
                bool ableByBigGun        = CurrentBigGun         == null || CurrentBigGun.PlayerCanMove();
                bool ableBySpecialAbility = CurrentSpecialAbility == null || CurrentSpecialAbility.PlayerCanMove();
                return ableByBigGun && ableBySpecialAbility;
            }
        }

        /// <summary>
        /// Start runs after every Awake, so RotatingGravity.Instance and the weapon singletons used
        /// here are already assigned.
        /// </summary>
        private void Start()
        {
            IsConnected  = false;
            CanFire      = true;
            CanInterruptBG = true;

            ResetReloadZone();

            // The flag is cleared by name through Invoke one second later. Renaming the unlock
            // method breaks this silently.
            _weaponsAreLockedBecauseSomeIdiotDoubleClicksAfterPressingNextGame = true;
            Invoke("UnlockWeaponsBecauseSomeIdiotDoubleClicksAfterPressingNextGame", 1f);

            BulletPool.CurrentType = BulletPool.BulletType.Regular;
            
            // StartVacuuming acts only while docked and not already vacuuming. StopVacuuming
            // always resets the sprite, sound and animator flag.
            RotatingGravity.Instance.OnGravityNormal  += StopVacuuming;
            RotatingGravity.Instance.OnGravityVacuums += StartVacuuming;

            VacuumSprite.SetActive(false);

            // Re-equips the choices read from the static Selected properties, so the last
            // selection carries into each new game.
            EquipWeapons(ABigGun.SelectedBigGun, ASpecialAbility.SelectedSpecialAbility);
            
            AudioController.Play("Game");

        }
        
        private void UnlockWeaponsBecauseSomeIdiotDoubleClicksAfterPressingNextGame()
        {
            _weaponsAreLockedBecauseSomeIdiotDoubleClicksAfterPressingNextGame = false;
        }

        private void StartVacuuming()
        {
            if (IsConnected && !_vacuuming)
            {
                _vacuuming = true;
                Stats.Instance.AddTilt();
                VacuumSprite.SetActive(true);
                AudioController.Play("vacuum_mode");
                Animator.SetBool("Vacuum",true);
            }
        }

        private void StopVacuuming()
        {
            VacuumSprite.SetActive(false);
            AudioController.Stop("vacuum_mode");
            _vacuuming = false;
            Animator.SetBool("Vacuum",false);
        }

        private void Update()
        {
            // Refreshed every frame so the animator follows ammo changes from the recycler,
            // whatever causes them.
            Animator.SetBool("OutOfAmmo",!Recycler.HasAmmo());
            Animator.SetBool("Connect",IsConnected);

            if (Input.GetButtonDown("Fire")) FiringAreaPressed();
            if (Input.GetButtonUp("Fire")) FiringAreaReleased();

            // One input with two uses: when docked it toggles the special ability, and when
            // undocked it toggles the big gun. A missing weapon of the needed kind makes the press
            // do nothing.
            if (Input.GetButtonDown("BlowAll"))
            {
                if (IsConnected)
                {
                    if (CurrentSpecialAbility)
                    {
                        if (CurrentSpecialAbility.InUse) RetractSpecialAbility();
                        else SpecialAbilityButtonPressed();
                    }
                }
                else if (CurrentBigGun)
                {
                    if (CurrentBigGun.InUse) BigGunButtonReleased();
                    else BigGunButtonPressed();
                }
            }


            // Clamping comes before the docking test, so a ship pushed below LowerBound is first
            // set to LowerBound and then compared with ReloadZone.
            KeepInBounds();

            // Seulement dans le cas où nous somme pas encore connectés avec la base (que l'on regarde la position relativement à ReloadZone)
            if (!IsConnected && transform.position.y <= ReloadZone)
            {
                // Firing is stopped before docking so the running fire coroutine does not start
                // again after its cooldown.
                StopFiring();
                Connect();
            }
        }

        /// <summary>
        /// by calling this method it ask for fire (start firing automatic) bullet. You have to call the "StopFiring" method to stop the firing.
        /// </summary>
        public void FiringAreaPressed()
        {
            _isFiringAreaPressed = true;
            StartFiring();
        }

        /// <summary>
        /// Starts automatic firing, unless the spaceship is connected or already firing.
        /// </summary>
        private void StartFiring()
        {
            // Docked ships never fire. Disconnect calls this again if the fire area is still held.
            if (IsConnected)
            {
                return;
            }

            if (_isFiring)
            {
                return;
            }


            // Set even when the cooldown blocks firing. The fire coroutine waiting out its
            // cooldown then sees the flag and fires again. For example, a release and re-press
            // within the cooldown keeps one firing chain going.
            _isFiring = true;

            // Rien de plus à faire si nous ne pouvons pas tirer pour le moment
            if (!CanFire)
            {
                return;
            }

            //check if the player is using a big gun if it's true the bigGun will be realeased 
            if (CurrentBigGun != null && CurrentBigGun.InUse)
            {
                // Firing the cannon cancels a deployed big gun.
                BigGunButtonReleased();
            }

            Fire();
        }
        
        public void FiringAreaReleased()
        {
            _isFiringAreaPressed = false;
            StopFiring();
        }

        /// <summary>
        /// Stops the automatic firing.
        /// </summary>
        private void StopFiring()
        {
            _isFiring = false;
        }

        /// <summary>
        /// Creates firing coroutine for a Bullet.
        /// </summary>
        private void Fire()
        {
            StartCoroutine(DoFire());
        }

        /// <summary>
        /// Each run fires one bullet, or plays the empty sound, then waits CannonCooldown and
        /// starts a new run if firing is still requested. This gives one shot per cooldown.
        /// </summary>
        private IEnumerator DoFire()
        {
            Animator.SetTrigger("Firing");
            if (Recycler.HasAmmo())
            {
                Bullet bullet = BulletPool.GetBullet();
                bullet.gameObject.SetActive(true);
                bullet.transform.position = Muzzle.position;
                Stats.Instance.AddShot();
                Recycler.Shoot();
            }
            else
            {
                AudioController.Play("Ammo_Empty_01");
            }

            // CanFire is false during the cooldown, which keeps StartFiring from starting a second
            // chain.
            CanFire = false;
            yield return new WaitForSeconds(CannonCooldown);
            // Stays false while locked, so a lock holds through the end of a cooldown.
            CanFire = !_locked;

            if (_isFiring)
            {
                StartCoroutine(DoFire());
            }
        }

        /// <summary>
        /// Moves SpaceShip to a specific height.
        /// </summary>
        /// <param name="newPosY">desired height</param>
        public void MoveTo(float newPosY)
        {
            if (_locked)
            {
                return;
            }

            // Jamming mirrors the target about the midpoint of the bounds. With bounds at -3 and
            // 5, a request for 4 becomes 5 + (-3) - 4 = -2.
            if (Jammed)
            {
                float lowerY = LowerBound.transform.position.y;
                float upperY = UpperBound.transform.position.y;

                newPosY = upperY + lowerY - newPosY;
            }
            // Si on est connectés et qu'on veut monter, déconnectez-vous
            if (IsConnected && CanMove && newPosY - transform.position.y > .01f)
            {
                // An upward request of more than 0.01 units undocks the ship. The same call then
                // goes on to move it, because IsConnected is now false.
                Disconnect();
            }

            if (IsConnected)
            {
                return;
            }

            if (!CanMove)
            {
                return;
            }

            // Only y changes. Clamping to the bounds happens in the next Update, not here.
            transform.position = new Vector3(transform.position.x, newPosY, transform.position.z);
        }

        /// <summary>
        /// Unlock is invoked by name after the given number of seconds.
        /// </summary>
        public void Lock(float time)
        {
            Lock(true);
            Invoke("Unlock", time);
        }

        /// <summary>
        /// Deactivates the handle object and releases the fire area, so firing stops and a held
        /// fire input is forgotten. Unlocking does not restart firing.
        /// </summary>
        public void Lock(bool locked)
        {
            _locked = locked;
            SpaceShipHandle.Instance.gameObject.SetActive(!locked);
            FiringAreaReleased();
            CanFire = !locked;
        }

        private void Unlock()
        {
            Lock(false);
        }

        /// <summary>
        /// Keeps spaceship within vertical bounds.
        /// </summary>
        private void KeepInBounds()
        {
            if (transform.position.y < LowerBound.transform.position.y)
            {
                transform.position = new Vector3(transform.position.x, LowerBound.transform.position.y, transform.position.z);
            }

            if (transform.position.y > UpperBound.transform.position.y)
            {
                transform.position = new Vector3(transform.position.x, UpperBound.transform.position.y, transform.position.z);
            }
        }

        /// <summary>
        /// Connects SpaceShip with Base.
        /// </summary>
        private void Connect()
        {
            // Snaps y to exactly ReloadZone, retracts an active big gun, then sets IsConnected
            // before swapping buttons, opening the recycler and raising OnShipConnected.
            AudioController.Play("connexion_base");

            // Centrer dans la zone
            transform.position += new Vector3(0, ReloadZone - transform.position.y, 0) ;

            //desactive la bigGun
            if (CurrentBigGun != null && CurrentBigGun.InUse)
            {
                RetractBigGun();
            }

            IsConnected = true;

            SwitchToSpecialAbilityButton();

            Recycler.Open();

            if (OnShipConnected != null)
            {
                OnShipConnected();
            }
        }

        /// <summary>
        /// Disconnects SpaceShip with Base.
        /// </summary>
        public void Disconnect()
        {
            AudioController.Play("deconnexion_base");
            AudioController.Stop("vacuum_mode");
            IsConnected = false;

            SwitchToBigGunButton();

            Recycler.Close();

            VacuumSprite.SetActive(false);

            if (OnShipDisconnected != null)
            {
                OnShipDisconnected();
            }

            // Resumes auto-fire if the player kept the fire area held through the undock.
            if (_isFiringAreaPressed)
            {
                StartFiring();
            }
        }

        public void ResetReloadZone()
        {
            // World y of the screen row at ConnectionZone times the screen height. With
            // ConnectionZone 0.1 on a 1080 pixel screen, that is the world y of pixel row 108
            // counted from the bottom.
            ReloadZone =
                Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height * ConnectionZone)).y;
        }

        public void NoReloadZone()
        {
            // With the zone at world y 0, the ship docks only when its y is 0 or lower.
            ReloadZone = 0;
        }

        private void SwitchToCorrectButton()
        {
            if (IsConnected)
            {
                SwitchToSpecialAbilityButton();
            }
            else
            {
                SwitchToBigGunButton();
            }
        }

        private void SwitchToBigGunButton()
        {
            if (SpecialAbilityButton != null)
            {
                SpecialAbilityButton.gameObject.SetActive(false);
            }

            if (BigGunButton != null)
            {
                // The big gun button is shown only when a big gun is equipped. Both buttons are
                // null-checked, so the ship works without them.
                BigGunButton.gameObject.SetActive(CurrentBigGun != null);
            }
        }

        private void SwitchToSpecialAbilityButton()
        {
            if (SpecialAbilityButton != null)
            {
                SpecialAbilityButton.gameObject.SetActive(CurrentSpecialAbility != null);
            }

            if (BigGunButton != null)
            {
                BigGunButton.gameObject.SetActive(false);
            }
        }

        public void EquipWeapons(ABigGun.BigGunType bigGun, ASpecialAbility.SpecialAbilities specialAbility)
        {
            EquipBigGun(bigGun);
            EquipSpecialAbility(specialAbility);
            // Always shows the big gun button, which matches the undocked state set in Start.
            SwitchToBigGunButton();
        }

        public AWeapon EquipWeapon(string weaponName)
        {
            // Tries the name as a big gun type first, then as a special ability. Any exception,
            // such as Enum.Parse rejecting the name, moves on to the next attempt. If the name
            // matches neither, null is returned.
            try
            {
                ABigGun.BigGunType bigGun =
                    (ABigGun.BigGunType) Enum.Parse(typeof(ABigGun.BigGunType), weaponName);
                EquipBigGun(bigGun);
                SwitchToCorrectButton();
                return CurrentBigGun;
            }
            catch (Exception) { }

            try
            {
                ASpecialAbility.SpecialAbilities specialAbility =
                    (ASpecialAbility.SpecialAbilities) Enum.Parse(typeof(ASpecialAbility.SpecialAbilities), weaponName);
                EquipSpecialAbility(specialAbility);
                SwitchToCorrectButton();
                return CurrentSpecialAbility;
            }
            catch (Exception) { }

            return null;
        }

        public void BigGunButtonPressed()
        {
            // The deploy handlers need the matching weapon to be equipped, because CurrentBigGun
            // is used without a null check.
            if(_weaponsAreLockedBecauseSomeIdiotDoubleClicksAfterPressingNextGame) return;
            if(CurrentBigGun.InUse) return;
            
            DeployBigGun();
        }

        public void DeployBigGun()
        {
            CurrentBigGun.DeployAndUse();

            // DeployAndUse may decline, so the toggle and sound follow the resulting InUse state
            // rather than the press.
            if (CurrentBigGun.InUse)
            {
                BigGunButton.isOn = true;
                AudioController.Play("touch_SA_BG");
            }
        }

        public void BigGunButtonReleased()
        {
            if(_weaponsAreLockedBecauseSomeIdiotDoubleClicksAfterPressingNextGame) return;
            
            if(!CurrentBigGun.InUse)
                return;

            RetractBigGun();
        }

        public void RetractBigGun()
        {
            BigGunButton.isOn = false;
            CurrentBigGun.Retract();
        }

        public void EquipBigGun(ABigGun.BigGunType bigGun)
        {
            // Only the chosen weapon component stays enabled. Types with no case here, such as the
            // NOTHING-style values, leave CurrentBigGun unchanged.
            if (CurrentBigGun != null) CurrentBigGun.enabled = false;

            switch (bigGun)
            {
                case ABigGun.BigGunType.SUPERSHOT:
                    CurrentBigGun = GetComponent<Supershot>();
                    break;
                case ABigGun.BigGunType.VULCAIN_GUN:
                    CurrentBigGun = GetComponent<VulcainGun>();
                    break;
                case ABigGun.BigGunType.LASER:
                    CurrentBigGun = GetComponent<Laser>();
                    break;
                case ABigGun.BigGunType.ATOMIC_NODE:
                    CurrentBigGun = GetComponent<AtomicNode>();
                    break;
                case ABigGun.BigGunType.TESLA_GUN:
                    CurrentBigGun = GetComponent<TeslaGun>();
                    break;
            }

            if (CurrentBigGun != null) CurrentBigGun.enabled = true;

            // Stores the choice so Start on the next ship re-equips it.
            ABigGun.SelectedBigGun = bigGun;
        }

        public void SpecialAbilityButtonPressed()
        {
            if(_weaponsAreLockedBecauseSomeIdiotDoubleClicksAfterPressingNextGame) return;
            if(CurrentSpecialAbility.InUse) return;
            DeploySpecialAbility();
        }

        public void DeploySpecialAbility()
        {
            CurrentSpecialAbility.DeployAndUse();
            
            if (CurrentSpecialAbility.InUse)
            {
                AudioController.Play("touch_SA_BG");          
                SpecialAbilityButton.isOn = true;
            }
        }

        public void RetractSpecialAbility()
        {
            CurrentSpecialAbility.Retract();
            SpecialAbilityButton.isOn = false;
        }

        public void EquipSpecialAbility(ASpecialAbility.SpecialAbilities specialAbility)
        {
            if (CurrentSpecialAbility != null) CurrentSpecialAbility.enabled = false;

            switch (specialAbility)
            {
                case ASpecialAbility.SpecialAbilities.BLAST:
                    CurrentSpecialAbility = GetComponent<Blast>();
                    break;
                case ASpecialAbility.SpecialAbilities.TIMEFREEZE:
                    CurrentSpecialAbility = GetComponent<SuperFreeze>();
                    break;
                case ASpecialAbility.SpecialAbilities.NAPALM:
                    CurrentSpecialAbility = GetComponent<NapalmShot>();
                    break;
                case ASpecialAbility.SpecialAbilities.SECOND_WALL:
                    CurrentSpecialAbility = GetComponent<SecondWall>();
                    break;
                case ASpecialAbility.SpecialAbilities.JAMMER:
                    CurrentSpecialAbility = GetComponent<Jammer>();
                    break;
            }

            if (CurrentSpecialAbility != null) CurrentSpecialAbility.enabled = true;

            // Saved through the PlayerPrefs-backed setter, so the choice survives restarts.
            ASpecialAbility.SelectedSpecialAbility = specialAbility;
        }

        public BulletPool.BulletType CurrentBulletType
        {
            get { return this.BulletPool.CurrentType; }
            set { this.BulletPool.CurrentType = value; }
        }

        public int MaxAmmo { get { return Recycler.AmmoCapacity; } }
    }
}
