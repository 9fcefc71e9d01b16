/*
 * Turns the end-of-level metal total into physical crates worth 10, 5 and 1. The crates are split
 * across three spawn points and released one at a time by coroutines with randomised waits.
 */
using System.Collections;
using Enemies;
using UnityEngine;

namespace UI.InGame.EndGame
{
	public class MetalGenerator : MonoBehaviour
	{
		public GameObject MetalCrate1;
		public GameObject MetalCrate5;
		public GameObject MetalCrate10;

		public Transform IGBCreationPoint;
		public Transform MedalCreationPoint;
		public Transform MarksCreationPoint;

		private float _minWait;
		private float _maxWait;

		public float distributionTime = 3;

		public void Generate(int nbIgb, int nbMedal, int nbMarks)
		{
			int nb1, nb5, nb10;
			GetCrateRepartition(nbIgb + nbMedal + nbMarks, out nb1, out nb5, out nb10);

			//divide into 3
			var nb10igb = nb10/3;
			var nb5igb = nb5/3;
			var nb1igb = nb1/3;

			var nb10medal = nb10/3;
			var nb5medal = nb5/3;
			var nb1medal = nb1/3;

			// The IGB and medal points each get a floored third of every crate size, and the marks
			// point takes the remainder. For example, 12 ones split 4, 4, 4, and 13 ones split 4,
			// 4, 5.
			var nb10marks = nb10 - nb10igb - nb10medal;
			var nb5marks = nb5 - nb5igb - nb5medal;
			var nb1marks = nb1 - nb1igb - nb1medal;

			StartCoroutine(CreateCrates(nb1igb, nb5igb, nb10igb, IGBCreationPoint));
			StartCoroutine(CreateCrates(nb1medal, nb5medal, nb10medal, MedalCreationPoint));
			StartCoroutine(CreateCrates(nb1marks, nb5marks, nb10marks, MarksCreationPoint));
			
			var totalNb = nb10marks + nb5marks + nb1marks;
			// The wait bounds are ±20% around distributionTime divided by the marks point's crate
			// count. For example, 3 s over 6 crates gives waits of 0.4 to 0.6 s.
			var meanWait = distributionTime/totalNb;
			_minWait = meanWait - meanWait*0.2f;
			_maxWait = meanWait + meanWait*0.2f;
		}
			

		private static void GetCrateRepartition(int nb, out int nb1, out int nb5, out int nb10)
		{
			// Example: 52 metal gives 2 tens, 4 fives and 52 - 20 - 20 = 12 ones. Tens and fives
			// together never exceed 20/26 of the total, so the ones count stays non-negative.
			nb10 = nb/26;
			nb5 = nb/13;
			nb1 = nb - 10*nb10 - 5*nb5;
		}

		private static void Create(GameObject crate, Transform transform, int nbMetal)
		{
			var go = Instantiate(crate, transform.position, ExplodingPiecesEnemy.GetRandomRotation(0, 360));
			// Each crate gets a random impulse of up to 5 to the left and up to 5 upward.
			var force = new Vector2(-Random.value*5, Random.value*5);
			go.GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
		}


		private IEnumerator CreateCrates(int nb1, int nb5, int nb10, Transform creationPoint)
		{
			AudioController.Play("EGP_Counter Transfo Metal-Argent FINAL_mono");
			while (nb1 > 0 || nb5 > 0 || nb10 > 0)
			{
				var create10 = UnityEngine.Random.value < 1f/9;
				// A ten is picked with chance 1/9 while any remain, or forced once only tens are
				// left. Fives work the same way, with chance 2/9 or forced once ones run out. So
				// the last branch runs only while ones remain, and no count goes negative.
				if ((create10 && nb10 > 0) || (nb10 > 0 && nb5 == 0 && nb1 == 0))
				{
					Create(MetalCrate10, creationPoint, 10);
					nb10--;
				}
				else
				{
					var create5 = UnityEngine.Random.value < 2f/9;
					if ((create5 && nb5 > 0) || (nb5 > 0 && nb1 == 0))
					{
						Create(MetalCrate5, creationPoint, 5);
						nb5--;
					}
					else
					{
						Create(MetalCrate1, creationPoint, 1);
						nb1--;
					}
				}
				var waitingTime = Random.Range(_minWait, _maxWait);
				yield return new WaitForSeconds(waitingTime);
			}
			AudioController.Stop("EGP_Counter Transfo Metal-Argent FINAL_mono");
		}
	}
}
