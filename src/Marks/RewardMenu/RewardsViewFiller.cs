/*
 * Builds one reward view per MarkData under this grid, links their buttons for explicit controller
 * navigation, and credits a reward when the description panel reports it collected. Building waits
 * for the story: it runs in Start if the story is already loaded, and otherwise on
 * Story.StoryLoaded. Crediting adds the metal and gem values to InMenuStory, sets the mark id to 1
 * in Progression, saves, refreshes the panel and raises RewardsCollected.
 */
using System;
using Boomlagoon.JSON;
using Init.Story;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Marks.RewardMenu
{
    public class RewardsViewFiller : MonoBehaviour
    {
        /// <summary>
        /// Raised with the collected and total mark counts; the empty delegate lets it be invoked
        /// without a null check.
        /// </summary>
        public static event Action<int, int> RewardsCollected = delegate { };

        public MarkData[] MarkDataList;
        public Reward RewardViewPrefab;
        public Selectable TopNavigationItem;
        public RewardDescriptionPanel DescriptionPanel;
        
        private void Start()
        {
            if (Story.Instance.IsStoryLoaded)
            {
                Initialize();
            }
            else
            {
                Story.StoryLoaded += Initialize;
            }
        }

        private void Initialize()
        {
            int index = 0;
            // Grid column count, which SetNavigation uses to find first-row items.
            int nbColumns = GetComponent<GridLayoutGroup>().constraintCount;
            Selectable lastItem = null;
            foreach (MarkData markData in MarkDataList)
            {
                Reward rewardView = Instantiate(RewardViewPrefab);
                rewardView.transform.SetParent(transform);

                rewardView.Initialize(markData, DescriptionPanel);

                // Reset after reparenting so the view keeps unit scale and the layout group
                // positions it.
                rewardView.transform.localScale = Vector3.one;
                rewardView.transform.localPosition = Vector3.zero;

                Button buttonComp = rewardView.gameObject.GetComponent<Button>();
                SetNavigation(lastItem, buttonComp, index, nbColumns);
                lastItem = buttonComp;

                index++;
            }
            
            DescriptionPanel.gameObject.SetActive(false);
            DescriptionPanel.RewardCollected += OnRewardCollected;
            GetComponent<Common.GridLayoutExpender>().Refresh();
            // Removed here so a later StoryLoaded event does not build the grid a second time.
            Story.StoryLoaded -= Initialize;
        }

        private void OnDestroy()
        {
            DescriptionPanel.RewardCollected -= OnRewardCollected;
        }

        private void OnRewardCollected(MarkData markData)
        {
            InMenuStory.Instance.MetalAvailable += markData.MetalRewardValue;
            InMenuStory.Instance.GemsAvailable += markData.GemRewardValue;
            // An already collected mark has its entry overwritten; otherwise a new entry is added.
            if (Reward.IsCollected(markData))
            {
                InMenuStory.Instance.Progression[markData.Id] = new JSONValue(1);
                InMenuStory.Instance.Save();
            }
            else
            {
                InMenuStory.Instance.Progression.Add(markData.Id, new JSONValue(1));
                InMenuStory.Instance.Save();
            }
            
            DescriptionPanel.Refresh(markData);
            RewardsCollected(Array.FindAll(MarkDataList, Reward.IsCollected).Length, MarkDataList.Length);
        }

        private void SetNavigation(Selectable previousItem, Selectable item, int index, int nbColumns)
        {
            Navigation navigation = item.navigation;
            navigation.mode = Navigation.Mode.Explicit;

            // Indices below the column count form the top row and move up to TopNavigationItem;
            // with 3 columns, these are indices 0 to 2.
            if (index < nbColumns)
            {
                navigation.selectOnUp = TopNavigationItem;
                
                if (index == 0)
                {
                    // Only the first item becomes TopNavigationItem's down target; Navigation is a
                    // struct, so it is copied, changed and assigned back.
                    Navigation topItemNavigation = TopNavigationItem.navigation;
                    topItemNavigation.selectOnDown = item;
                    TopNavigationItem.navigation = topItemNavigation;
                }
            }

            if (previousItem == null)
            {
                item.navigation = navigation;
                return;
            }

            // Left and right links chain items in creation order across rows; with 3 columns, item
            // 2 links right to item 3.
            Navigation previousItemNavigation = previousItem.navigation;
            previousItemNavigation.selectOnRight = item;
            navigation.selectOnLeft = previousItem;
            previousItem.navigation = previousItemNavigation;

            item.navigation = navigation;
        }
    }
}
