/*
 * Buy button that trades gems for metal. Once the story data is loaded, it refreshes its label and
 * enables or disables itself whenever metal or an upgrade changes. A click shows either a
 * not-enough-gems notice or a yes/no prompt, and confirming deducts the gem cost, adds the metal
 * and saves. Subclasses decide how much metal is offered and whether it can be bought; the gem
 * price comes from a rate tiered by that amount.
 */
using UnityEngine;
using UnityEngine.UI;
using UI.MainMenu;
using UI.GunFactory;

namespace IAP {
    public abstract class GemIAPMetalValue : MonoBehaviour
    {
        /// <summary>
        /// Metal per gem: 150 up to 100 metal, 175 up to 1000, and 200 above that.
        /// </summary>
        private const int MetalPerGemsForLessOrExactly100 = 150;
        private const int MetalPerGemsForLessOrExactly1000 = 175;
        private const int MetalPerGemsForMoreThan1000 = 200;
        public Text GemCostText;
        public Image GemIcon;
        public Text MetalValueText;

        public ConfirmBox ConfirmBox;

        private Button _button;

        protected abstract int MetalAmount();
        protected abstract bool CanPurchase();
        protected abstract string MetalAmountText();

        void Start()
        {
            _button = GetComponent<Button>();
            // The handlers depend on story data, so Init waits for StoryLoaded when that data
            // isn't ready yet.
            if (global::Init.Story.Story.Instance.IsStoryLoaded)
            {
                Init();
            }
            else
            {
                global::Init.Story.Story.StoryLoaded += Init;
            }
        }

        void Init()
        {
            global::Init.Story.Story.Instance.MetalUpdated += Refresh;
            InMenuStory.Instance.UpgradeUpdated += (Player.Upgrade upgrade) => Refresh();
            Refresh();
        }

        void Refresh()
        {
            var canPurchase = CanPurchase();
            GemCostText.text = string.Format("{0}", GemCost());
            GemCostText.color = (canPurchase ? Color.black : new Color(0.2f, 0.2f, 0.2f, 1.0f));
            _button.interactable = canPurchase;
            MetalValueText.text = MetalAmountText();
        }


        int MetalPerGem()
        {
            return (MetalAmount() > 1000 ? MetalPerGemsForMoreThan1000 :
                    MetalAmount() > 100 ? MetalPerGemsForLessOrExactly1000 : MetalPerGemsForLessOrExactly100);
        }

        int GemCost()
        {
            // 500 metal uses 175 per gem, so 500 / 175 = 2.86 rounds up to 3 gems; 100 metal costs
            // 1 gem.
            return Mathf.CeilToInt((float)MetalAmount() / (float)MetalPerGem());
        }

        protected int MetalToFull()
        {
            // Room left in storage: the MetalStorage upgrade's current value minus the metal held.
            var upgrades = new Player.Upgrades(global::Init.Story.Story.Instance.StoryJson(), global::Init.Story.Story.Instance.Progression);
            var value = (int)upgrades.CurrentValue(Player.Upgrade.MetalStorage);
            var toAdd = value - global::Init.Story.Story.Instance.MetalAvailable;
            return toAdd;
        }

        public void OnBuyClickedFromUi()
        {
            PopupConfirmMetalSale();
        }

		void PopupConfirmMetalSale() {
			if (InMenuStory.Instance.GemsAvailable < GemCost()) {
				PopupNoGems();
				return;
			}
			var message = string.Format("You are about to purchase {0} metal for {1} gems", MetalAmount(), GemCost());
			ConfirmBox.PromptYesNo = message;
			ConfirmBox.OnConfirm += OnPurchaseConfirmed;
			ConfirmBox.gameObject.SetActive(true);
		}

		void OnPurchaseConfirmed() {
			global::Init.Story.Story.Instance.GemsAvailable -= GemCost();
			// GemCost and MetalAmount are both read before MetalAvailable grows, so the
			// full-storage variant charges for and adds the room measured before the sale.
			global::Init.Story.Story.Instance.MetalAvailable += MetalAmount();
			AudioController.Play("EGP_Reward Coin Signal 06_mono");
			global::Init.Story.Story.Instance.Save();
		}

		void PopupNoGems() {
			AudioController.Play("menu_no_buy");
			ConfirmBox.PromptCloseOnly = string.Format("Not enough gems to complete purchase");
			ConfirmBox.gameObject.SetActive(true);
		}

        void OnDestroy()
        {
            global::Init.Story.Story.StoryLoaded -= Init;
        }
    }

    public class GemIAPConstantMetalValue : GemIAPMetalValue
    {
        public int MetalValue;

        protected override int MetalAmount()
        {
            return MetalValue;
        }

        protected override bool CanPurchase()
        {
            // Offered only while the fixed amount still fits in the remaining storage.
            return MetalToFull() >= MetalValue;
        }

        protected override string MetalAmountText()
        {
            return MetalAmount().ToString();
        }
    }

    /// <summary>
    /// Offers exactly the room left in storage; nothing can be bought when storage is full.
    /// </summary>
    public class GemIAPFullMetalValue : GemIAPMetalValue
    {
        protected override int MetalAmount()
        {
            return MetalToFull();
        }

        protected override bool CanPurchase()
        {
            return MetalAmount() > 0;
        }

        protected override string MetalAmountText()
        {
            return ("FULL: " + MetalAmount());
        }
    }
}
