/*
 * Creates BookNGUIBlockingRect objects by cloning a hidden prefab beside itself.
 * CreateBlockingRect needs the instance that Awake registers.
 */
using UnityEngine;

public class BookNGUIBlockingRectContainer : MonoBehaviour
{
	public GameObject prefab;
	public static BookNGUIBlockingRectContainer instance;

	public static BookNGUIBlockingRect CreateBlockingRect(RectTransform rectTransform)
	{
		// The prefab is active only during copying, so each clone starts active while the prefab
		// stays hidden.
		instance.prefab.SetActive(true);
		GameObject copy = Object.Instantiate(instance.prefab);
		copy.transform.SetParent(instance.prefab.transform.parent);
		copy.transform.localScale = Vector3.one;
		BookNGUIBlockingRect blockingRect = copy.GetComponent<BookNGUIBlockingRect>();
		blockingRect.rectTransform = rectTransform;
		instance.prefab.SetActive(false);
		return blockingRect;
	}

	private void Awake()
	{
		instance = this;
	}
}
