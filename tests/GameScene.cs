/*
 * Builds a whole game level out of plain GameObjects under one root and gives tests handles to
 * drive it. The constructor wires the parts in dependency order: the shared explosion and scrap
 * prefabs come first, then the base, the bullet pool, the ship armed by ArmShip, the enemy
 * spawners and the end-game screen behind the referee. Open activates the root and runs one frame,
 * and Dock, Place and Shoot then act on the live scene. The _enemies map links each enemy name to
 * its prefab, and Place instantiates from it. Nearly every prefab reuses _explosion as its visual
 * effect.
 */
using System.Collections.Generic;
using System.Linq;
using Base;
using Common;
using Enemies;
using Init.Story;
using Levels;
using Levels.SmokeEffect;
using Marks;
using Player;
using Player.Cannon.Bullets;
using Scraps;
using UI.InGame;
using UI.InGame.EndGame;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;
using Navigation = UI.Navigation;

namespace Tests
{
    /// <summary>
    /// The game scene as it holds a level: the story, the spawns with one spawner per enemy kind,
    /// the base, the ship with its bullet pool and recycler, the effects the enemies use, and the
    /// results screen behind the win or loss controller.
    /// </summary>
    internal class GameScene
    {
        /// <summary>
        /// Parent of every scene-level object built here; Open later turns it on with
        /// SetActive(true).
        /// </summary>
        public readonly GameObject Root;
        public readonly InGameStory Story;
        public readonly Navigation Navigation;
        public readonly YAMGEnemiesSpawn Spawns;
        public readonly MainBase Base;
        public readonly RotatingGravity Gravity;
        public readonly SpaceShip Ship;
        public readonly Player.Recycler.Recycler Recycler;
        public readonly BulletPool Pool;
        public readonly WinOrLossController Referee;
        public readonly EndGameUI EndGame;
        public readonly MarksGenerator Marks;
        public readonly Timeline Timeline;
        public readonly WeaponsAmmoGauge Gauge;
        public readonly GameObject Scrap;
        /// <summary>
        /// One sprite prefab serves as the explosion, hit, wave and effect object of the bullets,
        /// guns, abilities and enemies alike. It must exist before BulletPrefab, ArmShip or
        /// MakeEnemy runs.
        /// </summary>
        private readonly GameObject _explosion;
        /// <summary>
        /// Maps an enemy name to the prefab that Place instantiates. Enemy&lt;T&gt; fills it, and a
        /// second enemy with the same name replaces the first entry.
        /// </summary>
        private readonly Dictionary<string, GameObject> _enemies = new Dictionary<string, GameObject>();

        /// <summary>
        /// The level name, main_wall_1 by default, is stored in the static
        /// LevelSelector.SelectedLevel, so it outlives this instance.
        /// </summary>
        public GameScene(string level = "main_wall_1")
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(Navigation.N_Game);
            Root = Build.Root("Game", true);
            LevelSelector.SelectedLevel = level;
            var camera = Build.Child(Root, "Main Camera");
            camera.tag = "MainCamera";
            // At z = -10 the camera sits in front of the z = 0 plane where the base, ship and
            // spawn points are placed.
            camera.transform.position = new Vector3(0f, 0f, -10f);
            camera.AddComponent<Camera>();
            camera.AddComponent<ScreenShake>();

            Story = Build.Add<InGameStory>(Root, "Story");
            Navigation = Build.Add<Navigation>(Root, "Navigation");
            Build.Add<Assets.Input.AutoInput>(Root, "Input");
            Gravity = Build.Add<RotatingGravity>(Root, "Gravity");
            Gravity.VacuumStrength = 1f;

            // Created before the bullet, smoke and enemy prefabs, because BulletPrefab and
            // MakeEnemy read _explosion.
            _explosion = Prefab("Explosion", typeof(SpriteRenderer));
            // Scrap is both the piece every enemy drops (MakeEnemy) and the ActionBonusGiver's
            // bonus prefab. Its AmmoGarbage values of one ammo and one metal fragment therefore
            // apply to both.
            Scrap = Prefab("Scrap", typeof(BoxCollider2D));
            var ammo = Scrap.AddComponent<AmmoGarbage>();
            ammo.NbAmmo = 1;
            ammo.NbMetalFragment = 1;

