using System;
using UnityEngine;
using UnityEngine.UI;

namespace Marks.RewardMenu
{
    /// <summary>
    /// Details of one mark's reward, with the button that collects it once it is ready.
    /// </summary>
    public class RewardDescriptionPanel : MonoBehaviour
    {
        public event Action PanelClosed = () => { };
        public event Action<MarkData> RewardCollected = markData => { };

        public Text Name;
        public Text Description;
        public Text Amount;
        public Text RewardAmount;
        public Image Icon;
        public Image RewardImage;
        public Button CollectButton;

        private MarkData _markData;

        public void Refresh(MarkData markData)
        {
            _markData = markData;
            Name.text = markData.Name.ToUpper();
            Description.text = markData.LongDescription;
            Icon.sprite = markData.Icon;
            Amount.text = Reward.AmountText(markData);
            RewardAmount.text = Reward.RewardText(markData);
            RewardImage.sprite = Reward.RewardIcon(markData);
            CollectButton.interactable = Reward.Ready(markData);
        }

        /// <summary>
        /// A reward not ready, or already collected, is not collected again.
        /// </summary>
        public void Collect()
        {
            if (_markData == null || !Reward.Ready(_markData))
            {
                return;
            }
            RewardCollected(_markData);
        }

        public void Close()
        {
            gameObject.SetActive(false);
            PanelClosed();
        }
    }
}
