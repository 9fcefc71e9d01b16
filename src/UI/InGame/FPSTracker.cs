/*
 * Keeps a running mean of per-frame FPS since start. For example, frames at 50 and then 70 fps
 * give 50, then 50 + (70 - 50) / 2 = 60, which is truncated when read.
 */
using UnityEngine;

namespace UI.InGame
{
	public class FPSTracker : MonoBehaviour
	{
		public bool PrintOnScreen;

		public long AverageFps { get { return (long) _averageFps; } }

		private float _averageFps;
		private int _nbFrames;

		private void Update()
		{
			_nbFrames++;
			_averageFps += ((1/Time.deltaTime) - _averageFps)/_nbFrames;
		}

		private void OnGUI()
		{
			if (PrintOnScreen)
				GUI.TextArea(new Rect(0, 0, 40, 20), AverageFps + string.Empty);
		}
	}
}