            var smoke = Build.Add<SmokeGenerator>(Root, "Smoke");
            // The smoke pool holds four puffs and a single placeholder sprite. The puff prefab's
            // Smoke component is pointed at the SpriteRenderer added to that same prefab.
            smoke.SmokeSprites = new[] { new Sprite() };
            smoke.SmokePoolSize = 4;
            smoke.OneSmokePrefab = Prefab("Puff", typeof(SpriteRenderer), typeof(Rigidbody2D));
            smoke.OneSmokePrefab.AddComponent<Smoke>().Sprite = smoke.OneSmokePrefab.GetComponent<SpriteRenderer>();

            Base = Build.Add<MainBase>(Root, "Base");
            // Positions along x: base at -8, the SecondWall prefab at -4, the ship at -6 and moved
            // to -5 by Dock, spawn bounds at 9.
            Base.transform.position = new Vector3(-8f, 0f);
            Base.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
            Base.MainBaseLabel = Build.Add<Text>(Base.gameObject, "Health");
            Base.WallDamage = Build.Add<WallDamage>(Base.gameObject, "Wall");
            Base.WallDamage.WallSprite = Build.Add<Image>(Base.WallDamage.gameObject, "Sprite");
            // Each wall damage stage gets a one-element array holding a sprite named after the
            // stage, such as wall75, so the stage can be read back by sprite name.
            Base.WallDamage.Wall100 = new[] { Build.Named<Sprite>("wall100") };
            Base.WallDamage.Wall75 = new[] { Build.Named<Sprite>("wall75") };
            Base.WallDamage.Wall50 = new[] { Build.Named<Sprite>("wall50") };
            Base.WallDamage.Wall25 = new[] { Build.Named<Sprite>("wall25") };
            Base.WallDamage.Wall00 = new[] { Build.Named<Sprite>("wall00") };

            Recycler = Build.Add<Player.Recycler.Recycler>(Root, "Recycler");
            Recycler.AmmoCapacity = 20;
            Pool = Build.Add<BulletPool>(Root, "BulletPool");
            // Pooled bullets are parented under Root, with four instances per bullet type.
            Pool.World = Root;
            Pool.NbInEachPool = 4;
            // BulletPrefab copies _explosion into each bullet, so these lines must follow its
            // creation.
            Pool.RegularBulletPrefab = BulletPrefab<RegularBullet>();
            Pool.AcidBulletPrefab = BulletPrefab<AcidBullet>();
            // Acid bullets deal 1 damage every 0.5 over a duration of 1, and show the shared
            // explosion as their effect.
            var acid = Pool.AcidBulletPrefab.GetComponent<AcidBullet>();
            acid.Duration = 1;
            acid.Damage = 1;
            acid.Interval = 0.5f;
            acid.EffectPrefab = _explosion;
            Pool.ExplosiveBulletPrefab = BulletPrefab<ExplosiveBullet>();
            // Only the explosive bullet gets a TriggerExplosion, with radius 2 and a damage factor
            // of 1.
            var blast = Pool.ExplosiveBulletPrefab.AddComponent<TriggerExplosion>();
            blast.DamageInBoomFactor = 1f;
            blast.Radius = 2f;
            Pool.PiercingBulletPrefab = BulletPrefab<PiercingBullet>();
            Pool.DumDumBulletPrefab = BulletPrefab<DumDumBullet>();
            Pool.DumDumBulletPrefab.GetComponent<DumDumBullet>().Strength = 5;
            // The vulcain and ice slots reuse the plain RegularBullet type, but each BulletPrefab
            // call builds a separate prefab.
            Pool.VulcainBulletPrefab = BulletPrefab<RegularBullet>();
            Pool.IceBulletPrefab = BulletPrefab<RegularBullet>();

