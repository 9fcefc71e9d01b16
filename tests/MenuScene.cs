/*
 * Builds the main menu as plain objects under one root canvas, so tests can open it and drive its
 * parts directly. It makes the navigation and two walls, each with its own level panel, and wires
 * those into the story. It then builds the gun factory with three tabs and the menu selector over
 * the gun factory and rewards panels. The level and boss icon prefabs are made once and shared by
 * both walls' panels. Nothing runs until Open activates the root.
 */
using System.Linq;
using UI;
using UI.GunFactory;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;
using Navigation = UI.Navigation;

namespace Tests
{
    /// <summary>The main menu scene: its story, the wall dots with their level panels, the defend
    /// button, and the menu selector with the gun factory and the rewards panels.</summary>
    internal class MenuScene
    {
        public readonly GameObject Root;
        public readonly Navigation Navigation;
        public readonly InMenuStory Story;
        public readonly WallSelector[] Walls;
        public readonly Button Defend;
        public readonly MenuSelector Selector;
        public readonly GunFactoryMenu GunFactoryMenu;
        public readonly ConfirmBox ConfirmBox;

        /// <summary>The objects that come first in the scene are made by <paramref name="first"/>.</summary>
        public MenuScene(System.Action<GameObject> first = null)
        {
            // The menu scene is loaded first, so the objects built next belong to it.
            UnityEngine.SceneManagement.SceneManager.LoadScene(Navigation.N_Menu);
            Root = Build.Root("MainMenu", true);
            first?.Invoke(Root);
            Navigation = Build.Add<Navigation>(Root, "Navigation");
            var levelIcon = LevelIcon(false);
            var bossIcon = LevelIcon(true);

            var wallToggles = Build.Add<ToggleGroup>(Root, "Walls");
            var levelToggles = Build.Add<ToggleGroup>(Root, "Levels");
            levelToggles.gameObject.AddComponent<Animator>();
            Defend = Build.Add<Button>(Root, "Defend");
            Defend.gameObject.AddComponent<Animator>();
            // A persistent listener makes the Defend button start play through the navigation.
            Defend.onClick.AddPersistentListener(Navigation.Play);

            // Each wall name yields a wall selector toggled within the wall group, plus a level
            // panel in the level group. The background texture is named from the lower-cased wall
            // name.
            Walls = new[] { "MAIN WALL", "PIPES WALL" }.Select(wallName =>
            {
                var wall = Build.Add<WallSelector>(wallToggles.gameObject, wallName);
                wall.LevelBackground = Build.Named<Texture2D>(wallName.ToLower() + " background");
                wall.NewWallArrow = Build.Child(wall.gameObject, "NewWallArrow");
                wall.WallImage = Build.Add<Image>(wall.gameObject, "Image");
                wall.CompletionGauge = Build.Add<Image>(wall.gameObject, "Gauge");
                wall.LeToggle = wall.gameObject.AddComponent<Toggle>();
                wall.LeToggle.group = wallToggles;
                wall.LeToggle.onValueChanged.AddPersistentListener(wall.OnSelectionChanged);

                var panel = Build.Add<LevelSelectionPanel>(levelToggles.gameObject, wallName + " levels");
                panel.LevelIconPrefab = levelIcon;
                panel.BossIconPrefab = bossIcon;
                panel.Content = Build.Child(panel.gameObject, "Content", true);
                var grid = panel.Content.AddComponent<GridLayoutGroup>();
                grid.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
                // Three columns in the grid match NbIconPerLine below, so the panel's layout and
                // its navigation agree on row length.
                grid.constraintCount = 3;
                panel.Content.AddComponent<Common.GridLayoutExpender>().CellAspectRatio = 1f;
                panel.UITextName = Build.Add<Text>(panel.gameObject, "Name");
                panel.NbIconPerLine = 3;
                // Navigation enters a level panel from its wall toggle and leaves it towards
                // Defend.
                panel.IncomingNavigationItems = new Selectable[] { wall.LeToggle };
                panel.OutcomingNavigationItem = Defend;
                wall.LevelSelectionPanel = panel;
                return wall;
            }).ToArray();

            // The story is created after the walls and toggle groups, since it is handed all of
            // them.
            Story = Build.Add<InMenuStory>(Root, "Story");
            Story.Dots = Walls;
            Story.WallToggles = wallToggles;
            Story.LevelToggles = levelToggles;
            Story.LevelPanelAnimator = levelToggles.GetComponent<Animator>();
            Story.DefendButtonAnimator = Defend.GetComponent<Animator>();

            var canvas = (RectTransform)Root.transform;
            ConfirmBox = Build.ConfirmBox(Root);

            // GunFactoryMenu must be assigned before the Tab calls, because Tab parents each tab
            // under its game object.
            GunFactoryMenu = Build.Add<GunFactoryMenu>(Root, "GunFactory");
            GunFactoryMenu.Positioner = GunFactoryMenu.gameObject.AddComponent<MenuMultiPositioner>();
            GunFactoryMenu.Positioner.MenuCanvasTransform = canvas;
            GunFactoryMenu.Positioner.AnimTime = 0.5f;
            GunFactoryMenu.UpgradesMenu = Tab(0);
            GunFactoryMenu.WeaponsMenu = Tab(1);
            GunFactoryMenu.ShopMenu = Tab(2);
            // The elements are listed in the same order as their StartIndex values 0, 1 and 2.
            GunFactoryMenu.Positioner.MenuElements = new[] { GunFactoryMenu.UpgradesMenu, GunFactoryMenu.WeaponsMenu, GunFactoryMenu.ShopMenu };
            GunFactoryMenu.WeaponsMenuSwap = Panel("WeaponsList");
            GunFactoryMenu.EquipWeaponMenuSwap = Panel("EquipWeapon");
            GunFactoryMenu.UpgradesToggle = Build.Add<Toggle>(GunFactoryMenu.gameObject, "UpgradesTab");
            GunFactoryMenu.WeaponsToggle = Build.Add<Toggle>(GunFactoryMenu.gameObject, "WeaponsTab");
            GunFactoryMenu.ShopToggle = Build.Add<Toggle>(GunFactoryMenu.gameObject, "ShopTab");

            var gunFactoryPanel = Panel("GunFactoryPanel");
            var rewardsPanel = Panel("RewardsPanel");
            Selector = Build.Add<MenuSelector>(Root, "MenuSelector");
            Selector.Navigation = Navigation;
            Selector.ConfirmBox = ConfirmBox;
            Selector.GunFacMenu = GunFactoryMenu;
            Selector.GunFactory = gunFactoryPanel;
            Selector.Rewards = rewardsPanel;
            Selector.GunFacDefaultNavigationItem = GunFactoryMenu.UpgradesToggle.gameObject;
            Selector.MainMenuDefaultNavigationItem = Defend.gameObject;
            // The root gets a RectMask2D, which the selector uses as its UI mask.
            Selector.UiMask = Root.AddComponent<RectMask2D>();
        }

