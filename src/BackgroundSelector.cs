/*
 * Sets the level background to the sprite whose name matches WallSelector's chosen texture; with
 * no match, the image keeps its current sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackgroundSelector : MonoBehaviour
{
	public Sprite[] LevelTextures;
	public Image LevelBackground;

	void Start () 
	{
		SelectBackground();
	}

	void SelectBackground()
	{
		string textureName = WallSelector.LevelBackgroundTexture;

		foreach(Sprite t in LevelTextures)
		{
			if(t.name != textureName)
			{
				continue;
			}

			if(LevelBackground != null)
			{
				LevelBackground.sprite = t;
			}
		}
	}
}
