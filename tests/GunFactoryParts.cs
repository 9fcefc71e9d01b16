/*
 * Builds the two gun factory tabs that menu tests drive. UpgradesTab creates one dot per upgrade
 * passed in, plus a research panel made of a confirm box, description, buy and upgrading views. It
 * also adds a tab button whose AnyItemAvailable is linked to the UiUpgrades component. WeaponsTab
 * fills the menu's existing weapon list with one icon per weapon name and turns the equip swap
 * object into an EquippedWeaponPanel. Both classes offer lookups (Dot, Buy, Upgrading, Icon,
 * Equipped) that tests use after the menu opens.
 */
using System.Collections.Generic;
using System.Linq;
using Player;
using Player.BigGuns;
using Player.SpecialAbilities;
using UI;
using UI.GunFactory;
using UnityEngine;
using UnityEngine.UI;

namespace Tests
{
    /// <summary>The gun factory's upgrade research tab as the menu scene holds it.</summary>
    internal class UpgradesTab
    {
        public readonly UiUpgrades Upgrades;
        public readonly UpgradesParentPanel Panel;
        public readonly ConfirmBox ConfirmBox;
        public readonly AnyItemAvailable AnyAvailable;
        /// <summary>
        /// Keyed by upgrade; passing the same upgrade twice creates two dots but keeps only the
        /// last one here.
        /// </summary>
        private readonly Dictionary<Upgrade, UpgradeDot> _dots = new Dictionary<Upgrade, UpgradeDot>();

        public UpgradesTab(GameObject parent, params Upgrade[] upgrades)
        {
            var colors = Build.Add<YamgunColors>(parent, "Colors");
            colors.Metal = Color.white;
            colors.Gems = Color.black;
            var root = Build.Child(parent, "Upgrades", true);
            Upgrades = root.AddComponent<UiUpgrades>();
            Upgrades.TutoArrow = Build.Child(root, "TutoArrow");
            foreach (var upgrade in upgrades)
            {
                // Each dot is named by upgrade.ToString() and carries a completion gauge and an
                // ItemAvailable with its own notification icon.
                var dot = Build.Add<UpgradeDot>(root, upgrade.ToString());
                dot.Id = upgrade;
                Build.Add<Image>(dot.gameObject, "Gauge").gameObject.AddComponent<CompletionJauge>();
                Notification(Build.Add<ItemAvailable>(dot.gameObject, "Available").gameObject);
                _dots[upgrade] = dot;
            }

            Panel = Build.Add<UpgradesParentPanel>(root, "Panel");
            // The same confirm box is assigned to the panel and kept here, so tests can read its
            // prompt and answer it.
            ConfirmBox = Panel.ConfirmBox = Build.ConfirmBox(Panel.gameObject);
            var description = Panel.DescriptionPanel = Build.Add<DescriptionPanel>(Panel.gameObject, "Description");
            description.UpgradeName = Build.Add<Text>(description.gameObject, "Name");
            description.UpgradeDescription = Build.Add<Text>(description.gameObject, "Text");
            description.UpgradeIcon = Build.Add<Image>(description.gameObject, "Icon");
            var buy = Build.Add<BuyUpgradePanel>(description.gameObject, "Buy");
            buy.UpgradeLevel = Build.Add<Text>(buy.gameObject, "Level");
            buy.UpgradeCost = Build.Add<Text>(buy.gameObject, "Cost");
            buy.UpgradeTime = Build.Add<Text>(buy.gameObject, "Time");
            buy.MetalIcon = Build.Add<Image>(buy.gameObject, "Metal");
            buy.GemsIcon = Build.Add<Image>(buy.gameObject, "Gems");
            buy.BuyButton = Build.Add<Button>(buy.gameObject, "BuyButton").gameObject;
            Build.Add<Text>(buy.BuyButton, "Label");
            var upgrading = Build.Add<UpgradingPanel>(description.gameObject, "Upgrading");
            upgrading.UpgradeText = Build.Add<Text>(upgrading.gameObject, "State");
            upgrading.RemainingTimerText = Build.Add<Text>(upgrading.gameObject, "Remaining");
            upgrading.Gauge = Build.Add<Image>(upgrading.gameObject, "Gauge");
            upgrading.GaugeBorder = Build.Add<Image>(upgrading.gameObject, "Border");
            upgrading.ButtonInstallText = Build.Add<Text>(upgrading.gameObject, "Install");
            upgrading.ButtonInstallNowText = Build.Add<Text>(upgrading.gameObject, "InstallNow");
            upgrading.ButtonCostText = Build.Add<Text>(upgrading.gameObject, "Cost");
            upgrading.ButtonIcon = Build.Add<Image>(upgrading.gameObject, "Gem");
            var point = Build.Root("Point", true);
            point.AddComponent<Image>();
            // The point prefab is an Image-only root passed through Host.Prefab; the indicator's
            // children are later read back by name in tests.
            Build.Add<LevelPointIndicator>(description.gameObject, "Points").PointPrefab = Host.Prefab(point).GetComponent<Image>();

            // The tab button sits on the parent rather than under the Upgrades root, and gets a
            // notification icon of its own.
            AnyAvailable = Build.Add<AnyItemAvailable>(parent, "UpgradesTabButton");
            AnyAvailable.UiUpgradesHandler = Upgrades;
            Notification(AnyAvailable.gameObject);
        }

