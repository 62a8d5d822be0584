using UnityEngine;

/// <summary>
/// What a Button's click calls: the plain callback, then the one that takes a value.
/// </summary>
public class CoreUIButton : MonoBehaviour
{
    public System.Action callbackFunction;
    public System.Action<object> advancedCallbackFunction;
    public object advancedCallbackFunctionValue;
    public bool interactable = true;

    public void OnClick()
    {
        if (!interactable)
        {
            return;
        }
        if (callbackFunction != null)
        {
            callbackFunction();
        }
        if (advancedCallbackFunction != null)
        {
            advancedCallbackFunction(advancedCallbackFunctionValue);
        }
    }
}
