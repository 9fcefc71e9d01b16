/*
 * Drives the main menu through MenuScene and Host. It checks wall and level selection, the locks
 * and medals that follow saved progression, narration on the first menu visit, Escape handling,
 * deferred opening of the gun factory panel, and two layout helpers. Tests that need progression
 * write Story.ProgressionFile before opening the scene, so the menu reads it on Open. Selection
 * results are read back from static fields on WallSelector and LevelSelector, which keep the
 * choice across the scene change that the Defend button triggers.
 */
using Init.Story;
using UI;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        [Fact]
        public void ChoosingAWallThenALevelThenDefendingStartsThatLevel()
        {
            var menu = new MenuScene().Open();

            // With no saved progression only the first wall is shown. Of its three levels the
            // first is playable, while the second stays boss-locked with the "locked" medal
            // sprite.
            Assert.True(menu.Walls[0].gameObject.activeSelf);
            Assert.False(menu.Walls[1].gameObject.activeSelf);
            var levels = menu.Levels(0);
            Assert.Equal(3, levels.Length);
            Assert.Equal(LevelSelector.InteractionState.UNCOMPLETE_PLAYABLE, levels[0].LevelInteractionState);
            Assert.Equal(LevelSelector.InteractionState.UNCOMPLETE_LOCKED_BY_BOSS, levels[1].LevelInteractionState);
            Assert.Equal("locked", levels[1].Medal.sprite.name);

            // The toggle is switched off and back on so that a change event fires, even though the
            // first wall already starts selected.
            menu.Walls[0].LeToggle.isOn = false;
            menu.Walls[0].LeToggle.isOn = true;
            levels[0].GetComponentInChildren<UnityEngine.UI.Toggle>().isOn = true;
            // Invoking onClick directly stands in for a player click. The game scene is then
            // expected to be active, with the chosen wall, level, scene name and background
            // texture left in the selector statics.
            menu.Defend.onClick.Invoke();

            Assert.Equal(Navigation.N_Game, SceneManager.GetActiveScene().name);
            Assert.Equal("MAIN WALL", WallSelector.SelectedWall);
            Assert.Equal("main_wall_1", LevelSelector.SelectedLevel);
            Assert.Equal(Navigation.N_Game, WallSelector.SelectedScene);
            Assert.Equal("main wall background", WallSelector.LevelBackgroundTexture);
        }

        [Fact]
        public void TheNextLevelOpensOnceTheFirstHasAMedal()
        {
            // A bronze medal on w1d1 is the only progress written, so the expectations below show
            // what a single medal opens up.
            System.IO.File.WriteAllText(Story.ProgressionFile, "{\"version\": 1, \"gemsCollected\": 10, \"metalCollected\": 0, \"w1d1\": \"BRONZE\"}");
            var menu = new MenuScene().Open();

            var levels = menu.Levels(0);
            Assert.Equal(LevelSelector.InteractionState.COMPLETE_PLAYABLE, levels[0].LevelInteractionState);
            Assert.Equal("bronze", levels[0].Medal.sprite.name);
            Assert.Equal(LevelSelector.InteractionState.UNCOMPLETE_PLAYABLE, levels[1].LevelInteractionState);
            // The menu preselects the first uncompleted playable level, here the second, while the
            // third stays boss-locked. The wall gauge is expected at exactly half.
            Assert.Equal("main_wall_2", LevelSelector.SelectedLevel);
            Assert.Equal(LevelSelector.InteractionState.UNCOMPLETE_LOCKED_BY_BOSS, levels[2].LevelInteractionState);
            Assert.Equal(0.5f, menu.Walls[0].CompletionGauge.fillAmount);
            Assert.False(menu.Walls[0].NewWallArrow.activeSelf);
        }

        [Fact]
        public void TheFirstTripToTheMenuShowsTheUnseenNarrationOnce()
        {
            var menu = new MenuScene().Open();
            // Selecting main_wall_1 before SetNarrationScene makes the unseen chapter1 narration
            // the pending scene, so the next LoadMenu goes there instead of to the menu.
            LevelSelector.SelectedLevel = "main_wall_1";
            menu.Story.SetNarrationScene();

            menu.Navigation.LoadMenu();
            Assert.Equal("chapter1", SceneManager.GetActiveScene().name);

            // Opening and loading the menu a second time lands on the menu itself, because the
            // narration counts as seen after being shown once.
            menu = new MenuScene().Open();
            menu.Navigation.LoadMenu();
            Assert.Equal(Navigation.N_Menu, SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void EscapeClosesTheDialogThenThePanelThenAsksToQuit()
        {
            var menu = new MenuScene().Open();
            menu.Selector.ShowGunFactory();
            Assert.True(menu.Selector.GunFactory.IsVisible);

            // Each Escape is followed by one frame so that the key is read in an Update. The first
            // press only hides the open gun factory panel.
            Host.PressKey(KeyCode.Escape);
            Host.RunFrames(1);
            Assert.False(menu.Selector.GunFactory.IsVisible);

            Host.PressKey(KeyCode.Escape);
            Host.RunFrames(1);
            Assert.True(menu.ConfirmBox.gameObject.activeSelf);
            Assert.Equal("Leave the battlefield?", menu.ConfirmBox.PromptLabel.text);

            // A third Escape dismisses the quit prompt, and QuitRequested staying false shows that
            // dismissing it does not quit.
            Host.PressKey(KeyCode.Escape);
            Host.RunFrames(1);
            Assert.False(menu.ConfirmBox.gameObject.activeSelf);
            Assert.False(Application.QuitRequested);
        }

        [Fact]
        public void TheMenuOpensOnceOnThePanelTheNavigationAskedFor()
        {
            // Calling LoadWeapons from a first menu leaves a request for the next menu load to
            // open the gun factory on its weapons tab.
            new MenuScene().Open().Navigation.LoadWeapons();
            var menu = new MenuScene();
            // The gun factory is attached to the second scene after its selector and assigned
            // before Open, so this panel serves the request. Afterwards the flag is cleared and
            // the opening is counted once.
            var gunFactory = Build.Child(menu.Root, "GunFactoryAfterTheSelector", true).AddComponent<MenuSimplePositioner>();
            gunFactory.MenuCanvasTransform = (RectTransform)menu.Root.transform;
            menu.Selector.GunFactory = gunFactory;
            menu.Open();

            Assert.True(menu.Selector.GunFactory.IsVisible);
            Assert.True(menu.GunFactoryMenu.WeaponsToggle.isOn);
            Assert.False(Navigation.LoadGunFactoryOnMenuLoad);
            Assert.Equal(1, Stats.Instance.GetGunFacOpeningCount(false));
        }

        [Fact]
        public void MenuItemsFollowTheProgression()
        {
            RequireLevelsCompleted second = null;
            UnityEngine.UI.Image allGold = null;
            UI.DisplayMetalAmount metal = null;
            IncreaseNumberLabel fixedNumber = null;
            // The callback adds extra components to the root before Open, so they start with the
            // progression already loaded.
            var menu = new MenuScene(root =>
            {
                fixedNumber = Build.Add<UnityEngine.UI.Text>(root, "FixedNumber").gameObject.AddComponent<IncreaseNumberLabel>();
                fixedNumber.FromValue = fixedNumber.ToValue = 5;
                second = Build.Add<RequireLevelsCompleted>(root, "SecondWallOnly");
                second.RequiredLevelIds = new[] { "w1d1", "w1d2" };
                allGold = Build.Add<UnityEngine.UI.Image>(root, "AllGold");
                allGold.gameObject.AddComponent<AllGoldImageActivator>();
                metal = Build.Add<UI.DisplayMetalAmount>(root, "Metal");
                metal.AvailableMetalText = Build.Add<UnityEngine.UI.Text>(metal.gameObject, "Available");
                metal.MaxMetalText = Build.Add<UnityEngine.UI.Text>(metal.gameObject, "Max");
            }).Open();

            // With no progression the second-wall-only object is hidden, the all-gold image is
            // disabled, and metal reads 0 against a 500 cap. The fixed label shows 5 because its
            // start and end values are equal.
            Assert.False(second.gameObject.activeSelf);
            Assert.False(allGold.enabled);
            Assert.Equal("0/", metal.AvailableMetalText.text);
            Assert.Equal("500", metal.MaxMetalText.text);
            Assert.Equal("5", fixedNumber.GetComponent<UnityEngine.UI.Text>().text);

            // Raising metal and unlocking MetalStorage updates both labels without reopening the
            // menu, and the cap goes from 500 to 1000.
            menu.Story.MetalAvailable = 120;
            menu.Story.Unlock(Player.Upgrade.MetalStorage);
            Assert.Equal("120/", metal.AvailableMetalText.text);
            Assert.Equal("1000", metal.MaxMetalText.text);
        }

        [Fact]
        public void TheGridFitsItsColumnsToTheWidthAndGrowsWithItsRows()
        {
            var content = Build.Root("Content", true);
            ((RectTransform)content.transform).sizeDelta = new Vector2(500f, 100f);
            var grid = content.AddComponent<UnityEngine.UI.GridLayoutGroup>();
            grid.constraint = UnityEngine.UI.GridLayoutGroup.Constraint.FixedColumnCount;
            grid.constraintCount = 3;
            grid.padding = new RectOffset(10, 10, 5, 5);
            grid.spacing = new Vector2(15f, 10f);
            content.AddComponent<Common.GridLayoutExpender>().CellAspectRatio = 1.2f;
            for (var i = 0; i < 7; i++)
            {
                Build.Child(content, "Cell" + i, true);
            }

            content.SetActive(true);
            Host.RunFrames(1);

            // A width of 500 minus 10+10 padding and two 15 gaps leaves 450, so each of the three
            // columns is 150 wide and, at aspect 1.2, 180 tall.
            Assert.Equal(new Vector2(150f, 180f), grid.cellSize);
            // Seven cells in three columns make three rows: 3×180 plus two 10 row gaps plus 5+5
            // padding gives 570.
            Assert.Equal(180f * 3 + 10f * 2 + 10f, ((RectTransform)content.transform).rect.height);
        }

        [Fact]
        public void KeyboardSelectionScrollsTheLevelListSmoothlyToTheSelectedRow()
        {
            var scroll = Build.Root("Scroll", true);
            var area = scroll.AddComponent<UnityEngine.UI.ScrollRect>();
            var smoother = scroll.AddComponent<LevelIconScrollSmoother>();
            smoother.Speed = 10f;
            var icon = Build.Child(scroll, "Icon", true).AddComponent<LevelIconAutoScroll>();
            icon.ScrollArea = area;
            icon.Smoother = smoother;
            icon.LineNormalizedHeight = 0.2f;
            icon.LineNumberFromBottom = 1f;
            icon.LineNumberFromTop = 2f;
            scroll.SetActive(true);
            Host.RunFrames(1);

            // Keyboard navigation reaches the icon by selecting it through the EventSystem. The
            // smoother's target is set at once, and the scroll position catches up over time.
            UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(icon.gameObject);
            Assert.Equal(0.2f, smoother.NormalizedTarget);
            Host.RunSeconds(2f);
            // After two seconds at speed 10 the scroll position is expected to have reached the
            // target to two decimal places.
            Assert.Equal(0.2f, area.verticalNormalizedPosition, 2);
        }
    }
}
