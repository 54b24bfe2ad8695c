/*
 * Builds UIToolkit text, images and buttons and places them relative to a screen edge or the
 * center, scaled by a per-platform factor. Each placement goes through one of the two
 * PositionRelative forms, which lazily run SetCurrentPlatform so that platform and scaleArray are
 * settled before the factor is read. Objects come from the default toolkit until SetUpToolKits
 * supplies an array; after that, kitIndex arguments index that array. Most overloads only fill in
 * zero offsets, Center alignment or defaultKit, then funnel into one full CreateText, CreateImage
 * or CreateButton.
 */
using UnityEngine;

public class UIHelper : MonoBehaviour {
	/// <summary>
	/// In the Vector2 form of PositionRelative, offsets from right and bottom anchors are
	/// subtracted, so positive values move inward from those edges.
	/// </summary>
	public enum Align {
		Center,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		BottomLeft,
		Left,
		TopLeft
	}

	private static UIText textDef;
	/// <summary>
	/// Read only when useDefault is false, and every kitIndex passed must then be within its
	/// bounds.
	/// </summary>
	public static UIToolkit[] toolkits;
	public enum PlatformScales
	{
		iPhone,
		iPad,
		Web,
		Unknown
	}									//PlatformScale[] should match up
	/// <summary>
	/// Indexed by (int)platform. Entry 2, 0.7, is the Web factor.
	/// </summary>
	private static float[] scaleArray = {1, 1, .7f, 1};
	/// <summary>
	/// Stays Unknown until SetCurrentPlatform runs, so anything that reads it earlier sees Unknown.
	/// This includes the TrackingHelper Log methods and CreateButton's touch check.
	/// </summary>
	public static PlatformScales platform = PlatformScales.Unknown;
	/// <summary>
	/// Lets the placement and scaling helpers run SetCurrentPlatform once, on first use.
	/// </summary>
	private static bool setUpBool = false;
	/// <summary>
	/// Cached copy of the current factor, read only by ScaleElementAbs.
	/// </summary>
	static float scalePlat = 1;
	
	/// <summary>
	/// Cleared by SetUpToolKits. Only objects created after the switch use the supplied array.
	/// </summary>
	public static bool useDefault = true;
	public static int defaultKit = 0;
	
	
	public static void SetUpToolKits(UIToolkit[] uiToolkits) {
		toolkits = uiToolkits;
		useDefault = false;
	}
	/// <summary>
	/// Platform is assigned Web directly, so only the Web branch matches and scalePlat becomes 0.7.
	/// The iPad and iPhone branches would derive the factor from screen width against 1024 or 960
	/// pixels; a 2048-wide iPad would give 2. Calling this again simply refreshes scalePlat.
	/// </summary>
	public static void SetCurrentPlatform () {
		platform = PlatformScales.Web;
		Debug.Log(platform);
		if(platform == PlatformScales.iPad) {
			scaleArray[(int)platform] = Screen.width/1024.0f;
		}	
		else if(platform == PlatformScales.iPhone) {
			scaleArray[(int)platform] = Screen.width/960.0f;
		}
		else if(platform == PlatformScales.Web) {
		}
		scalePlat = scaleArray[(int)platform];
		setUpBool = true;
	}
	
	#region Text Creation
	public static UITextInstance CreateText(string text, Color color, int xOffset, int yOffset, Align align) {
		return CreateText(text, color, xOffset, yOffset, align, defaultKit);
	}
	public static UITextInstance CreateText(string text, Color color, Align align) {
		return CreateText(text, color, 0, 0, align, defaultKit);
	}
	public static UITextInstance CreateTextCenter(string text, Color color) {
		return CreateText(text, color, 0, 0, Align.Center, defaultKit);
	}
	public static UITextInstance CreateTextCenter(string text, Color color, int xOffset, int yOffset) {
		return CreateText(text, color, xOffset, yOffset, Align.Center, defaultKit);
	}
	

