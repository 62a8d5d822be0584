using UnityEngine;

/// <summary>
/// A menu at the top of the book that fades in when open and out when closed; its GameObject stays
/// active.
/// </summary>
public class BookTopSubMenu : MonoBehaviour
{
    public CanvasGroup canvasGroup;

    protected bool _isOpen;

    public virtual void Open()
    {
        _isOpen = true;
    }

    public virtual void Close()
    {
        _isOpen = false;
    }

    public virtual void UpdateContent()
    {
    }

    /// <summary>
    /// Fades at 4 per unscaled second, so a full fade takes 0.25 s; only an open menu is
    /// interactable.
    /// </summary>
    protected virtual void Update()
    {
        canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, _isOpen ? 1f : 0f, Time.unscaledDeltaTime * 4f);
        canvasGroup.interactable = _isOpen;
    }
}
