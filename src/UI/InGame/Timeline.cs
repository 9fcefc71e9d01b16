using Enemies;
using UnityEngine;
using UnityEngine.UI;

namespace UI.InGame
{
	/// <summary>
	/// Fills in proportion to elapsed time over the spawner's total time.
	/// </summary>
	public class Timeline : MonoBehaviour
	{
		private float _runTime;

		private Image _line;

		// Use this for initialization
		private void Start()
		{
			_line = GetComponent<Image>();
		}

		// Update is called once per frame
		private void Update()
		{
			_runTime += Time.deltaTime;
			if (YAMGEnemiesSpawn.Instance.TotalTime > 0)
			{
				_line.fillAmount = _runTime/YAMGEnemiesSpawn.Instance.TotalTime;
			}
		}
	}
}
