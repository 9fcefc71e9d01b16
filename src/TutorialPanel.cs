/*
 * Shows tutorial dialogue in one of two boxes, a top box and a center box, each with a prompt text
 * and a character icon. Say writes the text and picks the icon sprite for the chosen box. FadeIn
 * and FadeOut drive that box's Animator through its Visible bool. The animators are found in
 * Start, so fades need Start to have run first.
 */
using UnityEngine;

using UnityEngine.UI;

public class TutorialPanel : MonoBehaviour {

    public enum Characters
    {
        NONE,
        GIRL,
        BIGMAC,
        ACHIEVEMENT
    }

    public enum Panels
    {
        TopBox,
        CenterBox
    }

    public Image TopBoxCharacterIcon;
    public Text TopBoxPrompt;

    public Image CenterBoxCharacterIcon;
    public Text CenterBoxPrompt;

    public Sprite GirlSprite;
    public Sprite BigMacSprite;
    public Sprite AchievementSprite;
    
    private Animator _topBoxAnimator;
    private Animator _centerBoxAnimator;

    void Start()
    {
        // Searches from the prompt text upward for an Animator, so each box's animator must sit on
        // its prompt or on one of the prompt's parents.
        _topBoxAnimator = TopBoxPrompt.GetComponentInParent<Animator>();
        _centerBoxAnimator = CenterBoxPrompt.GetComponentInParent<Animator>();
    }

    public void Say(string what, Characters who, Panels whichPanel)
    {
        if (whichPanel == Panels.TopBox)
        {
            TopBoxPrompt.text = what;
            
            // NONE and any unlisted character clear the icon to no sprite.
            switch (who)
            {
                case Characters.BIGMAC:
                    TopBoxCharacterIcon.sprite = BigMacSprite;
                    break;
                case Characters.GIRL:
                    TopBoxCharacterIcon.sprite = GirlSprite;
                    break;
                case Characters.ACHIEVEMENT:
                    TopBoxCharacterIcon.sprite = AchievementSprite;
                    break;
                default:
                    TopBoxCharacterIcon.sprite = null;
                    break;
            }
        }
        else
        {
            CenterBoxPrompt.text = what;
            // The center box has no ACHIEVEMENT case, so an achievement speaker gets no icon here.
            switch (who)
            {
                case Characters.BIGMAC:
                    CenterBoxCharacterIcon.sprite = BigMacSprite;
                    break;
                case Characters.GIRL:
                    CenterBoxCharacterIcon.sprite = GirlSprite;
                    break;
                default:
                    CenterBoxCharacterIcon.sprite = null;
                    break;
            }
        }
    }

    public void FadeIn(Panels whichPanel)
    {
        if (whichPanel == Panels.TopBox)
        {
            _topBoxAnimator.SetBool("Visible", true);
        }
        else
        {
            _centerBoxAnimator.SetBool("Visible", true);
        }
    }

    public void FadeOut(Panels whichPanel)
    {
        if (whichPanel == Panels.TopBox)
        {
            _topBoxAnimator.SetBool("Visible", false);
        }
        else
        {
            _centerBoxAnimator.SetBool("Visible", false);
        }
    }
}
