/*
 * Shows the wall sprite for the current damage band, picking the variant that belongs to the level
 * background chosen in WallSelector. SetHealth swaps the sprite only when health moves into a
 * different band.
 */
using UnityEngine;
using UnityEngine.UI;
using UI.MainMenu;

namespace Levels
{
    public class WallDamage : MonoBehaviour
    {
        public Image WallSprite = null;

        public Sprite[] Wall100 = null;

        public Sprite[] Wall75 = null;

        public Sprite[] Wall50 = null;

        public Sprite[] Wall25 = null;

        public Sprite[] Wall00 = null;

        private int _currentHealth;

        private string _levelTextureName = string.Empty;

        private void Start ()
        {
            _levelTextureName = WallSelector.LevelBackgroundTexture;
            // _currentHealth still holds 0 at this point, so the 100 band differs and the first
            // sprite is always set.
            SetHealth(100);
            _currentHealth = 100;
        }

        /// <summary>
        /// The bands are 0 or less, 1-25, 26-50, 51-75 and 76-100; if old and new health share a
        /// band, nothing changes. Example: going from 60 to 55 keeps the sprite, while 60 to 45
        /// switches to Wall50. Values above 100 reach GetSprite and throw.
        /// </summary>
        public void SetHealth(int health)
        {
            if (health <= 0 && _currentHealth <= 0)
            {
                return;
            }
            if (health <= 25 && _currentHealth <= 25 && health > 0 && _currentHealth > 0)
            {
                return;
            }
            if (health <= 50 && _currentHealth <= 50 && health > 25 && _currentHealth > 25)
            {
                return;
            }
            if (health <= 75 && _currentHealth <= 75 && health > 50 && _currentHealth > 50)
            {
                return;
            }
            if (health <= 100 && _currentHealth <= 100 && health > 75 && _currentHealth > 75)
            {
                return;
            }
            WallSprite.sprite = GetSprite(_levelTextureName, health);
            _currentHealth = health;
        }

        private Sprite GetSprite(string spriteName, int health)
        {
            Sprite[] spriteArray;
            if (health <= 0)
            {
                spriteArray = Wall00;
            }
            else if (health <= 25)
            {
                spriteArray = Wall25;
            }
            else if (health <= 50)
            {
                spriteArray = Wall50;
            }
            else if (health <= 75)
            {
                spriteArray = Wall75;
            }
            else if (health <= 100)
            {
                spriteArray = Wall100;
            }
            else
            {
                throw new UnityException("The value must be in the range 0 - 100");
            }

            // Takes the first sprite whose name contains the level texture name, falling back to
            // the band's first sprite.
            foreach (Sprite sprite in spriteArray)
            {
                if (sprite.name.Contains(spriteName))
                {
                    return sprite;
                }
            }

            return spriteArray[0];
        }
    }
}
