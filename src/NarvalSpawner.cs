/*
 * Spawns narvals in alternating phases that switch with each quarter of the batch, placing them at
 * 10% or 90% of the span between the bounds.
 */
using UnityEngine;

public class NarvalSpawner : Spawn {
	private int _quantity;
	private int _spawnPhase;
	private int _spawned;

	public void SpawnNarvals() {
		var m = new SpawnMessage {Quantity = 20, End = 5f};
		SpawnSeveral(m);
	}

	public override void SpawnSeveral(SpawnMessage m) {
		_quantity = m.Quantity;
		_spawned = 0;
		_spawnPhase = 0;
		base.SpawnSeveral(m);
	}

	protected override GameObject SpawnOne(int index, Vector3? position) {
		var quarter = _quantity/4;
		var instance = base.SpawnOne(index, position);
		++_spawned;
		// The phase is updated after SpawnLocation ran, so with 20 narvals, spawns 1–5 go low,
		// 6–10 high, 11–15 low and 16–20 high; below four, each spawn switches sides.
		if (quarter == 0)
			_spawnPhase = _spawned;
		else
			_spawnPhase = _spawned/quarter;
		return instance;
	}

	protected override Vector3 SpawnLocation() {
		var deltaPos = UpperBound.transform.position - LowerBound.transform.position;
		var pct = _spawnPhase % 2 == 0 ? 0.1f : 0.9f;
		return LowerBound.transform.position + deltaPos*pct;
	}
}
