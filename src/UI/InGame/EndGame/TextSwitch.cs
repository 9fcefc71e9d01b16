/*
 * Slides a series of texts in one at a time from DisplacementInPx to the left, adding each text's
 * metal value to MetalCounter when it lands. Run fetches the texts from the subclass and fits the
 * timing. Update alternates between sliding and idling, and Switch loads the next text or marks
 * the counter done. Skip jumps to the final state with the total metal.
 */
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace UI.InGame.EndGame
{
	public abstract class TextSwitch : ICounter
	{
		public Text TextUI;
		public MetalCounter MetalCounter;

		public string FinalText;
		public string WooshSoundId;
		public string BonusSoundId;

		public float CompletionTime;
		public float MaxTimePerText;
		public float Speed;
		public float DisplacementInPx;

		protected string[] Texts;
		protected int[] MetalValues;
		protected int CurrentText;

		private float _idleTime;
		private float _currentIdleTime;

		protected abstract void GetTextsAndCounts();

		protected override void Run()
		{
			GetTextsAndCounts();

			var displacementTime = DisplacementInPx/Speed;
			var nbTexts = Texts.Length;
			// Example: 200 px at 400 px/s takes 0.5 s per slide. With MaxTimePerText 1 and three
			// texts, CompletionTime is capped at 4.5 s, leaving (4.5 - 1.5) / 3 = 1 s of idle time
			// per text.
			if ((displacementTime + MaxTimePerText)*nbTexts < CompletionTime)
				CompletionTime = (displacementTime + MaxTimePerText)*nbTexts;

			_idleTime = (CompletionTime - nbTexts*displacementTime)/nbTexts;
			// If the slides alone take longer than CompletionTime, idling is dropped and Speed is
			// raised to fit. For example, 1.2 s for three 200 px slides gives 0.4 s each at 500
			// px/s.
			if (_idleTime < 0)
			{
				_idleTime = 0;
				displacementTime = CompletionTime/nbTexts;
				Speed = DisplacementInPx/displacementTime;
			}
			Done = false;
			Switch();
		}

		private void Update()
		{
			if (Done || Started == false)
				return;
			// A negative left offset means the current text is still sliding in; at zero it is
			// idling.
			if (TextUI.rectTransform.offsetMin.x < -0.001)
			{
				var newDisplacement = TextUI.rectTransform.offsetMin.x;
				var displacement = Speed*Time.deltaTime;
				newDisplacement += displacement;
				// On overshoot the text snaps to zero and the landing handler fires once, because
				// the next frame takes the idle branch.
				if (newDisplacement > 0.001f)
				{
					newDisplacement = 0;
					OnTextInPlace();
				}
				TextUI.rectTransform.offsetMin = new Vector2(newDisplacement, 0);
				TextUI.rectTransform.offsetMax = new Vector2(newDisplacement, 0);
			}
			else
			{
				_currentIdleTime += Time.deltaTime;
				if (!(_currentIdleTime > _idleTime))
					return;
				// After the idle time the index advances, and Switch marks the counter done once
				// the index passes the last text.
				CurrentText++;
				Switch();
			}
		}

		public void Switch()
		{
			if (CurrentText < Texts.Length)
			{
				TextUI.rectTransform.offsetMin = new Vector2(-DisplacementInPx, 0);
				TextUI.rectTransform.offsetMax = new Vector2(-DisplacementInPx, 0);
				TextUI.text = Texts[CurrentText];

				if (WooshSoundId != null && WooshSoundId != string.Empty)
				{
					AudioController.Play(WooshSoundId);
				}
			}
			else
			{
				Done = true;
				if (MetalCounter != null && MetalCounter.CurrentValue > 0)
				{
					AudioController.Play("EGP_Metal Multiplier FINAL_mono");
				}
			}
			_currentIdleTime = 0;
		}

		public void AddMetal()
		{
			if (MetalCounter == null)
				return;
			// Uses the value of the text that just landed, so MetalEarned accumulates the same
			// amounts as the counter.
			MetalCounter.Add(MetalValues[CurrentText]);
			MetalEarned += MetalValues[CurrentText];
		}

		public virtual void Skip()
		{
			if (Done)
				return;

			if (Texts == null || MetalValues == null)
			{
				GetTextsAndCounts();
			}
			
			var count = 0;
			if (MetalValues != null)
				foreach (var metalValue in MetalValues)
				{
					count += metalValue;
				}
			if (MetalCounter != null)
			{
				// Uses Set, not Add, so the counter holds the full total whatever texts were
				// already counted.
				MetalCounter.Set(count);
				MetalEarned = count;
			}
			if (TextUI != null)
			{
				TextUI.rectTransform.offsetMin = new Vector2(0, 0);
				TextUI.rectTransform.offsetMax = new Vector2(0, 0);
				if (Texts != null)
				{
					// OnSkip runs with the last index, then CurrentText moves past the end, as it
					// would after a finished run.
					CurrentText = Texts.Length - 1;
					TextUI.text = Texts[CurrentText];
					OnSkip();
					CurrentText = Texts.Length;
				}
				else
				{
					TextUI.text = string.Empty;
				}
			}

			Done = true;
		}

		protected virtual void OnTextInPlace()
		{
			if (BonusSoundId != null && BonusSoundId != string.Empty)
				AudioController.Play(BonusSoundId);
			AddMetal();
		}

		protected virtual void OnSkip()
		{
		}
	}
}
