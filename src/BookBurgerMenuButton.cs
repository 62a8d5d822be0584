/*
 * Shows one burger-menu button whose interactable and highlight states both feed its look: the
 * canvas group's alpha depends on both flags, and highlighting changes only the alpha of the
 * button's colour tints.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookBurgerMenuButton : MonoBehaviour
{
    public CanvasGroup canvasGroup;
    public Image image;
    public Image background;
    public Button button;
    public CoreUIButton coreUIButton;

    public int additionalDataIndex = 0;

    public bool interactable
    {
        set
        {
            canvasGroup.interactable = value;
            // Fully opaque when interactable or highlighted, so a highlighted button stays fully
            // visible even while disabled; otherwise dimmed to half.
            canvasGroup.alpha = value || _highlight ? 1f : 0.5f;
        }
    }
    public bool visible
    {
        set
        {
            gameObject.SetActive(value);
        }
    }
    bool _highlight = false;
    public bool highlight
    {
        get
        {
            return _highlight;
        }
        set
        {
            _highlight = value;
            ColorBlock cb = button.colors;
            // Keeps each tint's RGB and sets its alpha to 0.5 when highlighted or 0 otherwise; the
            // same rule applies to the normal, highlighted and disabled tints.
            cb.normalColor = new Color(cb.normalColor.r, cb.normalColor.g, cb.normalColor.b, value ? 0.5f : 0f);
            cb.highlightedColor = new Color(cb.highlightedColor.r, cb.highlightedColor.g, cb.highlightedColor.b, value ? 0.5f : 0f);
            cb.disabledColor = new Color(cb.disabledColor.r, cb.disabledColor.g, cb.disabledColor.b, value ? 0.5f : 0f);
            button.colors = cb;
        }
    }

    public void Set(bool interactable = true, bool highlight = false)
    {
        // Highlight is set first because the interactable setter reads _highlight to choose the
        // alpha.
        this.highlight = highlight;
        this.interactable = interactable;
    }
}
