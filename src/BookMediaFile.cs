/*
 * Loads images from the streaming assets folder into a Texture2D and keeps a static registry of
 * loaded files. GetMediaFile returns a registered file with the same type and name, or else
 * constructs a new one, which loads immediately; UpdateAllFiles reloads every registered file.
 * After each load, every non-null listener in mediaLoadedCallbackFunctions runs. A failed load
 * replaces the picture with the not-found icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class BookMediaFile
{
	public long fileSize = -1L;
	public long thumbFileSize = -1L;
	public BookMediaFileType mediaType;
	public string fileName;
	public bool fileNotFound;
	public Texture2D picture = new Texture2D(1, 1);
	public List<System.Action> mediaLoadedCallbackFunctions = new List<System.Action>();
	private bool _loading;
	public static List<BookMediaFile> allMediaFiles = new List<BookMediaFile>();

	public BookMediaFile(BookMediaFileType mediaType, string fileName)
	{
		// Files with a null or empty name are not registered, so GetMediaFile creates a new one on
		// each call for such a name.
		if (!string.IsNullOrEmpty(fileName))
		{
			allMediaFiles.Add(this);
		}
		this.mediaType = mediaType;
		this.fileName = fileName;
		UpdateContent();
	}

	public static void UpdateAllFiles()
	{
		foreach (BookMediaFile mediaFile in allMediaFiles)
		{
			mediaFile.UpdateContent();
		}
	}

	public static BookMediaFile GetMediaFile(BookMediaFileType mediaType, string fileName)
	{
		foreach (BookMediaFile mediaFile in allMediaFiles)
		{
			if (mediaFile.mediaType == mediaType && mediaFile.fileName == fileName)
			{
				return mediaFile;
			}
		}
		return new BookMediaFile(mediaType, fileName);
	}

	public bool loading
	{
		get
		{
			return _loading;
		}
	}

	/// <summary>
	/// Reads the file from streamingAssetsPath into picture, then runs ImageLoadingCallback.
	/// </summary>
	public void UpdateContent()
	{
		_loading = true;
		WWW www = new WWW("file://" + Application.streamingAssetsPath + "/" + fileName);
		fileSize = www.bytes.Length;
		www.LoadImageIntoTexture(picture);
		ImageLoadingCallback(picture, www);
	}

	private void ImageLoadingCallback(Texture2D image, WWW www)
	{
		_loading = false;
		fileNotFound = false;
		if (www.error != null)
		{
			Debug.Log(www.error);
			fileNotFound = true;
			Texture2D iconNotFoundTexture = CoreUILayout.iconNotFoundTexture;
			// The existing texture object is resized and refilled rather than replaced, so holders
			// of picture see the icon.
			picture.Resize(iconNotFoundTexture.width, iconNotFoundTexture.height);
			picture.SetPixels(iconNotFoundTexture.GetPixels());
			picture.Apply();
		}
		foreach (System.Action mediaLoadedCallbackFunction in mediaLoadedCallbackFunctions)
		{
			if (mediaLoadedCallbackFunction != null)
			{
				mediaLoadedCallbackFunction();
			}
		}
	}
}
