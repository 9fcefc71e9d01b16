/*
 * Fills an achievement row's texts from a Yamchievement and shows the completed or locked icon
 * depending on whether it was obtained.
 */
using UnityEngine;
using UnityEngine.UI;

public class YamchievementIcon : MonoBehaviour {
	public Text Title;
	public Text Descr;
	public Text Progress;
	public Text Metal;
	
	public Image Icon;
	public Sprite IconWhenCompleted;
	public Sprite IconWhenLocked;
	
	public void Set(Yamchievement achievement){
		Title.text = achievement.Name;
		Descr.text = achievement.Descr;
		Progress.text = achievement.GetProgressString();
		Metal.text = ""+achievement.MetalValue;
		Icon.sprite = achievement.Obtained?IconWhenCompleted:IconWhenLocked;
	}

}
