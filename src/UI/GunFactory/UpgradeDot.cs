/*
 * Represents one selectable upgrade dot, whose upgrade and icon come from its public fields.
 * Reload shows level progress as Level out of TotalLevels on its child gauge. ValueChanged
 * forwards the toggle value, together with this GameObject, to UpgradeDotClicked.
 */
using Player;
using UnityEngine;

namespace UI.GunFactory
{
    public class UpgradeDot : MonoBehaviour
    {
        public Upgrade Id;
        public Sprite Icon;
        
        private CompletionJauge _completionGauge;

        public delegate void UpgradeDotClickHandler(GameObject navigationItem, Upgrade upgrade, bool enabled);

        public event UpgradeDotClickHandler UpgradeDotClicked = (_, __, ___) => { };

        private void Awake()
        {
            _completionGauge = GetComponentInChildren<CompletionJauge>();
        }

        public void Reload(UpgradeData upgrade)
        {
            _completionGauge.SetupCompletion(new CompletionJauge.Advancement{
                Current = upgrade.Level,
                Total = upgrade.TotalLevels
            });
        }

        public void ValueChanged(bool isOn)
        {
            // UiUpgrades shows the description panel when isOn is true and hides it otherwise.
            UpgradeDotClicked(gameObject, Id, isOn);
        }
    }
}