	/// <summary>
	/// Fills in centered, middle-aligned text at scale 1 in the built-in agencyfb-bold-numbers
	/// font.
	/// </summary>
	public static UITextInstance CreateText(string text, Color color, int xOffset, int yOffset, Align align, int kitIndex) {
		return CreateText(text, color, xOffset, yOffset, align, UITextAlignMode.Center, UITextVerticalAlignMode.Middle, 1, kitIndex);
	}
	/// <summary>
	/// A new UIText is built on every call, and the instance is placed at a screen point from the
	/// Vector2 form of PositionRelative. That call runs before scaleArray is read, so the lazy
	/// platform setup has already happened; on Web a scale of 1 becomes 0.7.
	/// </summary>
	public static UITextInstance CreateText(string text, Color color, int xOffset, int yOffset, Align align, UITextAlignMode tAlignH, UITextVerticalAlignMode tAlignV, float scale, int kitIndex) {
		// A null text passes this check unchanged. An empty string is replaced with one space, so
		// addTextInstance receives at least one character.
		if(text == string.Empty) {
			text = " ";
		}
		UIText newText;
		if(useDefault) {
			newText= new UIText("agencyfb-bold-numbers", "agencyfb-bold-numbers_0.png");
		}
		else {
			newText= new UIText(toolkits[kitIndex], "agencyfb-bold-numbers", "agencyfb-bold-numbers_0.png");
		}
		Vector2 pos = PositionRelative(align, xOffset, yOffset);
		UITextInstance temp = newText.addTextInstance(text, pos.x, pos.y, scale*scaleArray[(int)platform], 1, color, tAlignH, tAlignV);
		
		return temp;
	}
	/// <summary>
	/// Same steps as the overload above, but with a caller-chosen font name and font image.
	/// </summary>
	public static UITextInstance CreateText(string text, Color color, int xOffset, int yOffset, Align align, UITextAlignMode tAlignH, UITextVerticalAlignMode tAlignV, float scale, 
		int kitIndex, string fontName, string fontNameImg) {
		if(text == string.Empty) {
			text = " ";
		}
		UIText newText;
		if(useDefault) {
			newText= new UIText(fontName, fontNameImg);
		}
		else {
			newText= new UIText(toolkits[kitIndex], fontName, fontNameImg);
		}
		Vector2 pos = PositionRelative(align, xOffset, yOffset);
		UITextInstance temp = newText.addTextInstance(text, pos.x, pos.y, scale*scaleArray[(int)platform], 1, color, tAlignH, tAlignV);
		
		return temp;
	}
	
	public static UITextInstance CreateText(string text, Color color, Align align, int kitIndex) {
		return CreateText(text, color, 0, 0, align, kitIndex);
	}
	public static UITextInstance CreateTextCenter(string text, Color color, int kitIndex) {
		return CreateText(text, color, 0, 0, Align.Center, kitIndex);
	}
	public static UITextInstance CreateTextCenter(string text, Color color, int xOffset, int yOffset, int kitIndex) {
		return CreateText(text, color, xOffset, yOffset, Align.Center, kitIndex);
	}
	
	/// <summary>
	/// Passes kit index 1 rather than defaultKit. Once SetUpToolKits has been called, this needs an
	/// array of at least two toolkits.
	/// </summary>
	public static UITextInstance CreateTextCenter(string text, Color color, int xOffset, int yOffset, UITextAlignMode tAlignH, UITextVerticalAlignMode tAlignV, float scale) {
		return CreateText(text, color, xOffset, yOffset, Align.Center, tAlignH, tAlignV, scale, 1);
	}
	public static UITextInstance CreateTextCenter(string text, Color color, int xOffset, int yOffset, UITextAlignMode tAlignH, UITextVerticalAlignMode tAlignV, float scale, int kitIndex) {
		return CreateText(text, color, xOffset, yOffset, Align.Center, tAlignH, tAlignV, scale, kitIndex);
	}
	#endregion
	
	#region Image Creation
	public static UIImage CreateImageCenter(string name) {
		return CreateImageCenter(name, 0, 0, defaultKit);
	}
	
	public static UIImage CreateImageCenter(string name, int kitIndex) {
		return CreateImageCenter(name, 0, 0, kitIndex);
	}
	
	public static UIImage CreateImageCenter(string name, int xOffset, int yOffset) {
		return CreateImage(name, xOffset, yOffset, Align.Center, defaultKit);
	}
	
	public static UIImage CreateImageCenter(string name, int xOffset, int yOffset, int kitIndex) {
		return CreateImage(name, xOffset, yOffset, Align.Center, kitIndex);
	}
	
	public static UIImage CreateImage(string name, int xOffset, int yOffset, Align align) {
		return CreateImage(name, xOffset, yOffset, align, defaultKit);
	}
	