            var shipObject = Build.Child(Root, "Ship");
            shipObject.tag = "Player";
            shipObject.transform.position = new Vector3(-6f, 0f);
            shipObject.AddComponent<BoxCollider2D>();
            Ship = shipObject.AddComponent<SpaceShip>();
            Ship.Animator = shipObject.AddComponent<Animator>();
            Ship.Muzzle = Build.Child(shipObject, "Muzzle").transform;
            Ship.BulletPool = Pool;
            Ship.Recycler = Recycler;
            Ship.ConnectionZone = 0.1f;
            // The ship's travel limits sit at y = 4 and y = -4.5 on its own x of -6.
            Ship.UpperBound = Build.Child(Root, "ShipTop");
            Ship.UpperBound.transform.position = new Vector3(-6f, 4f);
            Ship.LowerBound = Build.Child(Root, "ShipBottom");
            Ship.LowerBound.transform.position = new Vector3(-6f, -4.5f);
            Ship.Sprite = Build.Add<SpriteRenderer>(shipObject, "Sprite").gameObject;
            Ship.VacuumSprite = Build.Child(shipObject, "Vacuum");
            Ship.SpecialAbilityButton = Build.Add<Toggle>(Root, "SpecialAbilityButton");
            Ship.BigGunButton = Build.Add<Toggle>(Root, "BigGunButton");
            Ship.CannonCooldown = 0.1f;
            Build.Add<SpaceShipHandle>(shipObject, "Handle").Player = Ship;
            // ArmShip reads Ship.Muzzle and Pool, so it has to run after both are assigned.
            ArmShip();

            var bonuses = Build.Add<ActionBonusGiver>(Root, "Bonuses");
            bonuses.BonusTextPrefab = Build.Root("BonusText", true);
            bonuses.BonusTextPrefab.AddComponent<Text>();
            Host.Prefab(bonuses.BonusTextPrefab);
            // The enemies' Scrap prefab doubles as the bonus drop, with a pool of four and ten
            // instances per second.
            bonuses.BonusPrefab = Scrap;
            bonuses.TextParent = bonuses.transform;
            bonuses.ScrapsPoolSize = 4;
            bonuses.InstancesPerSecond = 10f;

            // Scene-level spawn bounds at x = 9, y = -3 and 3, the same points each Spawner gives
            // its own spawner.
            Build.Child(Root, "SpawnLowerBound").transform.position = new Vector3(9f, -3f);
            Build.Child(Root, "SpawnUpperBound").transform.position = new Vector3(9f, 3f);
            var gauge = Build.Add<BossGaugeUpdater>(Root, "BossGauge");
            gauge.UIPanel = Build.Child(gauge.gameObject, "Panel");
            gauge.GaugeImage = Build.Add<Image>(gauge.gameObject, "Gauge");
            Spawns = Build.Add<YAMGEnemiesSpawn>(Root, "Spawns");
            // Moskito uses hit-point factor 1 and default setup. Rhino uses factor 4 and, through
            // the setUp callback, gets a head renderer and a 2x speed after 3 touches. The
            // callback runs after NumberOfPieces is set to 2, so it could still change it.
            Spawner("Moskito", Enemy<ExplodingPiecesEnemy>("Moskito", Enemies.Enemy.EnemiesTypes.Moskito, 1f));
            Spawner("Rhino", Enemy<Enemies.Rhino.Rhino>("Rhino", Enemies.Enemy.EnemiesTypes.Rhino, 4f, rhino =>
            {
                rhino.HeadRenderer = Build.Add<SpriteRenderer>(rhino.gameObject, "Head");
                rhino.NbTouchedBeforHighSpeed = 3;
                rhino.HighSpeedFactor = 2f;
            }));
            Timeline = Build.Add<Image>(Root, "Timeline").gameObject.AddComponent<Timeline>();
            Gauge = Build.Add<WeaponsAmmoGauge>(Root, "WeaponsGauge");
            // The explicit cast throws InvalidCastException if the child's transform is not a
            // RectTransform.
            Gauge.GaugePanel = (RectTransform)Build.Child(Gauge.gameObject, "Panel", true).transform;
            Gauge.BigGunAmmoFill = Build.Add<Image>(Gauge.gameObject, "BigGun");
            Gauge.SpecialAbilityAmmoFill = Build.Add<Image>(Gauge.gameObject, "SpecialAbility");
            Gauge.AmmoTypeImage = Build.Add<Toggle>(Gauge.gameObject, "Connected");

            Marks = Build.Add<MarksGenerator>(Root, "Marks");
            // EndGameScreen needs the marks generator, so Marks is created first. The referee then
            // receives the finished screen.
            EndGame = EndGameScreen(Marks);
            Referee = Build.Add<WinOrLossController>(Root, "WinOrLoss");
            Referee.EndGameUI = EndGame;
        }

