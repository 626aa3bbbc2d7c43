using UnityEngine;

/// <summary>
/// Screen measures for the UI. The UI is laid out in canvas units on a 1920 x 1080 reference
/// screen with (0, 0) at its centre; screenSize is how many pixels one canvas unit takes on the
/// real screen, and the menu canvases are scaled by it, so a canvas position times screenSize is
/// a UI world position (the UI camera shows one world unit per pixel, centred on the screen).
/// </summary>
public static class ScreenDimension
{
	private const float ReferenceWidth = 1920f;
	private const float ReferenceHeight = 1080f;

	/// <summary>
	/// The margin anchors keep from the screen edges: 2.5% of each side, so the anchored area is
	/// the middle 95% (the same margin UIContainer keeps).
	/// </summary>
	private const float MarginScale = 0.95f;

	/// <summary>
	/// Auto fits the whole reference screen inside the real one, like Min.
	/// </summary>
	private const ScreenDimensionModes mode = ScreenDimensionModes.Auto;

	public static float screenSize
	{
		get
		{
			float widthScale = Screen.width / ReferenceWidth;
			float heightScale = Screen.height / ReferenceHeight;
			switch (mode)
			{
				case ScreenDimensionModes.Max:
					return Mathf.Max(widthScale, heightScale);
				case ScreenDimensionModes.Width:
					return widthScale;
				case ScreenDimensionModes.Height:
					return heightScale;
				case ScreenDimensionModes.Size:
					return Mathf.Sqrt(widthScale * heightScale);
				default:
					return Mathf.Min(widthScale, heightScale);
			}
		}
	}

	/// <summary>
	/// Half the screen's width in canvas units.
	/// </summary>
	public static float screenHalfWidth
	{
		get { return Screen.width * 0.5f / screenSize; }
	}

	/// <summary>
	/// Half the screen's height in canvas units.
	/// </summary>
	public static float screenHalfHeight
	{
		get { return Screen.height * 0.5f / screenSize; }
	}

	public static float screenTopNoMargin { get { return screenHalfHeight; } }
	public static float screenBottomNoMargin { get { return -screenHalfHeight; } }
	public static float screenLeftNoMargin { get { return -screenHalfWidth; } }
	public static float screenRightNoMargin { get { return screenHalfWidth; } }

	public static float screenTop { get { return screenHalfHeight * MarginScale; } }
	public static float screenBottom { get { return -screenHalfHeight * MarginScale; } }
	public static float screenLeft { get { return -screenHalfWidth * MarginScale; } }
	public static float screenRight { get { return screenHalfWidth * MarginScale; } }

	/// <summary>
	/// The screen's width in pixels, which is also its width in UI world units.
	/// </summary>
	public static float CurrentResolutionScreenWidth
	{
		get { return Screen.width; }
	}

	/// <summary>
	/// Where a world point seen by camera shows on screen, in canvas units from the screen's
	/// centre, z 0. Times screenSize it is the UI world position over that point.
	/// </summary>
	public static Vector3 WorldToScreenPosition(Camera camera, Vector3 worldPosition)
	{
		Vector3 pixel = camera.WorldToScreenPoint(worldPosition);
		float size = screenSize;
		return new Vector3((pixel.x - Screen.width * 0.5f) / size, (pixel.y - Screen.height * 0.5f) / size, 0f);
	}

	/// <summary>
	/// A pixel position (e.g. Input.mousePosition) as a position in camera's world, in canvas
	/// units (world units divided by screenSize), z 0. For the UI camera, times screenSize it is the
	/// UI world position under the pointer.
	/// </summary>
	public static Vector3 ScreenToWorldPosition(Camera camera, Vector3 screenPosition)
	{
		Vector3 world = camera.ScreenToWorldPoint(screenPosition);
		float size = screenSize;
		return new Vector3(world.x / size, world.y / size, 0f);
	}
}
