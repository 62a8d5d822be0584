/*
 * Animates a main-menu button each frame. A shared static flag and the per-button disabled flag
 * drive a 0-to-1 animation value, which fades and scales the button. The tint is picked as light
 * or dark from the book's current view, so the button contrasts with what lies behind it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookMainMenuButton : MonoBehaviour
{

    public static bool interactable;
    float animTime;
    public Image image;
    public CoreUIButton coreUIButton;

    public Color darkSet;
    public Color lightSet;

    public bool disabled = false;

    Color currentColor;

    private void Update()
    {
        // Moves 4 units per unscaled second, so a full fade takes 0.25 s even when time scale is
        // changed.
        animTime = Mathf.MoveTowards(animTime, interactable && !disabled ? 1 : 0, Time.unscaledDeltaTime * 4);

        switch(BookControl.currentView)
        {
            case BookView.ChapterView:
                currentColor = lightSet;
                break;
            case BookView.Inner_Content:
                // Black backgrounds get the light set; any other type gets the dark set.
                BookInteractionElement.BackgroundType backgroundType = BookInteractionElement.GetCurrentBackgroundType();

                currentColor = backgroundType == BookInteractionElement.BackgroundType.BLACK ? lightSet : darkSet;
                break;
            case BookView.PageView:
                // Chapter opener pages use the light set; all other pages use the dark set.
                if (!BookPageView.activePage.pageData.isChapterOpener)
                {
                    currentColor = darkSet;
                }
                else
                {
                    currentColor = lightSet;
                }
                break;
            default:
                currentColor = darkSet;
                break;
        }

        float value = Transition.Calc((int)CoreTransition.Out_Cubic, (int)CoreTransition.Out_Cubic, animTime);

        // At value 0 alpha is 0.25; at value 1 it is the chosen colour's own alpha.
        currentColor.a = Mathf.Lerp(0.25f, currentColor.a, value);

        // Scale runs from 0.9 when hidden to 1.0 when fully shown.
        transform.localScale = Vector3.one * (0.9f + 0.1f * value);

        // Clicks are accepted only once the animation has fully reached 1.
        coreUIButton.interactable = animTime == 1 && !disabled;

        image.color = currentColor;
    }
}
