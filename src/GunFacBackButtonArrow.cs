/*
 * Hides an arrow image and the back button until the menu story reports a bought upgrade, then
 * shows both and triggers the arrow's Appear animation.
 */
using Player;
using UI.MainMenu;
using UnityEngine;
using UnityEngine.UI;

public class GunFacBackButtonArrow : MonoBehaviour
{
    public InMenuStory Story;
    public Button BackButton;

    void Start()
    {
        GetComponent<Image>().enabled = false;
        BackButton.gameObject.SetActive(false);

        Story.UpgradeBought += ItemBought;
        BackButton.onClick.AddListener(() =>
                                       {
                                           GetComponent<Image>().enabled = false;
                                       });
    }

    void ItemBought(Upgrade upgrade)
    {
        GetComponent<Image>().enabled = true;
        BackButton.gameObject.SetActive(true);

        // Unsubscribing here limits the reveal to the first purchase.
        Story.UpgradeBought -= ItemBought;

        GetComponent<Animator>().SetTrigger("Appear");
    }
}
