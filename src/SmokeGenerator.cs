/*
 * Pre-creates SmokeSprites puffs, SmokePoolSize of them, each with a random sprite and rotation,
 * under a new root object; the static Explode pops puffs from this pool at a position. The queue
 * works as a ring: each popped puff goes back to the tail, so when more puffs are needed than are
 * idle, the oldest one is reused. Explode uses _instance, which Start sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SmokeGenerator : MonoBehaviour 
{
	public enum ExplosionSize
	{
		Tiny,
		Small,
		Medium,
		Large
	}

	public Sprite[] SmokeSprites;
	public GameObject OneSmokePrefab;

	private static SmokeGenerator _instance;
	public int	SmokePoolSize;

	private Queue<Smoke> _pool;

	void Start () 
	{
		_instance = this;

		GameObject parent = new GameObject();
		parent.transform.parent = null;
		parent.name = "Smoke Generator";

		// Generate pool
		_pool = new Queue<Smoke>();

		for(int i = 0; i < SmokePoolSize; i++)
		{
			GameObject smokeInstance = Instantiate(OneSmokePrefab, transform.position, ExplodingPiecesEnemy.GetRandomRotation(0,360));
			// Set smoke image
			smokeInstance.GetComponent<SpriteRenderer>().sprite = SmokeSprites[Random.Range(0, SmokeSprites.Length)];
			smokeInstance.transform.parent = parent.transform;
			_pool.Enqueue(smokeInstance.GetComponent<Smoke>());
		}
	}

	void Explode(Vector3 position, int numberOfSmokes)
	{
		for(int i = 0; i < numberOfSmokes; i++)
		{
			// Only reached when the pool size is zero, since every dequeued puff is enqueued
			// again.
			if(_pool.Count == 0)
			{
				return;
			}

			// Get one smoke
			Smoke smoke = _pool.Dequeue();

			// Enable
			smoke.gameObject.SetActive(true);

			// Set position
			smoke.transform.position = position;

			// Pop to another position
			smoke.Pop();

			// Add it to the tail
			_pool.Enqueue(smoke);
		}
	}

	public static void Explode(Vector3 position, ExplosionSize explosionSize)
	{
		// Start at 1
		int explosionQuantity = (int)explosionSize + 1;

		_instance.Explode(position, explosionQuantity);
	}
}