        /// <summary>Activates the scene and runs its first frame.</summary>
        public GameScene Open()
        {
            Root.SetActive(true);
            Host.RunFrames(1);
            // Returning the instance lets a test write new GameScene().Open() in one expression.
            return this;
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a name that Enemy&lt;T&gt; never
        /// registered.
        /// </summary>
        public GameObject Enemy(string name) => _enemies[name];

        /// <summary>Every big gun and special ability sits on the ship, disabled; it equips the saved ones.</summary>
        private void ArmShip()
        {
            var ship = Ship.gameObject;
            var muzzle = Ship.Muzzle;
            var sprite = Build.Named<Sprite>("sprite");
            // Each call builds a new root holding a Crate child with a T garbage component and a
            // BoxCollider2D, then returns what Host.Prefab gives back. Every weapon therefore gets
            // its own reward object.
            GameObject Reward<T>() where T : AGarbage
            {
                var reward = Build.Root(typeof(T).Name + "Reward");
                Build.Child(reward, "Crate").AddComponent<T>().gameObject.AddComponent<BoxCollider2D>();
                return Host.Prefab(reward);
            }

            // All guns aim from the ship's shared muzzle transform, and the laser and tesla gun
            // show the shared explosion as their hit effect.
            var laser = ship.AddComponent<Player.BigGuns.Laser.Laser>();
            laser.Muzzle = muzzle;
            laser.CostPerSecond = 10f;
            laser.LaserShotVisual = Prefab("LaserBeam", typeof(SpriteRenderer));
            laser.LaserShotVisual.GetComponent<SpriteRenderer>().sprite = sprite;
            laser.LaserHitPrefab = _explosion;
            var vulcain = ship.AddComponent<Player.BigGuns.VulcainGun.VulcainGun>();
            // The vulcain fires from the same transform as its muzzle and bullet origin, draws
            // from the shared pool, and spreads three shots at 0, +10 and -10 degrees.
            vulcain.Muzzle = vulcain.BulletOrigin = muzzle;
            vulcain.BulletPool = Pool;
            vulcain.FiringAngles = new[] { 0f, 10f, -10f };
            var tesla = ship.AddComponent<Player.BigGuns.TeslaGun.TeslaGun>();
            tesla.HitPrefab = _explosion;
            tesla.FreezeTime = 1f;
            var supershot = ship.AddComponent<Player.BigGuns.Supershot.Supershot>();
            supershot.Muzzle = muzzle;
            supershot.SuperShotBulletPrefab = BulletPrefab<RegularBullet>();
            var atomic = ship.AddComponent<Player.BigGuns.AtomicNode.AtomicNode>();
            atomic.Muzzle = muzzle;
            // The atomic bomb is built by hand: a body, collider, animator, sprite and a
            // TriggerExplosion of radius 50. DestroyWhenExplode removes the bomb once it goes off.
            var bomb = Build.Root("AtomicBomb");
            bomb.AddComponent<Rigidbody2D>();
            bomb.AddComponent<BoxCollider2D>();
            bomb.AddComponent<Animator>();
            bomb.AddComponent<SpriteRenderer>().sprite = sprite;
            bomb.AddComponent<TriggerExplosion>().Radius = 50f;
            atomic.BulletPrefab = bomb.AddComponent<Player.BigGuns.AtomicNode.AtomicBomb>();
            atomic.BulletPrefab.ScreenTravelTime = new Vector2(2f, 0f);
            atomic.BulletPrefab.ExplosionAnimation = _explosion;
            atomic.BulletPrefab.DestroyWhenExplode = true;
            Host.Prefab(bomb);
            foreach (var gun in new Player.AWeapon[] { laser, vulcain, tesla, supershot, atomic })
            {
                gun.RewardPrefab = Reward<BigGunGarbage>();
            }

            // The blast ability spawns a BlastAction prefab whose angles are 30 and 60 and whose
            // ammo drop is a fresh AmmoGarbage reward.
            var blast = ship.AddComponent<Player.SpecialAbilities.Blast.Blast>();
            var blastAction = Build.Root("Blast");
            blastAction.AddComponent<SpriteRenderer>();
            var action = blastAction.AddComponent<Player.SpecialAbilities.Blast.BlastAction>();
            action.LeftAngle = 30f;
            action.RightAngle = 60f;
            action.BlastAmmoPrefab = Reward<AmmoGarbage>();
            blast.BlastPrefab = Host.Prefab(blastAction);
            var jammer = ship.AddComponent<Player.SpecialAbilities.Jammer.Jammer>();
            jammer.WavePrefab = _explosion;
            var napalm = ship.AddComponent<Player.SpecialAbilities.NapalmShot.NapalmShot>();
            napalm.CloudTime = 1f;
            napalm.NapalmPrefab = Prefab("Napalm", typeof(BoxCollider2D), typeof(Animator));
            var cloud = napalm.NapalmPrefab.AddComponent<Player.SpecialAbilities.NapalmShot.NapalmCloud>();
            cloud.Interval = 0.1f;
            cloud.ExplosionPrefab = _explosion;
            // SuperFreeze is added without keeping a reference; the loop below fetches it back
            // with GetComponent.
            ship.AddComponent<Player.SpecialAbilities.SuperFreeze.SuperFreeze>();
            var secondWall = ship.AddComponent<Player.SpecialAbilities.SecondWall.SecondWall>();
            secondWall.WallPrefab = Prefab("SecondWall", typeof(BoxCollider2D)).AddComponent<Player.SpecialAbilities.SecondWall.TheSecondWall>();
            secondWall.WallPrefab.transform.position = new Vector3(-4f, 0f);
            foreach (var ability in new Player.AWeapon[] { blast, jammer, napalm, secondWall, ship.GetComponent<Player.SpecialAbilities.SuperFreeze.SuperFreeze>() })
            {
                ability.RewardPrefab = Reward<SpecialAbilityGarbage>();
            }
            // GetComponents returns every AWeapon on the ship, the ten added above included, so
            // all of them start disabled.
            foreach (var weapon in ship.GetComponents<Player.AWeapon>())
            {
                weapon.enabled = false;
            }
        }

        /// <summary>Docks the ship at the base, as moving it into the reload zone does.</summary>
        public void Dock()
        {
            // Moving from x = -6 to -5 puts the ship in the reload zone. The frame afterwards lets
            // per-frame updates see the new position before Dock returns.
            Ship.MoveTo(-5f);
            Host.RunFrames(1);
        }

        /// <summary>
        /// Adds each listed component type to a new root and returns Host.Prefab's result; with no
        /// types it yields a bare object.
        /// </summary>
        public static GameObject Prefab(string name, params System.Type[] components)
        {
            var go = Build.Root(name);
            foreach (var component in components)
            {
                go.AddComponent(component);
            }
            return Host.Prefab(go);
        }

        /// <summary>
        /// MakeEnemy sets NumberOfPieces to 1, and this method raises it to 2 before setUp runs.
        /// The dictionary keeps the value returned by Host.Prefab, while the caller gets go itself,
        /// which is what the spawners receive.
        /// </summary>
        public GameObject Enemy<T>(string name, Enemies.Enemy.EnemiesTypes type, float hitPoints, System.Action<T> setUp = null) where T : ExplodingPiecesEnemy
        {
            var go = Build.Root(name);
            var enemy = MakeEnemy<T>(go, type, hitPoints);
            enemy.NumberOfPieces = 2;
            setUp?.Invoke(enemy);
            _enemies[name] = Host.Prefab(go);
            return go;
        }

        /// <summary>Makes the object an enemy of the given kind, with a body, an explosion and scrap.</summary>
        public T MakeEnemy<T>(GameObject go, Enemies.Enemy.EnemiesTypes type, float hitPoints) where T : ExplodingPiecesEnemy
        {
            // The "enemy" tag, Rigidbody2D and BoxCollider2D are added before the enemy component
            // itself.
            go.tag = "enemy";
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<BoxCollider2D>();
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<Animator>();
            var enemy = go.AddComponent<T>();
            enemy.Type = type;
            // The hitPoints argument becomes HitPointsFactor; every enemy deals 10 damage on
            // impact and drops pieces built from Scrap's AGarbage component.
            enemy.HitPointsFactor = hitPoints;
            enemy.DamageDealtOnImpact = 10f;
            enemy.ScreenTravelTimeFactor = 1f;
            enemy.Explosion = _explosion;
            enemy.PiecePrefabs = new[] { Scrap.GetComponent<AGarbage>() };
            enemy.NumberOfPieces = 1;
            return enemy;
        }

        public Spawn Spawner(string name, params GameObject[] levels)
        {
            // Each spawner is a child of Spawns named after the enemy. It gets its own Lower and
            // Upper bound children at x = 9, y = -3 and 3.
            var spawner = Build.Add<Spawn>(Spawns.gameObject, name);
            spawner.LowerBound = Build.Child(spawner.gameObject, "Lower");
            spawner.LowerBound.transform.position = new Vector3(9f, -3f);
            spawner.UpperBound = Build.Child(spawner.gameObject, "Upper");
            spawner.UpperBound.transform.position = new Vector3(9f, 3f);
            // The params array becomes Items as given, so Spawner("Moskito", prefab) yields a
            // one-element list.
            spawner.Items = levels;
            return spawner;
        }

        /// <summary>
        /// This queries the static Enemy.GetAllLivingEnemies, not only enemies under Root.
        /// </summary>
        public IEnumerable<Enemy> LivingEnemies => Enemies.Enemy.GetAllLivingEnemies();

        public Enemy Place(string kind, Vector3 position, bool armored = false)
        {
            // Instantiates the registered prefab at the given position with no rotation. An
            // armored enemy has BounceBullets set to true.
            var enemy = Object.Instantiate(Enemy(kind), position, Quaternion.identity).GetComponent<Enemy>();
            enemy.BounceBullets = armored;
            return enemy;
        }

        /// <summary>Fires one bullet of the given type and moves it onto the target, as its flight would.</summary>
        public Bullet Shoot(BulletPool.BulletType type, GameObject target)
        {
            // Fire is held for exactly one frame after the bullet type is chosen, so the ship
            // fires from a single frame of input.
            Ship.CurrentBulletType = type;
            Host.PressButton("Fire");
            Host.RunFrames(1);
            Host.ReleaseButton("Fire");
            // Single throws unless exactly one bullet sits precisely at the muzzle position, for
            // instance if a pooled bullet from an earlier shot never left it.
            var bullet = Object.FindObjectsOfType<Bullet>().Single(b => b.transform.position == Ship.Muzzle.position);
            bullet.transform.position = target.transform.position;
            // The bullet is teleported onto the target and handed with it to Host.Trigger, then
            // 0.1 seconds run so the hit can resolve.
            Host.Trigger(bullet.gameObject, target);
            Host.RunSeconds(0.1f);
            return bullet;
        }

        private GameObject BulletPrefab<T>() where T : Bullet
        {
            // Each bullet prefab has 1 hit point, a screen travel time of (1, 0), and the shared
            // explosion as its explosion animation.
            var go = Build.Root(typeof(T).Name, true);
            go.AddComponent<Rigidbody2D>();
            go.AddComponent<BoxCollider2D>();
            var bullet = go.AddComponent<T>();
            bullet.HitPoints = 1f;
            bullet.ScreenTravelTime = new Vector2(1f, 0f);
            bullet.ExplosionAnimation = _explosion;
            return Host.Prefab(go);
        }

        private EndGameUI EndGameScreen(MarksGenerator marks)
        {
            // The screen is a child of Root but starts inactive, and its top, central and button
            // panels start hidden too.
            var screen = Build.Child(Root, "EndGame", true);
            screen.SetActive(false);
            var ui = screen.AddComponent<EndGameUI>();
            ui.SkipOnClickButton = Build.Add<Button>(screen, "Skip").gameObject;
            ui.GlobalCounter = Counter<GlobalMetalCounter>(screen, "Total");
            ui.TopPanel = Build.Child(screen, "Top");
            ui.CentralPanel = Build.Child(screen, "Central");
            ui.ButtonPanel = Build.Child(screen, "Buttons");
            ui.GameOverText = Build.Child(screen, "GameOver");
            foreach (var panel in new[] { ui.TopPanel, ui.CentralPanel, ui.ButtonPanel })
            {
                panel.SetActive(false);
            }

            var bonuses = Build.Add<IGBTextSwitch>(ui.CentralPanel, "Bonuses");
            Switch(bonuses);
            // The bonuses switch ends on the text TOTAL; the medal text counts at speed 500.
            bonuses.FinalText = "TOTAL";
            var medal = Build.Add<TextIncrease>(ui.CentralPanel, "Medal");
            medal.TextUI = Build.Add<Text>(medal.gameObject, "Text");
            medal.MedalImage = Build.Add<Image>(medal.gameObject, "Image");
            medal.MedalImageAnimator = medal.MedalImage.gameObject.AddComponent<Animator>();
            medal.MetalCounter = Counter<MetalCounter>(medal.gameObject, "Metal");
            medal.Speed = 500f;
            var marksSwitch = Build.Add<MarksTextSwitch>(ui.CentralPanel, "Marks");
            Switch(marksSwitch);
            marksSwitch.Marks = marks;
            marksSwitch.MarkCurrentImage = Build.Add<Image>(marksSwitch.gameObject, "Mark");
            marksSwitch.MarkLevelImage = Build.Add<Image>(marksSwitch.gameObject, "MarkLevel");
            var descriptions = Build.Add<MarksdescrTextSwitch>(ui.CentralPanel, "MarkDescriptions");
            Switch(descriptions);
            descriptions.Marks = marks;
            ui.IGBCounter = bonuses;
            ui.MedalCounter = medal;
            ui.MarksCounter = marksSwitch;
            ui.MarksDescrCounter = descriptions;

            ui.PlayOrRetryButton = Build.Add<NextLevelButton>(ui.ButtonPanel, "Next");
            // Two wall names, each paired with a texture named by its lower-case form, such as
            // "main wall" for MAIN WALL.
            ui.PlayOrRetryButton.Pairs = new[] { "MAIN WALL", "PIPES WALL" }
                .Select(wall => new NextLevelButton.WallNameBackgroundPair { WallName = wall, Background = Build.Named<Texture2D>(wall.ToLower()) }).ToArray();

            ui.MetalGenerator = Build.Add<MetalGenerator>(screen, "Crates");
            // The crates are worth 1, 5 and 10 metal, and all three creation points share the
            // generator's transform.
            ui.MetalGenerator.MetalCrate1 = Crate(1);
            ui.MetalGenerator.MetalCrate5 = Crate(5);
            ui.MetalGenerator.MetalCrate10 = Crate(10);
            ui.MetalGenerator.IGBCreationPoint = ui.MetalGenerator.MedalCreationPoint = ui.MetalGenerator.MarksCreationPoint = ui.MetalGenerator.transform;
            ui.MetalGenerator.distributionTime = 0.2f;
            return ui;
        }

        /// <summary>
        /// Each counter gets a Text child and the bare format string {0}.
        /// </summary>
        private static T Counter<T>(GameObject parent, string name) where T : MetalCounter
        {
            var counter = Build.Add<T>(parent, name);
            counter.TextUI = Build.Add<Text>(counter.gameObject, "Text");
            counter.StringFormat = "{0}";
            return counter;
        }

        /// <summary>
        /// Every text switch gets its own Text and MetalCounter children, with a completion time of
        /// 0.5, at most 0.1 per text, speed 1000 and a 50 px shift.
        /// </summary>
        private static void Switch(TextSwitch textSwitch)
        {
            textSwitch.TextUI = Build.Add<Text>(textSwitch.gameObject, "Text");
            textSwitch.MetalCounter = Counter<MetalCounter>(textSwitch.gameObject, "Metal");
            textSwitch.CompletionTime = 0.5f;
            textSwitch.MaxTimePerText = 0.1f;
            textSwitch.Speed = 1000f;
            textSwitch.DisplacementInPx = 50f;
        }

        /// <summary>
        /// The name carries the amount, so Crate(5) yields a prefab named Crate5 with an
        /// EndGameCrate holding 5 metal.
        /// </summary>
        private static GameObject Crate(int metal)
        {
            var crate = Prefab("Crate" + metal, typeof(BoxCollider2D));
            crate.AddComponent<EndGameCrate>().NbMetal = metal;
            return crate;
        }
    }
}
