// Stand-in for Unity's uGUI (UnityEngine.UI), UnityEngine.EventSystems and
// UnityEngine.SceneManagement. Unity cannot run here; these hold the called members and draw
// nothing.
using System;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        public RectTransform rectTransform { get { return GetComponent<RectTransform>(); } }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color disabledColor;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public ColorBlock colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, disabledColor = Color.white };
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition;
    }

    public class LayoutElement : MonoBehaviour
    {
        public float preferredHeight;
    }

    public class Text : MonoBehaviour
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    /// <summary>The value stays between minValue and maxValue.</summary>
    public class Slider : MonoBehaviour
    {
        [SerializeField] float _minValue;
        [SerializeField] float _maxValue = 1f;
        [SerializeField] float _value;

        public float minValue { get { return _minValue; } set { _minValue = value; this.value = _value; } }
        public float maxValue { get { return _maxValue; } set { _maxValue = value; this.value = _value; } }
        public float value { get { return _value; } set { _value = Mathf.Clamp(value, _minValue, _maxValue); } }
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>The enabled one is current, as in Unity.</summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// This stub only stores the object, while Unity also sends deselect and select events to
        /// the old and new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }

        void OnEnable() { current = this; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    /// <summary>No scenes are loaded here; loading one makes its name the active scene's.</summary>
    public static class SceneManager
    {
        static Scene active = new Scene { name = string.Empty };

        public static Scene GetActiveScene() { return active; }

        /// <summary>
        /// The active scene's name changes at once in this stub, while Unity's LoadScene completes
        /// the load in the next frame.
        /// </summary>
        public static void LoadScene(string sceneName) { active = new Scene { name = sceneName }; }
    }
}
