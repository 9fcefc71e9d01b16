/*
 * Counts a percentage up to the base's final health, then flips the medal earned for the level
 * and, one second later, adds that medal's metal to its counter. Run sets everything up, Update
 * advances the percentage at Speed points per second, and Skip jumps straight to the end state.
 */
using Init.Story;
using UnityEngine;
using UnityEngine.UI;

namespace UI.InGame.EndGame
{
	public class TextIncrease : ICounter
	{
		public Text TextUI;
		public Image MedalImage;
		public MetalCounter MetalCounter;

		public float Speed;

		public Animator MedalImageAnimator;

		private int _percent;
		private int _shield;
		private float _currentInterval;

		private string _medalSoundId;
		private string _animTrigger = string.Empty;

		protected override void Run()
		{
			_shield = (int) Base.MainBase.FinalBaseHealth;
			var medal = Init.Story.Story.MedalForLevel();
			// Any other completion value leaves the trigger empty and the sound id unset, so no
			// medal sound plays.
			switch (medal)
			{
				case MainMenu.LevelSelector.Completion.BRONZE:
					_animTrigger = "FlipBronzeMedal";
					_medalSoundId = "EGP_Reward Medal FINAL_bronze_mono";
					break;
				case MainMenu.LevelSelector.Completion.SILVER:
					_animTrigger = "FlipSilverMedal";
					_medalSoundId = "EGP_Reward Medal FINAL_argent_mono";
					break;
				case MainMenu.LevelSelector.Completion.GOLD:
					_animTrigger = "FlipGoldMedal";
					_medalSoundId = "EGP_Reward Medal FINAL_or_mono";
					break;
			}

			MetalEarned = InGameStory.MetalForMedal(medal);
			TextUI.text = string.Format("{0} %", _percent);
			AudioController.Play("EGP_Counter Wall FINAL 02_mono");
			Done = false;
		}

		private void Update()
		{
			if (_shield == 0)
				return;
			if (_percent >= _shield)
				return;

			// Example: Speed 20 adds one point every 0.05 s. At most one point is added per frame,
			// and any surplus time carries over.
			var increaseInterval = 1f/Speed;

			_currentInterval += Time.deltaTime;
			if (_currentInterval > increaseInterval)
			{
				_currentInterval -= increaseInterval;
				AddPercent();
			}

			// Once the percentage reaches the shield, later frames stop at the check above, so
			// AddMetal is scheduled only once.
			if (_percent != _shield)
				return;

			AudioController.Stop("EGP_Counter Wall FINAL 02_mono");
			MedalImageAnimator.SetTrigger(_animTrigger);
			if (_medalSoundId != null && _medalSoundId != string.Empty)
			{
				AudioController.Play(_medalSoundId);
			}
			Invoke("AddMetal", 1);
		}

		private void AddPercent()
		{
			_percent++;
			TextUI.text = string.Format("{0} %", _percent);
		}

		public void AddMetal()
		{
			Done = true;
			MetalCounter.Add(MetalEarned);
			AudioController.Play("EGP_Metal Multiplier FINAL_mono");
		}

		public void Skip()
		{
			// Does nothing after AddMetal has run. Otherwise it cancels the pending AddMetal, so
			// that call cannot add the metal again after the Set below.
			if (Done)
				return;
			AudioController.Stop("EGP_Counter Wall FINAL 02_mono");
			CancelInvoke("AddMetal");
			_percent = _shield;
			TextUI.text = string.Format("{0} %", _percent);
			MedalImageAnimator.SetTrigger(_animTrigger);
			// Set rather than Add, so the counter holds exactly this medal's metal.
			MetalCounter.Set(MetalEarned);
			Done = true;
		}
	}
}
