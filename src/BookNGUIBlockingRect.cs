/*
 * Each frame, converts a RectTransform's area into the NGUI root's space and writes it to the
 * widget's four absolute anchor offsets, truncated to whole units.
 */
using UnityEngine;

public class BookNGUIBlockingRect : MonoBehaviour
{
	public RectTransform rectTransform;
	public UIWidget widget;
	public UIRoot root;

	private void Update()
	{
		Rect rect = NGUISupplier.ConvertRectTransformRect(rectTransform, root);
		widget.leftAnchor.absolute = (int)rect.xMin;
		widget.rightAnchor.absolute = (int)rect.xMax;
		widget.bottomAnchor.absolute = (int)rect.yMin;
		widget.topAnchor.absolute = (int)rect.yMax;
	}
}