        /// <summary>Activates the scene and runs its first frames.</summary>
        public MenuScene Open()
        {
            Root.SetActive(true);
            Host.RunFrames(2);
            return this;
        }

        /// <summary>
        /// Inactive icons are included, so the result also holds levels whose icons are hidden.
        /// </summary>
        public LevelSelector[] Levels(int wall) => Walls[wall].LevelSelectionPanel.Content.GetComponentsInChildren<LevelSelector>(true);

        /// <summary>
        /// Each panel is positioned on the root canvas with the same 0.5-second animation time as
        /// the gun factory's positioner.
        /// </summary>
        private MenuSimplePositioner Panel(string name)
        {
            var panel = Build.Child(Root, name, true).AddComponent<MenuSimplePositioner>();
            panel.MenuCanvasTransform = (RectTransform)Root.transform;
            panel.AnimTime = 0.5f;
            return panel;
        }

        private MenuPositionedElement Tab(int index)
        {
            var tab = Build.Child(GunFactoryMenu.gameObject, "Tab" + index, true).AddComponent<MenuPositionedElement>();
            tab.StartIndex = index;
            return tab;
        }

        /// <summary>
        /// Every icon has all five medal sprites and a toggle that reports selection changes to the
        /// selector. Only regular level icons get a Number text; the result is registered as a
        /// prefab.
        /// </summary>
        private static GameObject LevelIcon(bool boss)
        {
            var icon = Build.Root(boss ? "BossIcon" : "LevelIcon", true);
            var selector = icon.AddComponent<LevelSelector>();
            selector.Medals = icon.AddComponent<MedalPack>();
            selector.Medals.GoldMedal = Build.Named<Sprite>("gold");
            selector.Medals.SilverMedal = Build.Named<Sprite>("silver");
            selector.Medals.BronzeMedal = Build.Named<Sprite>("bronze");
            selector.Medals.UncompleteMedal = Build.Named<Sprite>("uncomplete");
            selector.Medals.LockedMedal = Build.Named<Sprite>("locked");
            var toggle = Build.Add<Toggle>(icon, "Toggle");
            toggle.onValueChanged.AddPersistentListener(selector.OnSelectionChanged);
            selector.Medal = Build.Add<Image>(icon, "Medal");
            if (!boss)
            {
                Build.Add<Text>(icon, "Number");
            }
            return Host.Prefab(icon);
        }
    }
}
