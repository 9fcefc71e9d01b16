/*
 * Plays a fixed menu sound per parameterless method, so UI buttons can call Click, ClickBack or
 * ClickEquiped directly.
 */
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
    public void Click()
    {
        Play("menu_click");
    }

    public void ClickBack()
    {
        Play("menu_click_back");
    }

    public void ClickEquiped()
    {
        Play("menu_click_equiped");
    }

    private void Play(string audioId)
    {
        AudioController.Play(audioId);
    }
}
