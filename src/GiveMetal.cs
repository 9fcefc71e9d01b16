/*
 * Work step that adds HowMuch to the story's available metal on step-in and saves the story.
 */
using UnityEngine;

public class GiveMetal : WorkStep {
	
	public int HowMuch;
        
	public override void WorkStepIn()
	{
		Story.Instance.MetalAvailable +=HowMuch;
		Story.Instance.Save();
	}
}
