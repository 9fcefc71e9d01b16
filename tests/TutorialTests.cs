/*
 * Tests of the tutorial system, run against a GameScene built in memory. Each test builds a chain
 * of TutorialStep objects linked through NextStep and attaches wait, require or work components to
 * them. It then opens the scene, drives time and input through Host and reads what the panel's top
 * prompt shows. The constructor calls NewScene, so every test starts from a fresh scene and panel.
 * Tests that run twice call Host.Reset and NewScene between passes, so the second pass sees only
 * persisted state, such as a played step key or the metal total.
 */
using System.Linq;
using Base;
using Init.Story;
using Player.Cannon.Bullets;
using UI.InGame;
using UI.InGame.LevelIntro;
using UI.Tutorial;
using UI.Tutorial.game_specifics;
using UI.Tutorial.game_specifics.Require;
using UI.Tutorial.game_specifics.Wait;
using UI.Tutorial.game_specifics.Work;
using UI.Tutorial.Level0_specifics;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TutorialTests : GameTest
    {
        /// <summary>
        /// Both fields are replaced together by NewScene; every Step and every assertion goes
        /// through them, so they must be rebuilt after each Host.Reset.
        /// </summary>
        private GameScene _game;
        private TutorialPanel _panel;

        public TutorialTests()
        {
            NewScene();
        }

        /// <summary>A tutorial level: the game scene with the tutorial panel, before its steps are added.</summary>
        private void NewScene()
        {
            _game = new GameScene(string.Empty);
            _panel = Build.Add<TutorialPanel>(_game.Root, "TutorialPanel");
            // The prompt Text sits under an Animator, so a test can read the box's Visible flag
            // through GetComponentInParent, as the first test does after a fade-out.
            _panel.TopBoxPrompt = Build.Add<Text>(Build.Add<Animator>(_panel.gameObject, "Top").gameObject, "Prompt");
            _panel.TopBoxCharacterIcon = Build.Add<Image>(_panel.gameObject, "TopIcon");
            _panel.CenterBoxPrompt = Build.Add<Text>(Build.Add<Animator>(_panel.gameObject, "Center").gameObject, "Prompt");
            _panel.CenterBoxCharacterIcon = Build.Add<Image>(_panel.gameObject, "CenterIcon");
            // The icon assertion in the first test compares against this sprite's name, "girl".
            _panel.GirlSprite = Build.Named<Sprite>("girl");
        }

        /// <summary>A step of the chain; all but the first start inactive.</summary>
        private TutorialStep Step(string text, TutorialStep next, bool first = false)
        {
            // Chains are built last step first, because each step needs its successor; only the
            // step passed first = true is active, so the chain starts there when the scene opens.
            var step = Build.Add<TutorialStep>(_game.Root, "Step " + text);
            step.TutoPanel = _panel;
            step.TextToSay = text;
            step.Character = TutorialPanel.Characters.GIRL;
            step.NextStep = next;
            step.gameObject.SetActive(first);
            return step;
        }

        /// <summary>
        /// Tutorial progress is read through this text in every test, since all steps here use the
        /// same panel.
        /// </summary>
        private string Said => _panel.TopBoxPrompt.text;

        [Fact]
        public void StepsRunInOrderEachWaitingForItsConditionAndAPlayedStepIsSkippedLater()
        {
            // Runs the same chain twice over a reset scene. The Fire step is keyed "tuto_fire", so
            // the second pass expects it to be skipped as already played, while GiveMetal adds 30
            // on each pass: 30, then 60.
            for (var run = 0; run < 2; run++)
            {
                var done = Step("Well done", null);
                done.FadeOut = true;
                done.gameObject.AddComponent<GiveMetal>().HowMuch = 30;
                var fire = Step("Fire", done);
                fire.StepOutOnCondition = true;
                fire.StepKey = "tuto_fire";
                fire.gameObject.AddComponent<WaitForCannonFire>();
                var move = Step("Move", fire, true);
                move.StepOutOnCondition = true;
                move.gameObject.AddComponent<WaitForCannonMove>();
                _game.Open();
                Assert.Equal("Move", Said);
                Assert.Equal("girl", _panel.TopBoxCharacterIcon.sprite.name);

                // No input for 1.5 seconds: Move steps out only on its condition, and the cannon
                // has not moved yet, so the text must stay.
                Host.RunSeconds(1.5f);
                Assert.Equal("Move", Said);
                // Holding the vertical axis for 2 seconds moves the cannon, which
                // WaitForCannonMove waits for.
                Host.SetAxis("Vertical", 1f);
                Host.RunSeconds(2f);
                Host.SetAxis("Vertical", 0f);
                // On the second pass the keyed Fire step is expected to be passed over, so Move
                // leads straight to Well done.
                if (run == 0)
                {
                    Assert.Equal("Fire", Said);
                    Host.RunSeconds(2f);
                    Assert.Equal("Fire", Said);
                    // Holding Fire for 1.1 seconds fires the cannon, the condition the Fire step
                    // waits for.
                    Host.PressButton("Fire");
                    Host.RunSeconds(1.1f);
                    Host.ReleaseButton("Fire");
                }
                Assert.Equal("Well done", Said);
                // Well done has FadeOut set, so its box is expected to be hidden already while the
                // text is still in place.
                Assert.False(_panel.TopBoxPrompt.GetComponentInParent<Animator>().GetBool("Visible"));
                // Worked values: 30 after the first pass, 60 after the second, which shows the
                // stored metal survives Host.Reset.
                Assert.Equal(30 * (run + 1), _game.Story.MetalAvailable);
                Host.Reset();
                NewScene();
            }
        }

        [Fact]
        public void AStepMissingItsRequirementIsSkippedAndAConditionHoldsAStepBack()
        {
            // Last steps in only on its condition, which its WaitTime sends after 1 second.
            var last = Step("Last", null);
            last.StepInOnCondition = true;
            var wait = last.gameObject.AddComponent<WaitTime>();
            wait.TimeToWait = 1f;
            wait.SendStepInVerified = true;
            // The first step needs a big gun and a disconnected ship; the test expects both
            // requirements to fail here, so it is deactivated at open without saying anything.
            var bigGun = Step("Big gun", last, true);
            bigGun.gameObject.AddComponent<RequireBigGun>();
            bigGun.gameObject.AddComponent<RequireDisconnected>();
            _game.Open();

            Assert.False(bigGun.gameObject.activeSelf);
            Assert.Equal(string.Empty, Said);
            // 1.1 seconds passes the 1 second wait, so Last steps in and speaks.
            Host.RunSeconds(1.1f);
            Assert.Equal("Last", Said);
        }

        [Fact]
        public void WaitsFollowTheShipTheRecyclerAndTheSpawns()
        {
            var emptied = Step("Emptied", null);
            emptied.StepInOnCondition = true;
            emptied.gameObject.AddComponent<EmptyAmmoOneTime>();
            var recycled = Step("Recycled", emptied);
            recycled.StepOutOnCondition = true;
            recycled.gameObject.AddComponent<WaitForScrapsRecycled>();
            var docked = Step("Docked", recycled, true);
            docked.StepOutOnCondition = true;
            docked.gameObject.AddComponent<WaitForConnectToBase>();
            // A second chain, also active from the start; it is checked last to show that it runs
            // alongside the first.
            var cleared = Step("Cleared", null, true);
            cleared.StepInOnCondition = true;
            cleared.gameObject.AddComponent<WaitForEnnemiesDead>();
            _game.Open();

            Assert.Equal("Docked", Said);
            // Docking satisfies WaitForConnectToBase, and one frame is enough to move on to
            // Recycled.
            _game.Dock();
            Host.RunFrames(1);
            Assert.Equal("Recycled", Said);
            Host.RunFrames(1);
            // A single scrap reaching the ship is not expected to end Recycled.
            Host.Trigger(Object.Instantiate(_game.Scrap), _game.Ship.gameObject);
            Host.RunFrames(2);
            Assert.Equal("Recycled", Said);
            // The twenty recycler shots are expected both to end Recycled and to let Emptied step
            // in, with no frame run in between.
            for (var i = 0; i < 20; i++)
            {
                _game.Recycler.Shoot();
            }
            Assert.Equal("Emptied", Said);
            // Cleared still holds its wait; one enemy announced and spawned is then expected to
            // let it step in after a frame.
            Assert.False(cleared.GetComponent<WaitForEnnemiesDead>() == null);
            _game.Spawns.EnemyWaitingToSpawn();
            _game.Spawns.EnemySpawned();
            Host.RunFrames(1);
            Assert.Equal("Cleared", Said);
        }

        [Fact]
        public void WorkStepsChangeTheLevelAsTheStepStarts()
        {
            // The work components on the Work step act as soon as it starts at open. After the 0.5
            // second WaitTime, Hold starts with its spawner components.
            var retry = Build.Child(_game.Root, "Retry");
            var target = Build.Child(_game.Root, "Target");
            target.SetActive(false);
            var hold = Step("Hold", null);
            hold.gameObject.AddComponent<StartOrStopSpawners>();
            hold.gameObject.AddComponent<CheatSpawners>().How = CheatSpawners.CheatType.Cheat;
            var step = Step("Work", hold, true);
            step.StepOutOnCondition = true;
            var wait = step.gameObject.AddComponent<WaitTime>();
            wait.TimeToWait = 0.5f;
            wait.SendStepOutVerified = true;
            step.gameObject.AddComponent<DeactivateVacuumer>();
            var egp = step.gameObject.AddComponent<OverrideEGP>();
            egp.RetryButton = retry;
            egp.BackButton = Build.Child(_game.Root, "Back");
            step.gameObject.AddComponent<ActivateObject>().Target = target;
            step.gameObject.AddComponent<SetInfiniteAmmo>();
            step.gameObject.AddComponent<SetSpawnersLevel>().LevelName = "main_wall_1";
            _game.Open();

            Assert.False(_game.Gravity.enabled);
            Assert.False(retry.activeSelf);
            Assert.True(target.activeSelf);
            Assert.True(UI.Navigation.LoadWeaponsOnMenuLoad);
            // 11 seconds under Hold: no enemy is expected to spawn.
            Host.RunSeconds(11f);
            Assert.Equal("Hold", Said);
            Assert.Equal(0, Enemies.Enemy.NbEnemiesAlive);
            // With SetInfiniteAmmo, 30 shots still leave the recycler at 20 ammo.
            for (var i = 0; i < 30; i++)
            {
                _game.Recycler.Shoot();
            }
            Assert.Equal(20, _game.Recycler.Ammo);
            // Once spawns resume, the main_wall_1 spawner level is expected to bring five enemies
            // within 11 seconds.
            _game.Spawns.RequestSpawnResume();
            Host.RunSeconds(11f);
            Assert.Equal(5, Enemies.Enemy.NbEnemiesAlive);
            // Every enemy is killed with exactly its own hit points; the end game panel must still
            // stay inactive afterwards.
            foreach (var enemy in _game.LivingEnemies)
            {
                enemy.Touched(enemy.HitPoints);
            }
            Host.RunFrames(2);
            Assert.False(_game.EndGame.gameObject.activeSelf);
        }

        [Fact]
        public void AOneTimeObjectRunsOnceAndTakesItsChainAwayAfter()
        {
            // The first pass shows First and keeps the chain; after the save and reset, the second
            // pass expects no text and both steps destroyed within a frame.
            for (var run = 0; run < 2; run++)
            {
                var next = Step("Next", null);
                var once = Build.Add<OneTime>(_game.Root, "First");
                once.TutorialKey = "tuto_once";
                var first = once.gameObject.AddComponent<TutorialStep>();
                first.TutoPanel = _panel;
                first.TextToSay = "First";
                first.NextStep = next;
                first.StepOutOnCondition = true;
                _game.Open();
                Assert.Equal(run == 0 ? "First" : string.Empty, Said);
                Host.RunFrames(1);
                // Destroyed Unity objects compare equal to null, so this checks destruction: both
                // must exist on the first pass and be gone on the second.
                Assert.Equal(run == 0, next != null && first != null);
                // Saving before the reset keeps the played "tuto_once" key for the second pass.
                PlayerPrefs.Save();
                Host.Reset();
                NewScene();
            }
        }

        [Fact]
        public void TheLevelIntroAndTheMessagesShowTheirTexts()
        {
            // The selected wall and level feed the intro, which is expected to read "MAIN WALL /
            // LEVEL 2" and the name Swarm for main_wall_2.
            UI.MainMenu.WallSelector.SelectedWall = "MAIN WALL";
            var intro = Build.Add<LevelIntroPanel>(_game.Root, "Intro");
            intro.gameObject.AddComponent<Animator>();
            intro.LevelInfoText = Build.Add<Text>(intro.gameObject, "Info");
            intro.LevelNameText = Build.Add<Text>(intro.gameObject, "Name");
            var box = Build.Add<InGameMessage>(_game.Root, "Messages");
            // Each message is expected to show for ShownTime, 1 second, after its own Wait.
            box.ShownTime = 1f;
            box.MessageBox = Build.Child(box.gameObject, "Box");
            Build.Add<Text>(box.MessageBox, "Text");
            var messages = Build.Add<DisplayMessages>(_game.Root, "Script");
            messages.Messages = new[] { new DisplayMessages.Message { Wait = 0.5f, Text = "Hello" }, new DisplayMessages.Message { Wait = 0.5f, Text = "Bye" } };
            var after = 0;
            messages.After = () => after++;
            var row = Build.Add<ImageRow>(_game.Root, "Row");
            row.ImageContainers = new[] { Build.Add<Image>(row.gameObject, "A"), Build.Add<Image>(row.gameObject, "B") };
            UI.MainMenu.LevelSelector.SelectedLevel = "main_wall_2";
            _game.Open();

            Assert.Equal("MAIN WALL / LEVEL 2", intro.LevelInfoText.text);
            Assert.Equal("Swarm", intro.LevelNameText.text);
            // 0.6 seconds is past Hello's 0.5 second wait.
            Host.RunSeconds(0.6f);
            Assert.True(box.MessageBox.activeSelf);
            Assert.Equal("Hello", box.MessageBox.GetComponentInChildren<Text>().text);
            // At 2.2 seconds, Hello (shown from 0.5 to 1.5) has given way to Bye, which is
            // expected up from 2.0 seconds.
            Host.RunSeconds(1.6f);
            Assert.Equal("Bye", box.MessageBox.GetComponentInChildren<Text>().text);
            // At 3.2 seconds Bye's second is over; After must have run exactly once.
            Host.RunSeconds(1f);
            Assert.False(box.MessageBox.activeSelf);
            Assert.Equal(1, after);

            // One sprite for two slots: the first slot gets it and the unused slot is expected to
            // be hidden.
            row.SetImages(new[] { Build.Named<Sprite>("one") }, false);
            Assert.Equal("one", row.ImageContainers[0].sprite.name);
            Assert.False(row.ImageContainers[1].gameObject.activeSelf);
        }
    }
}
