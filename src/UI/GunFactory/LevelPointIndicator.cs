/*
 * Redraws a row of points, filled for reached levels and hollow for the rest.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.GunFactory {
	public class LevelPointIndicator : MonoBehaviour {
		public Image PointPrefab;

		public void Refresh(int currentLevel, int maxLevel) {
			ClearAll();
			// One fewer point than the total number of levels is drawn. With 5 levels at level 2,
			// points 0 and 1 are filled and points 2 and 3 are hollow.
			Recreate(currentLevel, maxLevel-1);
		}

		private void ClearAll() {
			var children = GetComponentsInChildren<Image>();
			foreach(var child in children) {
				Destroy(child.gameObject);
			}
		}

		private void Recreate(int nbOn, int nbTotal) {
			for(int i = 0; i < nbTotal; i++) {
				var point = Instantiate(PointPrefab);
				point.name = i < nbOn ? "PointOn" : "PointOff";
				point.fillCenter = i < nbOn;
				point.transform.SetParent(transform, false);
			}
		}
	}
}
