/*
 * Shows up to one sprite per image container in a row. SetImages stores the sprites and then
 * either shows them now or hides every container, leaving them to be shown later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Tutorial {
	public class ImageRow : MonoBehaviour {
        public GameObject Container;

        public Image[] ImageContainers;
        public Sprite[] sprites;

	    public void SetImages(Sprite[] images, bool waitForFadeIn) {
	        sprites = images;

            if (waitForFadeIn)
                HideAll();
            else
                DisplaySprites();
	    }

	    /// <summary>
	    /// Containers beyond the sprite count are cleared and hidden, and sprites beyond the
	    /// container count are ignored. For example, three containers with two sprites leave the
	    /// third container hidden.
	    /// </summary>
	    private void DisplaySprites() {
            for (int i = 0; i < ImageContainers.Length; i++) {
                if (i < sprites.Length) {
                    ImageContainers[i].sprite = sprites[i];
                    ImageContainers[i].gameObject.SetActive(true);
                } else {
                    ImageContainers[i].sprite = null;
                    ImageContainers[i].gameObject.SetActive(false);
                }
            }
        }

        private void HideAll() {
            foreach (Image image in ImageContainers) {
                image.gameObject.SetActive(false);
            }
        }
	}
}
