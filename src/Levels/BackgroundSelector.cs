/*
 * Applies, once at Start, the level background chosen in WallSelector by matching sprite names in
 * LevelTextures.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Levels
{
    public class BackgroundSelector : MonoBehaviour
    {
        public Sprite[] LevelTextures = null;

        public Image LevelBackground = null;

        private void Start()
        {
            SelectBackground();
        }

        /// <summary>
        /// Only a sprite whose name equals the selected name is used; when nothing matches, the
        /// Image keeps its current sprite.
        /// </summary>
        private void SelectBackground()
        {
            var selectedBackgroundName = UI.MainMenu.WallSelector.LevelBackgroundTexture;
            foreach (var texture in LevelTextures)
            {
                if (texture.name != selectedBackgroundName)
                {
                    continue;
                }
                if (LevelBackground != null)
                {
                    LevelBackground.sprite = texture;
                }
            }
        }
    }
}
