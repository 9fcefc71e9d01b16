/*
 * Deactivates its GameObject once the story loads if any id in RequiredLevelIds is missing from
 * the story's progression; an empty list leaves it active. It subscribes in Awake and unsubscribes
 * in OnDestroy.
 */
using UnityEngine;
using Init.Story;

namespace UI.MainMenu {
    public class RequireLevelsCompleted : MonoBehaviour {
        public string[] RequiredLevelIds;

        void Awake() {
            Init.Story.Story.StoryLoaded += OnStoryLoaded;
        }

        void OnStoryLoaded() {
            foreach (string requiredLevel in RequiredLevelIds) {
                if (!Init.Story.Story.Instance.Progression.ContainsKey(requiredLevel)) {
                    gameObject.SetActive(false);
                }
            }
        }

        void OnDestroy() {
            Init.Story.Story.StoryLoaded -= OnStoryLoaded;
        }
    }
}
