using UnityEngine;

public class BookNGUIBlockingRectContainer : MonoBehaviour
{
	public GameObject prefab;
	public static BookNGUIBlockingRectContainer instance;

	/// <summary>
	/// Requires an instance from Awake. The prefab is enabled only while cloning so the copy starts
	/// active, then the template is hidden again.
	/// </summary>
	public static BookNGUIBlockingRect CreateBlockingRect(RectTransform rectTransform)
	{
		instance.prefab.SetActive(true);
		GameObject gameObject = Object.Instantiate(instance.prefab);
		gameObject.transform.SetParent(instance.prefab.transform.parent);
		// Reparenting can change the scale, so it is reset to one.
		gameObject.transform.localScale = Vector3.one;
		BookNGUIBlockingRect component = gameObject.GetComponent<BookNGUIBlockingRect>();
		component.rectTransform = rectTransform;
		instance.prefab.SetActive(false);
		return component;
	}

	private void Awake()
	{
		instance = this;
	}
}
