/*
 * Fills one reward row of the marks menu from a MarkData: name, progress toward the reward, gauge,
 * reward amount and icon, and a Ready animator flag. Initialize must be called before anything
 * else. Clicking opens the shared description panel; the row listens to that panel only while it
 * is open and refreshes after a collection.
 */
using Init.Story;
using Marks;
using UnityEngine;
using UnityEngine.UI;

namespace Marks.RewardMenu
{
    public class Reward : MonoBehaviour
    {
        public Text Name = null;

        public Text ShortDescription = null;

        public Text Amount = null;

        public Image Icon = null;

        public Image LevelIcon = null;

        public Image Gauge = null;

        public Text RewardAmount = null;

        public Image RewardImage = null;

        private MarkData _markData;

        private RewardDescriptionPanel _rewardDescriptionPanel;

        private Animator _animator;

        public void Initialize(MarkData data, RewardDescriptionPanel descriptionPanel)
        {
            _animator = GetComponent<Animator>();
            _markData = data;
            _rewardDescriptionPanel = descriptionPanel;
            Refresh();
        }

        private void Refresh()
        {
            Name.text = _markData.Name.ToUpper();
            ShortDescription.text = _markData.ShortDescription;
            Icon.sprite = _markData.Icon;
            LevelIcon.sprite = _markData.LevelIcon;
            LevelIcon.enabled = _markData.LevelIcon != null;
            Amount.text = AmountText(_markData);
            Gauge.fillAmount = CompletionRatio(_markData);
            RewardAmount.text = RewardText(_markData);
            RewardAmount.color = RewardColor(_markData);
            RewardImage.sprite = RewardIcon(_markData);
            _animator.SetBool("Ready", Ready(_markData));
        }

        public void OnClickedFromUi()
        {
            // Subscribing on click rather than at Initialize means only the row whose panel is
            // open reacts to a collection.
            RegisterToPanelEvents();
            _rewardDescriptionPanel.gameObject.SetActive(true);
            _rewardDescriptionPanel.Refresh(_markData);
        }

        public void RegisterToPanelEvents()
        {
            _rewardDescriptionPanel.RewardCollected += OnCollected;
            _rewardDescriptionPanel.PanelClosed += DeregisterFromPanelEvents;
        }

        public void DeregisterFromPanelEvents()
        {
            _rewardDescriptionPanel.RewardCollected -= OnCollected;
            _rewardDescriptionPanel.PanelClosed -= DeregisterFromPanelEvents;
        }

        /// <summary>
        /// Drops the collection handler before refreshing; when PanelClosed later removes it again,
        /// that removal does nothing.
        /// </summary>
        public void OnCollected(MarkData markData)
        {
            _rewardDescriptionPanel.RewardCollected -= OnCollected;
            Refresh();
        }

        /// <summary>
        /// Example: 3 marks recorded against a target of 5 gives 3/5.
        /// </summary>
        public static string AmountText(MarkData markData)
        {
            var marksAcquired = Stats.Instance.GetMarksCount(markData.Name, false);
            var markNeeded = markData.AmountForReward;
            return string.Format("{0}/{1}", marksAcquired, markNeeded);
        }

        /// <summary>
        /// Shows COMPLETED once the reward is collected; otherwise shows the gem reward when it is
        /// positive, else the metal reward.
        /// </summary>
        public static string RewardText(MarkData markData)
        {
            return string.Format("{0}" , IsCollected(markData) ? "COMPLETED" :
                (markData.GemRewardValue > 0 ? "" + markData.GemRewardValue : "" + markData.MetalRewardValue));
        }

        /// <summary>
        /// Example: 3 of 5 gives 0.6, while 7 of 5 is clamped to 1.
        /// </summary>
        private static float CompletionRatio(MarkData markData)
        {
            var nbMarks = Stats.Instance.GetMarksCount(markData.Name, false);
            var nbAmount = markData.AmountForReward;
            var ratio = ((float)nbMarks)/nbAmount;
            return Mathf.Clamp01(ratio);
        }

        public static Sprite RewardIcon(MarkData markData)
        {
            return markData.GemRewardValue > 0 ? UI.YamgunSprites.Instance.Gems : UI.YamgunSprites.Instance.Metal;
        }

        private static bool Completed(MarkData markData)
        {
            return (CompletionRatio(markData) >= 1f);
        }

        /// <summary>
        /// A reward counts as collected once the in-menu progression has any entry under the mark's
        /// Id.
        /// </summary>
        public static bool IsCollected(MarkData markData)
        {
            return UI.MainMenu.InMenuStory.Instance.Progression.ContainsKey(markData.Id);
        }

        
        /// <summary>
        /// Ready means the target count has been reached and the reward has not yet been collected.
        /// </summary>
        public static bool Ready(MarkData markData)
        {
            return (Completed(markData) && (!IsCollected(markData)));
        }

        /// <summary>
        /// Uses the metal color when the metal reward is positive and the gems color otherwise.
        /// </summary>
        public static Color RewardColor(MarkData markData)
        {
            return markData.MetalRewardValue > 0 ? UI.YamgunColors.Instance.Metal : UI.YamgunColors.Instance.Gems;
        }
    }
}
