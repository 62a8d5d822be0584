/*
 * Holds the book's shared layout values and style helpers as static state: colour tables for the
 * marking and sketch tools, a font picker for NGUI labels, and values that Init computes. Init has
 * to run before SetUILabelFont. It loads the fonts and sets physicalFontSizeFactor, which scales
 * the minimum font size, and on mobile it also sets a size cap based on screen DPI.
 * textSizeMultiplier feeds most text sizes through TextSizeFactor.
 */
using UnityEngine;

public class BookLayout
{
	public static Color normalTextColor = new Color(0.2f, 0.2f, 0.2f, 1f);
	public static string textColor = "[343434]";
	public static string contentTypeNameColor = "999999";
	public static int scrollingTextFieldFadeHeight = 100;
	public static int scrollingTextFieldFadeDistance = 20;
	public static int mainCellPaddingTop = 50;
	public static int mainCellPaddingLeft = 50;
	public static int mainCellPaddingRight = 50;
	public static int mainCellPaddingBottom = 50;
	public static int chapterAndSectionMainCellPaddingTop = 38;
	public static int cellPadding = 10;
	public static int contentDescriptionPadding = 10;
	public static float zoomSwitchOvershootSpring = 1.75f;
	public static float zoomSwitchSpeed = 2f;
	public static float zoomSwitchThresholdToFullscreen = 0.2f;
	public static float zoomSwitchThresholdFromFullscreen = 0.15f;
	public static int zoomShadowSize = 24;
	public static float dragThreshold = 10f;
	public static float pageDragSpringStrength = 2f;
	public static float quickSwipeTreshold = 0.1f;
	public static float relativeDrawSwitchTreshold = 0.25f;
	public static int pageDragSpringType = 10;
	public static int headLineSize = 0;
	public static int headLinePaddingRight = 80;
	public static float pageThumbScale = 0.16f;
	public static float textSizeMultiplier = 1f;
	public static float chapterSelectionPanelSize = 0.075f;
	public static float pageChangeSpringStrength = 16f;
	public static float relativeToolbarHeight = 0.06f;
	public static float toolbarBlendSpeed = 4f;
	public static float contentDescriptionBlendSpeed = 6f;
	private static Font font_verdana_normal;
	private static Font font_verdana_bold;
	private static Font font_verdana_italic;
	private static Font font_verdana_bold_italic;
	public static Texture2D whiteSpace;
	/// <summary>
	/// Matches the six indices, 0 to 5, handled by GetMarkingColor and GetSketchColor.
	/// </summary>
	public const int markingColorCount = 6;
	public const int sketchColorCount = 6;
	/// <summary>
	/// A value of -1 means no cap; Init sets a cap only on mobile.
	/// </summary>
	private static float maxPhysicalFontSize = -1f;
	/// <summary>
	/// Stays 0 until Init runs, so until then the minimum font size is 0.
	/// </summary>
	private static float physicalFontSizeFactor;
	/// <summary>
	/// 45 units scaled by the same physical factor as the fonts.
	/// </summary>
	public static float physicalMinimumInteractionElementSize;

	public static Color GetMarkingColor(int index, bool transparent)
	{
		Color color = Color.black;
		switch (index)
		{
		// Index 0 and any index outside 1 to 5 get the first colour.
		default:
			color = new Color(1f, 1f, 0.3f, 1f);
			break;
		case 1:
			color = new Color(1f, 0.7f, 0.4f, 1f);
			break;
		case 2:
			color = new Color(0.5f, 1f, 0.5f, 1f);
			break;
		case 3:
			color = new Color(0.5f, 1f, 1f, 1f);
			break;
		case 4:
			color = new Color(1f, 0.6f, 1f, 1f);
			break;
		case 5:
			color = new Color(0.8f, 0.8f, 0.8f, 1f);
			break;
		}
		if (!transparent)
		{
			color = Color.Lerp(Color.white, color, color.a);
			color.a = 1f;
		}
		return color;
	}

	public static Color GetSketchColor(int index)
	{
		// Indices outside 0 to 5 keep this grey.
		Color result = new Color(0.6f, 0.6f, 0.6f);
		switch (index)
		{
		case 0:
			result = Color.red;
			break;
		case 1:
			result = new Color(1f, 0.2f, 0f);
			break;
		case 2:
			result = new Color(0f, 0.3f, 0f);
			break;
		case 3:
			result = Color.blue;
			break;
		case 4:
			result = new Color(0.4f, 0f, 1f);
			break;
		case 5:
			result = new Color(0.1f, 0.1f, 0.1f);
			break;
		}
		return result;
	}

	public static void SetDefaultRenderSettings()
	{
		RenderSettings.ambientLight = new Color(0.33f, 0.33f, 0.33f, 1f);
		RenderSettings.fog = false;
		RenderSettings.skybox = null;
	}

	private static float TextSizeFactor(float strechfactor)
	{
		// The stretch factor limits how much the multiplier applies. With a multiplier of 1.5, a
		// stretch of 1 gives 1.5 and a stretch of 0.4 gives 1.2.
		return (textSizeMultiplier - 1f) * strechfactor + 1f;
	}