	/// <summary>
	/// The image is created at 0,0 and then moved. PositionRelative also sets its scale to the
	/// platform factor and returns the same object, which is cast back to UIImage.
	/// </summary>
	public static UIImage CreateImage(string name, int xOffset, int yOffset, Align align, int kitIndex) {
		UIImage newImage;
		if(useDefault) {
			newImage = UIImage.create(name, 0, 0);
		}
		else {
			newImage = UIImage.create(toolkits[kitIndex], name, 0, 0);
		}
		return (UIImage)PositionRelative(newImage, align, xOffset, yOffset);
	}
	
	public static UIImage CreateImage(string name, Align align) {
		return CreateImage(name, 0, 0, align, defaultKit);
	}
	public static UIImage CreateImage(string name, Align align, int kitIndex) {
		return CreateImage(name, 0, 0, align, kitIndex);
	}
	#endregion
	
	#region Button Creation
	
	public static UIButton CreateButtonCenter(string name, string highlightName) {
		return CreateButtonCenter(name, highlightName, 0, 0, defaultKit);
	}
	public static UIButton CreateButtonCenter(string name, string highlightName, int xOffset, int yOffset) {
		return CreateButton(name, highlightName, xOffset, yOffset, Align.Center, defaultKit);
	}
	
	public static UIButton CreateButton(string name, string highlightName, int xOffset, int yOffset, Align align) {
		return CreateButton(name, highlightName, xOffset, yOffset, align, defaultKit);
	}
	
	public static UIButton CreateButton(string name, string highlightName, Align align) {
		return CreateButton(name, highlightName, 0, 0, align, defaultKit);
	}


	public static UIButton CreateButtonCenter(string name, string highlightName, int kitIndex) {
		return CreateButtonCenter(name, highlightName, 0, 0, kitIndex);
	}
	public static UIButton CreateButtonCenter(string name, string highlightName, int xOffset, int yOffset, int kitIndex) {
		return CreateButton(name, highlightName, xOffset, yOffset, Align.Center, kitIndex);
	}
	
	public static UIButton CreateButton(string name, string highlightName, int xOffset, int yOffset, Align align, int kitIndex) {
		UIButton newButton;
		if(useDefault) {
			newButton = UIButton.create(name, highlightName, 0, 0);
		}
		else {
			newButton = UIButton.create(toolkits[kitIndex], name, highlightName, 0, 0);
		}
		// In the web player or the editor, hovering shows the highlighted frame.
		if(Application.isWebPlayer || Application.isEditor) {
			newButton.hoveredUVframe = newButton.highlightedUVframe;
		}
		// This check runs before PositionRelative triggers the lazy setup. A button created before
		// the platform was set still sees Unknown here and gets no touch offsets.
		if(platform == PlatformScales.iPhone || platform == PlatformScales.iPad) {
			newButton.normalTouchOffsets = new UIEdgeOffsets(20);
			newButton.highlightedTouchOffsets = new UIEdgeOffsets(45);
		}
		// Every button shows the custom cursor on hover, hides it on leave, and plays a random
		// mouse-click clip on touch down.
		newButton.onHoverOverEnter += delegate {
			CursorUI.Show();
		};
		newButton.onHoverOverLeave += delegate {
			CursorUI.Hide();
		};
		newButton.onTouchDown += delegate(UIButton obj) {
			AudioHelper.GetRandomClipAndPlay(AudioHelper.AudioType.MouseClick);
		};
		return (UIButton)PositionRelative(newButton, align, xOffset, yOffset);
	}
	
