/*
 * Shows the current scene's title in a navigator bar and offers buttons that load the scene's left
 * or right neighbour. Awake registers for the scene state change event and publishes the component
 * as the static instance. Each change then runs UpdateContent, which rebuilds the title and the
 * button states, and then NavigatorTextClick, which opens the title's linked article if it has
 * one.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CoreUINavigator : CoreUIObject
{
    public RectTransform sceneName;
    public CoreUITextSetter textSetter;
    public LayoutElement textLayoutElement;
    public Button switchLeftButton, switchRightButton;

    public static CoreUINavigator instance;

    CoreLanguageTextInfo textInfo;

    public void Awake()
    {
        CoreEventSystem.AddEventListener("CoreSceneEvent_sceneStateChange", SceneStateChange);
        instance = this;
    }

    protected override void OnDestroy()
    {
        CoreEventSystem.RemoveEventListener("CoreSceneEvent_sceneStateChange", SceneStateChange, true);
        instance = null;
        base.OnDestroy();
    }


    protected override void Start()
    {
        base.Start();
        UpdateContent();
    }

    void SceneStateChange()
    {
        UpdateContent();

        // This runs after UpdateContent so that it reads the textInfo of the new scene rather than
        // the previous one.
        NavigatorTextClick();
    }

    public void UpdateContent()
    {
        CoreSceneLink link = CoreSceneManager.currentScene;

        // The unknown scene placeholder is treated like no scene: textInfo is cleared and the
        // title is blanked, so NavigatorTextClick does nothing afterwards.
        if (link != null && link != CoreSceneManager.unknownScene)
        {
            textInfo = new CoreLanguageTextInfo(link.titleOrGuid);
            if (textInfo.type == CoreLanguageTextType.NORMAL)
            {
                textSetter.SetNormalText(link.titleOrGuid);
            }
            else
            {
                textSetter.SetLocalizedText(textInfo);
            }
        }
        else
        {
            textInfo = null;
            textSetter.SetNormalText(string.Empty);
        }

        //Left
        bool left = link != null && link.leftNeighbour != null;
        // Both buttons are shown when either neighbour exists, but each is interactable only for
        // its own side. With only a left neighbour, both buttons appear and the right one is
        // disabled.
        bool right = link != null && link.rightNeighbour != null;
        switchLeftButton.interactable = left;
        switchRightButton.interactable = right;
        switchLeftButton.gameObject.SetActive(left || right);
        switchRightButton.gameObject.SetActive(left || right);
    }

    protected override void Update()
    {
        base.Update();
        // This is set every frame so the height of the text row follows any change to the text
        // field's font size.
        textLayoutElement.preferredHeight = textSetter.textField.fontSize;
    }

    public void NavigatorTextClick()
    {
        if (textInfo != null && textInfo.linkedArticle != null)
        {
            CoreUIMainInfoboxContent.currentArticle = textInfo.linkedArticle;
        }
    }

    public void SwitchLeft()
    {
        CoreUISupplier.RemoveNavigationSelection();
        if (CoreSceneManager.currentScene.leftNeighbour != null)
        {
            CoreSceneManager.LoadScene(CoreSceneManager.currentScene.leftNeighbour);
        }
    }

    public void SwitchRight()
    {
        CoreUISupplier.RemoveNavigationSelection();
        if (CoreSceneManager.currentScene.rightNeighbour != null)
        {
            CoreSceneManager.LoadScene(CoreSceneManager.currentScene.rightNeighbour);
        }
    }

    public void SwitchUp()
    {

    }

    public void SwitchDown()
    {

    }

}
