/*
 * Shows a color picker for text markings. Open rebuilds one button per marking color by cloning a
 * template. A click stores the color as the last used color and applies it to the current marking
 * if one exists. Update and Open compare the cached marking with the globally current one and
 * refresh whenever it changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class BookMarkingColorSelectionMenu : BookTopSubMenu
{
    public static BookMarkingColorSelectionMenu instance = null;

    public GameObject colorButtonPrefab;
    public CoreUIButton closeButton;

    public CoreUIButton[] colorButtons = new CoreUIButton[0];

    BookContentTextMarkingData currentMarking;

    static int selectedColorIndex = 0;
    static Color selectedColor = new Color();

    protected override void Update()
    {
        base.Update();

        if(currentMarking != BookTextData.currentMarking)
        {
            UpdateContent();
        }
    }

    private void Awake()
    {
        instance = this;

        // Close is attached in Awake so the button works before the menu is first opened.
        closeButton.callbackFunction = new System.Action(Close);
    }

    public override void Open()
    {
        // Returning early keeps an already open menu from rebuilding its buttons.
        if (_isOpen)
        {
            return;
        }
        if (currentMarking != BookTextData.currentMarking)
        {
            UpdateContent();
        }

        base.Open();

        // Buttons from the previous opening are destroyed so each opening starts with a fresh set.
        foreach (CoreUIButton colorButton in colorButtons)
        {
            Destroy(colorButton.gameObject);
        }

        // The template is made active only while cloning, so clones start active, and it is hidden
        // again afterwards.
        colorButtonPrefab.SetActive(true);

        colorButtons = new CoreUIButton[BookLayout.markingColorCount];

        for(int i = 0; i < BookLayout.markingColorCount; i++)
        {
            GameObject g = Instantiate(colorButtonPrefab);
            g.transform.SetParent(colorButtonPrefab.transform.parent);
            g.GetComponent<Image>().color = BookLayout.GetMarkingColor(i, transparent:false);
            CoreUIButton b = g.GetComponent<CoreUIButton>();
            int index = i;
            b.advancedCallbackFunction = new System.Action<object>(ColorButtonClick);
            // The color index is stored as a boxed int and cast back in ColorButtonClick.
            b.advancedCallbackFunctionValue = index;
            colorButtons[i] = b;
        }

        colorButtonPrefab.SetActive(false);
    }

    void ColorButtonClick(object index)
    {
        BookContentTextMarkingData.lastUsedColor = (int) index;

        // With no current marking, only the last used color changes, presumably for later
        // markings.
        if(BookTextData.currentMarking != null)
        {
            BookTextData.currentMarking.color = BookContentTextMarkingData.lastUsedColor;
            BookTextData.currentMarking.ApplyChanges();
        }

        // The marking menu is refreshed so it reflects the newly chosen color.
        BookMarkingMenu.instance.UpdateContent();
        UpdateContent();
    }

    public override void UpdateContent()
    {
        currentMarking = BookTextData.currentMarking;

        selectedColorIndex = BookContentTextMarkingData.lastUsedColor;
    }
}