	public static void SetUILabelFont(UILabel uiLabel, BookFontType type)
	{
		Font trueTypeFont = font_verdana_normal;
		// Font types not listed below keep size 20, the normal font and zero spacing.
		float fontSize = 20f;
		Vector2 spacing = Vector2.zero;
		switch (type)
		{
		case BookFontType.MAIN_TEXT:
			fontSize = 16f * TextSizeFactor(1f);
			spacing = new Vector2(0f, 6f) * TextSizeFactor(1f);
			trueTypeFont = font_verdana_normal;
			break;
		case BookFontType.HEADLINE:
			fontSize = 25f * TextSizeFactor(1f);
			spacing = new Vector2(0f, 0f) * TextSizeFactor(1f);
			trueTypeFont = font_verdana_bold;
			break;
		case BookFontType.CELL_CONTENT_DESCRIPTION:
			fontSize = 14f * TextSizeFactor(1f);
			spacing = new Vector2(0f, 4f) * TextSizeFactor(1f);
			trueTypeFont = font_verdana_italic;
			break;
		case BookFontType.CONTENT_DESCRIPTION_TOP:
			fontSize = 16f * TextSizeFactor(1f);
			spacing = new Vector2(0f, 0f) * TextSizeFactor(1f);
			trueTypeFont = font_verdana_normal;
			break;
		case BookFontType.CONTENT_DESCRIPTION_BOTTOM:
			fontSize = 16f * TextSizeFactor(1f);
			spacing = new Vector2(0f, 0f) * TextSizeFactor(1f);
			trueTypeFont = font_verdana_normal;
			break;
		case BookFontType.TOOLBAR_TITLE:
			fontSize = 20f * TextSizeFactor(1f);
			spacing = new Vector2(0f, 0f) * TextSizeFactor(1f);
			trueTypeFont = font_verdana_bold;
			break;
		case BookFontType.CHAPTER_HEAD_LABEL:
			fontSize = 20f * TextSizeFactor(1f);
			spacing = new Vector2(0f, 0f) * TextSizeFactor(1f);
			trueTypeFont = font_verdana_bold;
			break;
		case BookFontType.CHAPTER_HEAD_TITLE:
			// Large titles use a stretch of 0.4, so they grow less than body text as the
			// multiplier rises.
			fontSize = 65f * TextSizeFactor(0.4f);
			spacing = new Vector2(0f, 0f) * TextSizeFactor(0.4f);
			trueTypeFont = font_verdana_bold;
			break;
		case BookFontType.CHAPTER_SECTION_LIST:
			fontSize = 19f * TextSizeFactor(1f);
			spacing = new Vector2(0f, 0f) * TextSizeFactor(1f);
			trueTypeFont = font_verdana_normal;
			break;
		case BookFontType.SECTION_HEAD_LABEL:
			fontSize = 16f * TextSizeFactor(1f);
			spacing = new Vector2(1f, 4f) * TextSizeFactor(1f);
			trueTypeFont = font_verdana_bold;
			break;
		case BookFontType.SECTION_HEAD_TITLE:
			fontSize = 36f * TextSizeFactor(0.4f);
			spacing = new Vector2(0f, 1f) * TextSizeFactor(0.4f);
			trueTypeFont = font_verdana_bold;
			break;
		case BookFontType.PAGE_NUMBER:
			fontSize = 16f * TextSizeFactor(0.6f);
			// Page number spacing is not scaled by the multiplier.
			spacing = new Vector2(0f, 8f);
			trueTypeFont = font_verdana_normal;
			break;
		}
		// The minimum applies first and the cap second. On a mobile screen at 320 dpi the factor
		// is 0.8, so the minimum is 12.8 and the cap is 24: a HEADLINE at 25 becomes 24.
		float minimumFontSize = 16f * TextSizeFactor(1f) * physicalFontSizeFactor;
		if (fontSize < minimumFontSize)
		{
			fontSize = minimumFontSize;
		}
		if (maxPhysicalFontSize != -1f)
		{
			fontSize = Mathf.Min(fontSize, maxPhysicalFontSize);
		}
		uiLabel.trueTypeFont = trueTypeFont;
		// The size is truncated to an int, so 12.8 becomes 12.
		uiLabel.fontSize = (int)fontSize;
		uiLabel.spacingX = (int)spacing.x;
		uiLabel.spacingY = (int)spacing.y;
	}


	public static float chapterOpenerThumbScale
	{
		get
		{
			// 0.18 with the default thumb scale of 0.16.
			return pageThumbScale * 1.125f;
		}
	}

	public static float sectionLabelLineSpacing
	{
		get
		{
			// 1.1 at the default multiplier of 1.
			return 0.6f + 0.5f * textSizeMultiplier;
		}
	}

	/// <summary>
	/// Loads the shared texture and the normal, bold and italic fonts, resets render settings and
	/// computes the physical size factors.
	/// </summary>
	public static void Init()
	{
		whiteSpace = ResourceSupplier.LoadTexture2D("book_static/whitespace");
		font_verdana_normal = ResourceSupplier.LoadResource("book_static/fonts/Verdana", typeof(Font)) as Font;
		font_verdana_bold = ResourceSupplier.LoadResource("book_static/fonts/Verdana Bold", typeof(Font)) as Font;
		font_verdana_italic = ResourceSupplier.LoadResource("book_static/fonts/Verdana Italic", typeof(Font)) as Font;
		SetDefaultRenderSettings();
		if (CoreBase.isMobile)
		{
			physicalFontSizeFactor = 0.0025f * Screen.dpi;
			maxPhysicalFontSize = physicalFontSizeFactor * 30f;
		}
		else
		{
			physicalFontSizeFactor = 1f;
		}
		physicalMinimumInteractionElementSize = physicalFontSizeFactor * 45f;
	}
}
