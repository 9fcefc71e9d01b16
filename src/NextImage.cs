/*
 * Steps an Image through a list of sprites, one per Next call. After the last sprite, Next loads
 * the gun factory, the weapons screen or the menu, depending on the Navigation flags. For example,
 * with 3 sprites the fourth call navigates away.
 */
using UnityEngine;
using UnityEngine.UI;
using Navigation = UI.Navigation;

[RequireComponent(typeof (Image))]
public class NextImage : MonoBehaviour
{
    public Sprite[] NextSprites;

    /// <summary>
    /// The alias makes Navigation here refer to the UI namespace type.
    /// </summary>
    private Image _image;
    private int _index;

    // Use this for initialization
    void Start()
    {
        _image = GetComponent<Image>();
    }

    public void Next()
    {
        if (_index < NextSprites.Length)
        {
            _image.sprite = NextSprites[_index];
            _index++;
        }
        else
        {
            if (Navigation.LoadGunFactoryOnMenuLoad)
                Navigation.Instance.LoadGunFactory();
            else if (Navigation.LoadWeaponsOnMenuLoad)
                Navigation.Instance.LoadWeapons();
            else
                Navigation.Instance.LoadMenu();
        }
    }
}
