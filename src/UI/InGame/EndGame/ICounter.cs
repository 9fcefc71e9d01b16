/*
 * Base for the end-game counters: Run(Action) stores the completion callback, marks the counter as
 * started and then calls the subclass's Run.
 */
using System;

namespace UI.InGame.EndGame
{
	public abstract class ICounter : UnityEngine.MonoBehaviour
	{
		private bool _done;
		private Action _whenDone;

		public bool Done
		{
			get { return _done; }
			// Once Done is true it stays true. Every accepted set, including one to false, calls
			// the callback.
			protected set
			{
				if (_done)
					return;
				_done = value;
				if (_whenDone != null)
					_whenDone();
			}
		}

		public int MetalEarned { get; protected set; }

		protected bool Started { get; private set; }

		protected abstract void Run();

		public void Run(Action whenDone)
		{
			_whenDone = whenDone;
			Started = true;
			Run();
		}
	}
}