        public UpgradeDot Dot(Upgrade upgrade) => _dots[upgrade];
        /// <summary>
        /// GetComponentInChildren with true also searches inactive children, so the panel can be
        /// found while it is hidden.
        /// </summary>
        public BuyUpgradePanel Buy => Panel.DescriptionPanel.GetComponentInChildren<BuyUpgradePanel>(true);
        public UpgradingPanel Upgrading => Panel.DescriptionPanel.GetComponentInChildren<UpgradingPanel>(true);

        private static void Notification(GameObject parent)
        {
            var icon = Build.Add<NotificationIcon>(parent, "Notification");
            icon.NotifImage = icon.gameObject.AddComponent<Image>();
            // The three states get sprites named available, upgrading and ready, so tests can
            // assert the state from NotifImage.sprite.name.
            icon.ItemAvailable = Build.Named<Sprite>("available");
            icon.ItemUpgrading = Build.Named<Sprite>("upgrading");
            icon.ItemReady = Build.Named<Sprite>("ready");
        }
    }

    /// <summary>The gun factory's weapons tab, with one icon for each weapon named, and the equip panel.</summary>
    internal class WeaponsTab
    {
        public readonly EquippedWeaponPanel EquipPanel;
        private readonly GameObject _list;

        public WeaponsTab(MenuScene menu, params string[] weapons)
        {
            _list = menu.GunFactoryMenu.WeaponsMenuSwap.gameObject;
            _list.AddComponent<WeaponsUi>();
            foreach (var weapon in weapons)
            {
                // Each icon is named with the exact string passed, since Icon looks it up by that
                // name.
                var icon = Build.Child(_list, weapon, true);
                icon.AddComponent<Button>();
                icon.AddComponent<DisableHiddenWeapon>();
                var equippable = icon.AddComponent<EquippableWeapon>();
                // FullName is the lower-case name, so JAMMER becomes jammer, the title the equip
                // panel later shows.
                equippable.FullName = weapon.ToLower();
                Build.Add<Image>(icon, "Icon").sprite = Build.Named<Sprite>(weapon);
                // The Equipped child holds the icon's only MyToggle, which Equipped() reads.
                Build.Add<Image>(icon, "Equipped").gameObject.AddComponent<MyToggle>();
            }

            var panel = menu.GunFactoryMenu.EquipWeaponMenuSwap.gameObject;
            EquipPanel = panel.AddComponent<EquippedWeaponPanel>();
            EquipPanel.Title = Build.Add<Text>(panel, "Title");
            EquipPanel.EffectAnimator = Build.Add<Animator>(panel, "Effect");
            EquipPanel.WeaponIcon = Build.Add<Image>(panel, "Icon");
            EquipPanel.EquippedToggleBG = Build.Add<Image>(panel, "EquippedBG").gameObject.AddComponent<MyToggle>();
            EquipPanel.EquippedToggleSA = Build.Add<Image>(panel, "EquippedSA").gameObject.AddComponent<MyToggle>();
            EquipPanel.EquippedButton = Build.Add<Button>(panel, "Equipped");
            EquipPanel.EquipButton = Build.Add<Button>(panel, "Equip");
            EquipPanel.BigGunLineToggle = Build.Add<Toggle>(panel, "BigGunLine");
        }

        /// <summary>
        /// Searches only direct children of the list; Single throws if no icon, or more than one,
        /// has that name.
        /// </summary>
        public GameObject Icon(string weapon) => _list.transform.Cast<Transform>().Single(t => t.name == weapon).gameObject;
        public bool Equipped(string weapon) => Icon(weapon).GetComponentInChildren<MyToggle>().IsOn;
    }
}
