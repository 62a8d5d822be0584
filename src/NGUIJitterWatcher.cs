using UnityEngine;

public class NGUIJitterWatcher
{
	public UIRect uiRectToWatch;
	public int jitterTimes;
	public BookContent bookContent;
	private Vector2 lastDimensions = default(Vector2);
	private float lastJitterTime;

	/// <summary>
	/// Stores the content and rect to watch; no dimension or jitter tracking happens in this
	/// constructor.
	/// </summary>
	public NGUIJitterWatcher(BookContent bookContent, UIRect uiRectToWatch)
	{
		this.bookContent = bookContent;
		this.uiRectToWatch = uiRectToWatch;
	}

	/// <summary>
	/// Counts a change of the watched rect's dimensions as jitter when it comes under a second
	/// after the last change.
	/// </summary>
	public void CheckForJitter()
	{
		Vector2 dimensions = BookInteractionElement.GetDimensions(uiRectToWatch);
		if (dimensions != lastDimensions)
		{
			lastDimensions = dimensions;
			if (Time.time - lastJitterTime < 1f)
			{
				jitterTimes++;
			}
			lastJitterTime = Time.time;
		}
	}
}
