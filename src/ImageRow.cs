using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows up to ImageContainers.Length sprites and hides the containers left over.
/// </summary>
public class ImageRow : MonoBehaviour {
	public GameObject Container;
	public Image[] ImageContainers;

	public Sprite[] sprites;
	
	/// <summary>
	/// Sets the images.
	/// </summary>
	/// <param name="images">Images.</param>
	/// <param name="waitForFadeIn">If set to <c>true</c>, images need to be set visible manually with an animation event in the fadeIn clip animation.</param>
	public void SetImages (Sprite[] images, bool waitForFadeIn) {
		sprites = images;
		if(waitForFadeIn)
			HideAll ();
		else
			DisplaySprites ();
	}

	/// <summary>
	/// With 2 sprites and 4 containers, containers 0 and 1 are shown, and 2 and 3 are cleared and
	/// hidden.
	/// </summary>
	private void DisplaySprites () {
		for(int i = 0; i < ImageContainers.Length; ++i) {
			if(i < sprites.Length){
				ImageContainers[i].sprite = sprites[i];
				ImageContainers[i].gameObject.SetActive(true);
			}else{
				ImageContainers[i].sprite = null;
				ImageContainers[i].gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Keeps the current sprites; DisplaySprites must run later to show them.
	/// </summary>
	private void HideAll () {
		foreach(Image img in ImageContainers) {
			img.gameObject.SetActive(false);
		}
	}
}