	public static UIButton CreateButton(string name, string highlightName, Align align, int kitIndex) {
		return CreateButton(name, highlightName, 0, 0, align, kitIndex);
	}
	#endregion
	#region Positioning
	/// <summary>
	/// Scales the object by the platform factor and scales both offsets by the same factor,
	/// truncating toward zero. It then anchors the object with UIToolkit's pixelsFrom methods,
	/// which take the y offset first. On Web an offset of 15 becomes (int)10.5, which is 10.
	/// </summary>
	public static UIObject PositionRelative(UIObject sprite, Align align, int xOffset, int yOffset) {
		if(!setUpBool) {
			SetCurrentPlatform();
		}
		sprite.autoRefreshPositionOnScaling = true;
		sprite.localScale = Vector3.one * scaleArray[(int)platform];
		xOffset = (int)(xOffset*scaleArray[(int)platform]);
		yOffset = (int)(yOffset*scaleArray[(int)platform]);
		switch(align) {
		case Align.Center:				sprite.pixelsFromCenter(yOffset, xOffset);		break;
		case Align.Top:					sprite.pixelsFromTop(yOffset, xOffset);			break;
		case Align.TopRight:			sprite.pixelsFromTopRight(yOffset, xOffset);	break;
		case Align.Right:				sprite.pixelsFromRight(yOffset, xOffset);		break;
		case Align.BottomRight:			sprite.pixelsFromBottomRight(yOffset, xOffset);	break;
		case Align.Bottom:				sprite.pixelsFromBottom(yOffset, xOffset);		break;
		case Align.BottomLeft:			sprite.pixelsFromBottomLeft(yOffset, xOffset);	break;
		case Align.Left:				sprite.pixelsFromLeft(yOffset, xOffset);		break;
		case Align.TopLeft:				sprite.pixelsFromTopLeft(yOffset, xOffset);		break;
			
		}
		return sprite;
	}
	/// <summary>
	/// Returns a screen point with y measured down from the top: Top uses 0 + yOffset and Bottom
	/// uses Screen.height - yOffset. For example, on Web at 1024x768 with BottomRight and offsets
	/// 15 and 25, these scale to 10 and 17, giving (1014, 751).
	/// </summary>
	public static Vector2 PositionRelative(Align align, int xOffset, int yOffset) {
		if(!setUpBool) {
			SetCurrentPlatform();
		}
		
		
		xOffset = (int)(xOffset*scaleArray[(int)platform]);
		yOffset = (int)(yOffset*scaleArray[(int)platform]);

		Vector2 newPos = Vector2.zero;
		switch(align) {
		// Screen.width/2 is integer division, so an odd width of 1025 gives 512.
		case Align.Center:				newPos = new Vector2(Screen.width/2 + xOffset, Screen.height/2 + yOffset);				break;
		case Align.Top:					newPos = new Vector2(Screen.width/2 + xOffset, 				0  + yOffset);				break;
		case Align.TopRight:			newPos = new Vector2(Screen.width   - xOffset, 				0  + yOffset);				break;
		case Align.Right:				newPos = new Vector2(Screen.width   - xOffset, 	Screen.height/2 + yOffset);				break;
		case Align.BottomRight:			newPos = new Vector2(Screen.width   - xOffset,  Screen.height   - yOffset);				break;
		case Align.Bottom:				newPos = new Vector2(Screen.width/2 + xOffset,  Screen.height	- yOffset);				break;
		case Align.BottomLeft:			newPos = new Vector2(0 + xOffset,  				Screen.height   - yOffset);				break;
		case Align.Left:				newPos = new Vector2(0 + xOffset, 				Screen.height/2 + yOffset);				break;
		case Align.TopLeft:				newPos = new Vector2(0 + xOffset, 				0				+ yOffset);				break;
			
		}
		return newPos;
	}
	#endregion
	#region Scaling
	/// <summary>
	/// Sets an absolute scale multiplied by the cached platform factor, replacing whatever
	/// PositionRelative applied. For example, scale 2 on Web gives 1.4 on each axis.
	/// </summary>
	public static void ScaleElementAbs(UIObject sprite, float scale) {
		sprite.autoRefreshPositionOnScaling = true;
		if(!setUpBool) {
			SetCurrentPlatform();
		}
		sprite.localScale = Vector3.one * scale*scalePlat;
	}
	/// <summary>
	/// Applies the scale exactly as given, with no platform factor and without triggering platform
	/// setup.
	/// </summary>
	public static void ScaleElementAbsNoAuto(UIObject sprite, float scale) {
		sprite.autoRefreshPositionOnScaling = true;
		sprite.localScale = Vector3.one * scale;
	}
	/// <summary>
	/// Multiplies the current local scale, so repeated calls compound; two calls with 2 quadruple
	/// it. No platform factor is read, so the lazy setup here does not change the result.
	/// </summary>
	public static void ScaleElementRel(UIObject sprite, float scale) {
		if(!setUpBool) {
			SetCurrentPlatform();
		}
		sprite.autoRefreshPositionOnScaling = true;
		sprite.localScale = sprite.localScale * scale;
	}
	#endregion
}
