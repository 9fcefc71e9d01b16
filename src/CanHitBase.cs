/*
 * Reports two kinds of contact on its object, through either triggers or collisions. Touching the
 * main base raises OnBaseHit and tells an attached ExplodingPiecesEnemy that the wall was touched.
 * Being struck by a player Bullet passes the enemy's current HitPoints to Touched and raises
 * OnHitByBullet. The trigger and collision handlers follow the same steps.
 */
using Base;
using Enemies;
using Player.Cannon.Bullets;
using UnityEngine;

public class CanHitBase : MonoBehaviour
{
    public delegate void HitBaseEvent(); 
    public event HitBaseEvent OnBaseHit;

	public delegate void HitByBulletEvent();
	public event HitByBulletEvent OnHitByBullet;

	/// <summary>
	/// This is null when the object has no ExplodingPiecesEnemy, and every use of it is checked.
	/// </summary>
	private ExplodingPiecesEnemy _enemy;

	private void Start ()
	{
		_enemy = GetComponent<ExplodingPiecesEnemy>();
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.GetComponent<MainBase>() != null)
		{
		    if (OnBaseHit != null)
		    {
		        OnBaseHit();
		    }
		    if (_enemy != null)
            {
                _enemy.WallTouched();
            }
		}
		// Any contact that is not a Bullet ends here, including a base contact that has already
		// been handled above.
		if (other.GetComponent<Bullet>() == null)
		{
			return;
		}

		if (_enemy != null)
		{
			// The enemy's whole current HitPoints value is passed as the damage.
			_enemy.Touched(_enemy.HitPoints);
		}

		if (OnHitByBullet != null)
		{
			OnHitByBullet();
		}
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (collision.gameObject.GetComponent<MainBase>() != null)
		{
			if (OnBaseHit != null)
			{
			    OnBaseHit();
			}
			if (_enemy != null)
			{
                _enemy.WallTouched();
			}
		}
		if (collision.gameObject.GetComponent<Bullet>() == null)
		{
            return;
        }
		if (_enemy != null)
		{
			_enemy.Touched(_enemy.HitPoints);
		}
		if (OnHitByBullet != null)
		{
			OnHitByBullet();
		}
	}
}
