/*
 * Drives the end-of-level screen. On defeat it shows the game-over text, the top panel and the
 * buttons at once. On victory it first waits for the all-garbage-collected event if garbage
 * instances remain, then runs four counters whose completion callback makes the screen skippable.
 * Skip hides the central panel and spawns metal crates from three of the counters' earnings, and
 * the buttons appear when the all-crates-destroyed event fires. Victory must be set before Start
 * runs, because Start reads it only once.
 */
using System;
using Enemies;
using Init.Story;
using Player.Recycler;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace UI.InGame.EndGame
{
	public class EndGameUI : MonoBehaviour
	{
		public GameObject SkipOnClickButton;
		public MetalCounter GlobalCounter;
		public GameObject TopPanel;
		public GameObject CentralPanel;
		public GameObject ButtonPanel;
		public GameObject GameOverText;


		/// <summary>
		/// Each counter is run with CheckFinished as its callback, which fires on every accepted
		/// change of that counter's Done flag.
		/// </summary>
		public ICounter IGBCounter;
		public ICounter MedalCounter;
		public ICounter MarksCounter;
		public ICounter MarksDescrCounter;
		public NextLevelButton PlayOrRetryButton;

		public MetalGenerator MetalGenerator;

		private bool _isAllEndGameInfoDone;

		private bool _registeredToCrateDestroyedEvent;
		private bool _registeredToGarbageCollectedEvent;

		public bool Victory { get; set; }

		// Use this for initialization
		private void Start()
		{
			if (SkipOnClickButton != null)
				SkipOnClickButton.SetActive(false);

			if (Victory)
			{
				GameOverText.SetActive(false);
				if (Scraps.AGarbage.NbAmmoInstances > 0)
				{
					_registeredToGarbageCollectedEvent = true;
					Scraps.AGarbage.OnAllGarbageCollected += StartCounters;
				}
				else StartCounters();
			}
			else
			{
				GameOverText.SetActive(true);
				TopPanel.SetActive(true);
				ActivateButtons();
				CentralPanel.SetActive(false);
			}
			// Seeds the global counter with the stats metal count on both outcomes.
			GlobalCounter.Add(Stats.Instance.GetMetalCount(true));

		}

		// Update is called once per frame
		private void Update()
		{
			// On PC or console, Submit or Cancel acts as the skip button.
			if (Init.GameMode.Target == Init.GameMode.TargetGroups.PCConsole)
			{
				if (Input.GetButtonDown("Submit") || Input.GetButtonDown("Cancel"))
				{
					Skip();
				}
			}
		}

		private void StartCounters()
		{
			// Unsubscribes at once so the event cannot start the counters a second time.
			if (_registeredToGarbageCollectedEvent)
			{
				_registeredToGarbageCollectedEvent = false;
				Scraps.AGarbage.OnAllGarbageCollected -= StartCounters;
			}

			_registeredToCrateDestroyedEvent = true;
			EndGameCrate.OnAllCratesDestroyed += ActivateButtons;

			CentralPanel.SetActive(true);
			if (SkipOnClickButton != null)
			{
				SkipOnClickButton.SetActive(true);
			}
			IGBCounter.Run(CheckFinished);
			MedalCounter.Run(CheckFinished);
			MarksCounter.Run(CheckFinished);
			MarksDescrCounter.Run(CheckFinished);
		}

		public void Skip()
		{
			// Does nothing until all four counters are done. The flag is cleared below, so only
			// the first accepted call spawns crates.
			if (_isAllEndGameInfoDone == false)
				return;

			CentralPanel.SetActive(false);
			TopPanel.SetActive(true);
			MetalGenerator.Generate(IGBCounter.MetalEarned, MedalCounter.MetalEarned, MarksCounter.MetalEarned);
			_isAllEndGameInfoDone = false;
			AudioController.Play("EGP_Reward Coin Signal 06_mono");
			if (SkipOnClickButton != null)
			{
				Destroy(SkipOnClickButton);
			}
		}

		private void CheckFinished()
		{
			if (MarksCounter.Done && IGBCounter.Done && MedalCounter.Done && MarksDescrCounter.Done)
				_isAllEndGameInfoDone = true;
		}

		private void ActivateButtons()
		{
			ButtonPanel.SetActive(true);
			PlayOrRetryButton.SetWinOrLoss(Victory);
			// Locks the ship once the buttons are shown, on both outcomes.
			Player.SpaceShip.Instance.Lock(true);
		}

		private void OnDestroy()
		{
			// Removes only the handlers this instance added, as tracked by the two flags.
			if (_registeredToGarbageCollectedEvent)
				Scraps.AGarbage.OnAllGarbageCollected -= StartCounters;
			
			if (_registeredToCrateDestroyedEvent)
				EndGameCrate.OnAllCratesDestroyed -= ActivateButtons;
		}
	}
}
