/*
 * Base for marks: display data, a metal value and an Obtained test.
 */
using UnityEngine;

public abstract class Mark : MonoBehaviour 
{
	public string Name;
	public string Descr;
	public int MetalValue;
	public Sprite Icon;
	public Sprite LevelIcon;

	public abstract bool Obtained();
}
