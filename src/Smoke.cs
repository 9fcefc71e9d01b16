/*
 * One pooled smoke puff. Pop restarts it with a random velocity, zero scale, the next sorting
 * order and a LifeTime timer that deactivates it; Update fades it out and grows it until LifeTime
 * has passed.
 */
using UnityEngine;
using System.Collections;

public class Smoke : MonoBehaviour 
{
	/// <summary>
	/// Shared by all puffs, so each new pop draws above the earlier ones; after the first pop it
	/// cycles through 1 to 100.
	/// </summary>
	public static int orderIndex = 0;

	public Vector2 Speed;
	public Vector2 SpeedVariation;
	public float FadeTimeInSeconds = 1f;
	public float FastScaleSpeed = 2f;
	public float ScaleSpeed = 0.1f;
	public float LifeTime = 1f;
	public SpriteRenderer Sprite;

	private float _timeSinceStart;

	void Start () 
	{
		_timeSinceStart = LifeTime;
	}

	public void Pop()
	{
		// Start death wait routine
		StopCoroutine("StartLife");
		// Restarting by name cancels the earlier deactivation timer when a puff is reused before
		// it expires.
		StartCoroutine("StartLife");

		// Variate speed
		Vector2 speed = Variate(Speed, SpeedVariation);

		// Set velocity
		rigidbody2D.velocity = speed;

		_timeSinceStart = 0;

		// Reset scale
		transform.localScale = Vector3.zero;

		// Increment sortingLayerOrder
		SetOrder();
	}

	IEnumerator StartLife()
	{
		yield return new WaitForSeconds(LifeTime);

		gameObject.SetActive(false);
	}
	
	void Update () 
	{
		if(_timeSinceStart > LifeTime)
		{
			return;
		}

		_timeSinceStart += Time.deltaTime;

		// Color.a
		float alpha = 0.3f - 0.3f * (_timeSinceStart / FadeTimeInSeconds);
		if(alpha < 0)
		{
			alpha = 0;
		}

		Color color = Sprite.color;
		color.a = alpha;
		Sprite.color = color;

		// Scale
		Vector3 scale = transform.localScale;
		// sqrMagnitude sums all three axes, so the fast phase ends near 0.58 per axis (3 × 0.58² ≈
		// 1), after which growth slows to ScaleSpeed.
		if(scale.sqrMagnitude < 1)
		{
			scale.x = Mathf.Min(1, scale.x + Time.deltaTime * FastScaleSpeed);
			scale.y = Mathf.Min(1, scale.y + Time.deltaTime * FastScaleSpeed);
			scale.z = Mathf.Min(1, scale.z + Time.deltaTime * FastScaleSpeed);
		}
		else
		{
			scale.x += Time.deltaTime * ScaleSpeed;
			scale.y += Time.deltaTime * ScaleSpeed;
			scale.z += Time.deltaTime * ScaleSpeed;
		}

		transform.localScale = scale;
	}

	private Vector2 Variate(Vector2 speed, Vector2 variation)
	{
		// Variate
		float varX = Random.Range(-variation.x, variation.x);
		float varY = Random.Range(-variation.y, variation.y);

		return new Vector2(speed.x + varX, speed.y + varY);
	}

	private void SetOrder()
	{
		Sprite.sortingOrder = orderIndex;
		orderIndex ++;

		while(orderIndex > 100)
		{
			orderIndex -= 100;
		}
	}
}
