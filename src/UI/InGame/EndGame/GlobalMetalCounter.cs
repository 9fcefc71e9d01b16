/*
 * A metal counter that keeps its base initial display and then adds every amount the recycler
 * reports. On destroy it unsubscribes, but only while the recycler instance still exists.
 */
using Player.Recycler;
using UnityEngine;

namespace UI.InGame.EndGame
{
	public class GlobalMetalCounter : MetalCounter
	{
		// Use this for initialization
		protected new void Start()
		{
			base.Start();
			Recycler.Instance.OnMetalRecycled += OnMetalRecycledHandler;
		}

		private void OnMetalRecycledHandler(int nb)
		{
			Add(nb);
		}

		protected void OnDestroy()
		{
			if(Recycler.Instance != null)
				Recycler.Instance.OnMetalRecycled -= OnMetalRecycledHandler;
		}
	}
}
