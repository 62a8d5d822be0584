/*
 * Shows the current language's flag and, on SwitchLanguage, moves to the next supported language,
 * rebuilds the book and refreshes the flag; it hides itself when only one language is supported.
 */
using UnityEngine;
using UnityEngine.UI;


public class BookLanguageSwitcher : MonoBehaviour
{
    [SerializeField]
    public UnityEngine.UI.Image flagImage;

    public void UpdateFlag()
    {
        flagImage.sprite = CoreLanguageInfo.GetFlag(CoreLanguageSystem.currentLanguage);
    }

    void Start()
    {
        if (CoreLanguageSystem.supportedLanguages.Length == 1)
        {
            this.gameObject.SetActive(false);
        }
        UpdateFlag();
    }

    public void SwitchLanguage()
    {
        CoreLanguageInfo[] infos = CoreLanguageSystem.supportedLanguages;
        if (infos.Length > 0)
        {
            int index = -1;
            for (int i = 0; i < infos.Length; ++i)
            {
                if (infos[i] == CoreLanguageSystem.currentLanguage)
                {
                    index = i;
                    break;
                }
            }

            // A current language not found in the list leaves -1, which becomes 0 and picks the
            // first; from the last of three languages (index 2) it wraps to 0.
            index = (index + 1) % infos.Length; // Not -1, we don't want negative modulo results
            BookLanguageSystem.SetLanguage(infos[index].id);
        }

        // The book is rebuilt through the editor in edit mode, and through BookControl otherwise.
        if (BookControl.editMode)
        {
            BookEditor.ReconstructBook(0);
        }
        else
        {
            BookControl.ReconstructBook(0);
        }
        UpdateFlag();

    }
}
