/*
 * Evaluates the Mark components on this object once, records each earned mark in Stats and reports
 * how many were earned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Marks
{
    public class MarksGenerator : MonoBehaviour
    {
        public delegate void OnMarkDistributionHandler(int nbMarks);

        public static event OnMarkDistributionHandler OnMarkDistribution;

        private Mark[] _marks;

        private Mark[] _retrievedMarks = null;

        private bool _alreadyRetrieved = false;

        private void Start()
        {
            _marks = GetComponents<Mark>();
        }

        public Mark[] GetEarnedMarks()
        {
            // Later calls return the cached array, so Stats never records the same result twice
            // and the event fires only once.
            if (_alreadyRetrieved)
            {
                return _retrievedMarks;
            }
            var result = new LinkedList<Mark>();
            foreach (var mark in _marks)
            {
                if (!mark.Obtained())
                { continue; }
                result.AddLast(mark);
                Init.Story.Stats.Instance.AddMark(mark.DataPrefab.Name);
            }
            Mark[] earnedMarks = new Mark[result.Count];
            result.CopyTo(earnedMarks, 0);
            _retrievedMarks = earnedMarks;
            _alreadyRetrieved = true;
            // The event has no default handler, so it is invoked only when something has
            // subscribed.
            if (OnMarkDistribution != null)
            {
                OnMarkDistribution(earnedMarks.Length);
            }
            return earnedMarks;
        }
    }
}
