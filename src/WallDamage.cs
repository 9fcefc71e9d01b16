/*
 * Shows the wall sprite for the current health band: 0 or below, 1–25, 26–50, 51–75 and 76–100.
 * Within each band's list, it picks the sprite whose name contains the level's background texture
 * name. SetHealth only swaps the sprite when health moves into a different band.
 */
using UnityEngine;
using UnityEngine.UI;

public class WallDamage : MonoBehaviour 
{
	public Image WallSprite = null;

	[Header("Full life check")]
	public Sprite[] Wall100				= null;
	
	[Header("Some damages check")]
	public Sprite[] Wall75   			= null;
	
	[Header("More damage check")]
	public Sprite[] Wall50				= null;
	
	[Header("So much damages check")]
	public Sprite[] Wall25				= null;
	
	[Header("Little life check")]
	public Sprite[] Wall00				= null;

	/// <summary>
	/// Last applied health; it is 0 until Start, so the first SetHealth(100) counts as a band
	/// change and sets the full-health sprite.
	/// </summary>
	private int _currentHealth = 0;	

	private string _levelTextureName = string.Empty;

	private void Start()
	{
		_levelTextureName = WallSelector.LevelBackgroundTexture;

		// Init to max
		SetHealth(100);

		// Set default value
		_currentHealth = 100;
	}
	
	public void SetHealth(int health)
	{
		// Nothing to change
		if(health <= 0 && _currentHealth <= 0)
		{
			return;
		}
		
		// e.g. going from 40 to 30 returns at the 26–50 check, while going from 30 to 20 crosses
		// into 1–25 and swaps the sprite.
		if(health <= 25 && _currentHealth <= 25 && health > 0 && _currentHealth > 0)
		{
			return;
		}
		
		if(health <= 50 && _currentHealth <= 50 && health > 25 && _currentHealth > 25)
		{
			return;
		}
		
		if(health <= 75 && _currentHealth <= 75 && health > 50 && _currentHealth > 50)
		{
			return;
		}
		
		if(health <= 100 && _currentHealth <= 100 && health > 75 && _currentHealth > 75)
		{
			return;
		}
		
		// Change
		Sprite sprite = GetSprite(_levelTextureName, health);
		WallSprite.sprite = sprite;
		_currentHealth = health;
	}
	
	// Find the sprite in a sprite list
	private Sprite GetSprite(string spriteName, int health)
	{
		Sprite[] list;

		// SetHealth call is done only if a change occured: no need for intervals
		if(health <= 0)
		{
			list = Wall00;
		}
		else if(health <= 25)
		{
			list = Wall25;
		}
		else if(health <= 50)
		{
			list = Wall50;
		}
		else if (health <= 75)
		{
			list = Wall75;
		}
		else if(health <= 100)
		{
			list = Wall100;
		}
		else
		{
			throw new UnityException("The value must be in the range 0 - 100");
		}
		
		foreach(Sprite s in list)
		{
			if(s.name.Contains(spriteName))
			{
				return s;
			}
		}
		
		// Falls back to the band's first sprite when no name matches.
		return list[0];
	}
}
