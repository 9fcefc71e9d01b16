/*
 * Collects the Mark components on this object. On the first GetEarnedMarks call, it tests each
 * mark, records the earned ones in Stats and caches them; later calls return the cache without
 * testing or recording again.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarksGenerator : MonoBehaviour 
{
	private Mark[] _marks;
	private Mark[] _retrievedMarks;

	private bool _alreadyRetrieved = false;

	// Use this for initialization
	void Start () 
	{
		_marks = GetComponents<Mark>();
	}
	
	public Mark[] GetEarnedMarks()
	{
		// Marks already computed
		if(_alreadyRetrieved)
		{
			return _retrievedMarks;
		}
		
		LinkedList<Mark> marks = new LinkedList<Mark>();
		
		foreach(Mark m in _marks)
		{
			if(m.Obtained())
			{
				marks.AddLast(m);
				
				// Save statistics
				Stats.Instance.AddMark(m.Name);
			}
		}
		
		Mark[] result = new Mark[marks.Count];
		marks.CopyTo(result, 0);

		_retrievedMarks = result;
		_alreadyRetrieved = true;
		
		return result;
	}
}
