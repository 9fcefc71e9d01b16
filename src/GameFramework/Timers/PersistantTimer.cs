using System;

namespace GameFramework.Timers
{
    /// <summary>
    /// A countdown to an end date on the wall clock, so it keeps running while the game is closed.
    /// </summary>
    public class PersistantTimer
    {
        public event Action<float> RemainingTimeUpdated = remainingTime => { };

        public PersistantTimer(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>
        /// When the timer ends, in UTC; null while the timer is not running.
        /// </summary>
        internal DateTime? EndDate { get; set; }

        internal bool IsRunning
        {
            get { return EndDate.HasValue; }
        }

        public float RemainingTime
        {
            get { return EndDate.HasValue ? Math.Max(0f, (float) (EndDate.Value - DateTime.UtcNow).TotalSeconds) : 0f; }
        }

        internal void Refresh()
        {
            RemainingTimeUpdated(RemainingTime);
        }
    }
}
