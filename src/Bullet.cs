/*
 * Base for cannon bullets whose HitPoints are both the damage they deal and their remaining
 * strength: each enemy hit subtracts the damage done, and the bullet explodes at zero. Subclasses
 * weigh each hit in HitSomething and may deflect off armor through BounceIfNecessary. Velocity is
 * computed from the current rotation at each enable, so callers must rotate a bullet before
 * activating it.
 */
using Enemies;
using Init.Story;
using UnityEngine;

namespace Player.Cannon.Bullets;

/// <summary>
/// Common behaviour for all bullets.
/// Destroys or disables itself when out of hit points.
/// </summary>
public abstract class Bullet : MonoBehaviour
{
    #region delegates

    public delegate void DamageDealtEvent(TakeHits thing, float dmg);

    #endregion

    #region events

    public event DamageDealtEvent OnDamageDealt;

    public delegate void BounceEvent();
    public event BounceEvent OnBounce;

    #endregion

    #region fields

    /// <summary>
    /// Shared by every bullet; it scales the starting hit points at each enable.
    /// </summary>
    public static float BonusHitFactor = 1.0f;

    public GameObject ExplosionAnimation;
    public Vector2 ScreenTravelTime;
    public float HitPoints;

    public static int Idc;
    public int Id;

    [Tooltip("If true, the gameobject will be destroyed when out of hitpoints. Otherwise, it will only be disabled. Set this to false if the projectile is used in a pool")]
    public bool DestroyWhenExplode;

    private Vector3 BulletForce
    {
        get
        {
            // Visible world size of the orthographic camera; with size 5 and aspect 16/9 the width
            // is about 17.8 units.
            float width = Camera.main.orthographicSize * Camera.main.aspect * 2f;
            float height = Camera.main.orthographicSize * 2f;

            // Gives the speed that crosses the screen in ScreenTravelTime seconds per axis, e.g.
            // 17.8 / 2 = 8.9 units/s; a zero time gives no motion on that axis.
            return transform.rotation * new Vector2(
                ScreenTravelTime.x == 0 ? 0 : (width / ScreenTravelTime.x),
                ScreenTravelTime.y == 0 ? 0 : (height / ScreenTravelTime.y)
            );
        }
    }

    private float _initialHitPoints;
    private bool _ready;
    private bool _hasBeenShot;

    private int _nbHits;

    #endregion

    #region unity methods

    protected void Awake()
    {
        _initialHitPoints = HitPoints;
        _ready = false;
    }

    protected void OnEnable()
    {
        HitPoints = _initialHitPoints * BonusHitFactor;
        _nbHits = 0;

        RecomputeVelocity();
        _hasBeenShot = false;
        // The first enable follows creation in the pool and is not a shot; later ones are, so they
        // play the firing sound and turn on hit/miss counting.
        if (!_ready)
            _ready = true;
        else
        {
            _hasBeenShot = true;
            AudioController.Play("tir_main_cannon");
        }
    }

    #endregion

    #region protected methods

    protected void RecomputeVelocity()
    {
        rigidbody2D.velocity = BulletForce;
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        // ignore certain objects
        if (coll.tag == "Player"      ||
            coll.tag == "laser"       ||
            coll.tag == "bound"       ||
            coll.tag == "ammunition"  ||
            coll.tag == "handle") return;

        // compute damages, if the other is an enemy
        float damageDone = 0.0f;
        if (coll.tag == "enemy")
        {
            _nbHits++;

            TakeHits otherHit = coll.GetComponent<TakeHits>();
            damageDone = HitSomething(otherHit);

            if (OnDamageDealt != null)
                OnDamageDealt(otherHit, damageDone);
        }

        // Non-enemy contacts leave damageDone at zero, so they only end the bullet if its hit
        // points were already spent.
        HitPoints -= damageDone;
        if (HitPoints > 0)
            return;

        // destroyed!
        GameObject boom = Instantiate(ExplosionAnimation);
        boom.transform.position = transform.position;

        if (DestroyWhenExplode)
            Destroy(gameObject);
        else
            gameObject.SetActive(false);
    }

    protected abstract float HitSomething(TakeHits something);

    #endregion

    #region public method

    protected void BounceIfNecessary(TakeHits something)
    {
        if (!something.BounceBullets)
            return;

        rigidbody2D.velocity = Vector2.zero;

        Vector3 directionVector = transform.position - something.transform.position;
        // Vector2.Angle is unsigned (0 to 180); negating it when the bullet is below the target
        // gives a signed angle, which is added to the current rotation.
        float angleFromXAxis = Vector2.Angle(Vector2.right, directionVector);

        if (directionVector.y < 0)
            angleFromXAxis *= -1;

        transform.Rotate(Vector3.forward, angleFromXAxis);

        rigidbody2D.velocity = BulletForce;

        if (OnBounce != null)
            OnBounce();
    }

    public void OnDisable()
    {
        if (!_hasBeenShot)
            return;

        // A shot counts as a hit if it touched at least one enemy before being disabled.
        if (_nbHits > 0)
        {
            Stats.Instance.AddHit();
        }
        else
        {
            Stats.Instance.AddMiss();
        }
    }

    #endregion
}
