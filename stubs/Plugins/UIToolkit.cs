// Stand-in for the UIToolkit UI plug-in: sprites, buttons and text placed in screen pixels
// (origin top left). The atlas art is missing, so every frame is a blank placeholder of one
// fixed size, scaled by localScale. Alpha animations run on unscaled time; each frame the
// toolkit reads Input and drives the topmost visible, enabled button under the pointer.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UIxAnchor { Left, Right, Center }
public enum UIyAnchor { Top, Bottom, Center }
public enum UITextAlignMode { Left, Center, Right }
public enum UITextVerticalAlignMode { Top, Middle, Bottom }

public struct UIEdgeOffsets {
	public int top, left, bottom, right;
	public UIEdgeOffsets (int offset) { top = left = bottom = right = offset; }
}

/// <summary>
/// This struct holds no coordinates, unlike UIToolkit's UV rectangle of an atlas frame, so setting
/// highlightedUVframe or hoveredUVframe on a button changes nothing here.
/// </summary>
public struct UIUVRect { }

public class UIToolkit : MonoBehaviour {
	/// <summary>Size in pixels of the placeholder that stands for every missing atlas frame.</summary>
	public const float frameSize = 20;

	static UIToolkit current;
	static readonly List<UIObject> elements = new List<UIObject>();
	static readonly List<UIAnimation> animations = new List<UIAnimation>();
	static UIButton pressed, hovered;

	static UIToolkit () { Engine.pluginUpdate += UpdateAll; }

	public static UIToolkit instance {
		get {
			if(!current) {
				List<UIToolkit> kits = Engine.FindAll<UIToolkit>();
				current = kits.Count > 0 ? kits[0] : new GameObject("UIToolkit").AddComponent<UIToolkit>();
			}
			return current;
		}
	}

	internal static void Add (UIObject element) { elements.Add(element); }

	static bool Live (UIObject e) { return e != null && !e.destroyed && e.manager; }

	/// <summary>The elements a player sees now, in the order they were made.</summary>
	public static List<UIObject> VisibleElements () {
		List<UIObject> shown = new List<UIObject>();
		foreach(UIObject e in elements)
			if(Live(e) && !e.hidden && e.alpha > 0.001f) shown.Add(e);
		return shown;
	}

	internal static void Animate (UIAnimation a) {
		animations.RemoveAll(other => other.target == a.target);
		animations.Add(a);
	}

	static UIButton ButtonAt (Vector2 p) {
		UIButton top = null;
		foreach(UIObject e in elements) {
			UIButton b = e as UIButton;
			if(b == null || !Live(b) || b.hidden || b.disabled || !b.Hit(p)) continue;
			if(top == null || b.zIndex <= top.zIndex) top = b;
		}
		return top;
	}

	static void Fire (Action<UIButton> handler, UIButton sender) {
		if(handler != null) Engine.Guard(() => handler(sender));
	}

	static void UpdateAll () {
		elements.RemoveAll(e => !Live(e));
		foreach(UIAnimation a in animations.ToArray()) {
			if(!Live(a.target)) { animations.Remove(a); continue; }
			if(!a.Step(Time.unscaledDeltaTime)) continue;
			animations.Remove(a);
			if(a.onComplete != null) Engine.Guard(a.onComplete);
		}

		Vector2 p = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		if(!Live(pressed)) pressed = null;
		UIButton top = ButtonAt(p);
		if(top != hovered) {
			UIButton left = hovered;
			hovered = top;
			if(left != null) Fire(left.onHoverOverLeave, left);
			if(top != null) Fire(top.onHoverOverEnter, top);
		}
		if(Input.GetMouseButtonDown(0) && top != null) {
			pressed = top;
			top.highlighted = true;
			Fire(top.onTouchDown, top);
		}
		if(Input.GetMouseButtonUp(0) && pressed != null) {
			UIButton was = pressed;
			pressed = null;
			was.highlighted = false;
			if(Live(was) && ButtonAt(p) == was) Fire(was.onTouchUpInside, was);
		}
	}
}

public class UIAnimation {
	public Action onComplete;
	internal UIObject target;
	internal float duration, from, to, elapsed;
	internal Func<float, float> ease;

	internal bool Step (float dt) {
		elapsed += dt;
		float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
		target.alphaValue = from + (to - from) * (ease != null ? ease(t) : t);
		return t >= 1;
	}
}

public class UIObject {
	internal UIToolkit manager;
	internal bool destroyed;
	internal float alphaValue = 1;
	internal float baseWidth = UIToolkit.frameSize, baseHeight = UIToolkit.frameSize;
	internal float left, top;
	Vector3 scale = Vector3.one;
	Action place;

	public string name;
	public bool autoRefreshPositionOnScaling;
	public float zIndex;
	public virtual bool hidden { get; set; }

	internal UIObject (UIToolkit manager, string name) {
		this.manager = manager;
		this.name = name;
		UIToolkit.Add(this);
	}

	public float alpha { get { return alphaValue; } }
	public float width { get { return Mathf.Abs(baseWidth * scale.x); } }
	public float height { get { return Mathf.Abs(baseHeight * scale.y); } }
	/// <summary>Where it stands on screen, in pixels from the top left.</summary>
	public Rect rect { get { return new Rect(left, top, width, height); } }

	public Vector3 localScale {
		get { return scale; }
		set {
			scale = value;
			if(autoRefreshPositionOnScaling && place != null) place();
		}
	}

	internal void Place (Action placement) {
		place = placement;
		placement();
	}

	internal void Refresh () { if(place != null) place(); }

	static float W { get { return Screen.width; } }
	static float H { get { return Screen.height; } }

	public void pixelsFromTopLeft (int y, int x) { Place(() => { left = x; top = y; }); }
	public void pixelsFromTop (int y, int x) { Place(() => { left = W / 2 + x - width / 2; top = y; }); }
	public void pixelsFromTopRight (int y, int x) { Place(() => { left = W - x - width; top = y; }); }
	public void pixelsFromRight (int y, int x) { Place(() => { left = W - x - width; top = H / 2 + y - height / 2; }); }
	public void pixelsFromBottomRight (int y, int x) { Place(() => { left = W - x - width; top = H - y - height; }); }
	public void pixelsFromBottom (int y, int x) { Place(() => { left = W / 2 + x - width / 2; top = H - y - height; }); }
	public void pixelsFromBottomLeft (int y, int x) { Place(() => { left = x; top = H - y - height; }); }
	public void pixelsFromLeft (int y, int x) { Place(() => { left = x; top = H / 2 + y - height / 2; }); }
	public void pixelsFromCenter (int y, int x) { Place(() => { left = W / 2 + x - width / 2; top = H / 2 + y - height / 2; }); }
	public void positionFromTopLeft (float yPercent, float xPercent) { Place(() => { left = xPercent * W; top = yPercent * H; }); }
	public void positionFromBottomRight (float yPercent, float xPercent) { Place(() => { left = W - xPercent * W - width; top = H - yPercent * H - height; }); }

	public UIAnimation alphaTo (float duration, float target, Func<float, float> ease = null) {
		return alphaFromTo(duration, alphaValue, target, ease);
	}

	public UIAnimation alphaFromTo (float duration, float start, float target, Func<float, float> ease = null) {
		alphaValue = start;
		UIAnimation a = new UIAnimation { target = this, duration = duration, from = start, to = target, ease = ease };
		UIToolkit.Animate(a);
		return a;
	}

	public void destroy () { destroyed = true; }
}

public class UISprite : UIObject {
	internal UISprite (UIToolkit manager, string name, int x, int y, int depth) : base(manager, name) {
		left = x;
		top = y;
		zIndex = depth;
	}
}

public class UIImage : UISprite {
	UIImage (UIToolkit manager, string name, int x, int y, int depth) : base(manager, name, x, y, depth) { }

	public static UIImage create (string filename, int xPos, int yPos) { return create(UIToolkit.instance, filename, xPos, yPos, 0); }
	public static UIImage create (UIToolkit manager, string filename, int xPos, int yPos) { return create(manager, filename, xPos, yPos, 0); }
	/// <summary>
	/// The filename is kept only as the name and no atlas frame is looked up, so each image is
	/// frameSize pixels square before localScale.
	/// </summary>
	public static UIImage create (UIToolkit manager, string filename, int xPos, int yPos, int depth) {
		return new UIImage(manager, filename, xPos, yPos, depth);
	}
}

public class UIButton : UISprite {
	public Action<UIButton> onTouchUpInside;
	public Action<UIButton> onTouchDown;
	public Action<UIButton> onHoverOverEnter;
	public Action<UIButton> onHoverOverLeave;
	public bool disabled;
	public UIEdgeOffsets normalTouchOffsets;
	public UIEdgeOffsets highlightedTouchOffsets;
	public UIUVRect highlightedUVframe;
	public UIUVRect hoveredUVframe;
	internal bool highlighted;

	UIButton (UIToolkit manager, string name, int x, int y, int depth) : base(manager, name, x, y, depth) { }

	public static UIButton create (string filename, string highlightedFilename, int xPos, int yPos) {
		return create(UIToolkit.instance, filename, highlightedFilename, xPos, yPos, 0);
	}
	public static UIButton create (UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos) {
		return create(manager, filename, highlightedFilename, xPos, yPos, 0);
	}
	/// <summary>
	/// highlightedFilename is ignored. Pressing only sets highlighted, which swaps the hit area to
	/// highlightedTouchOffsets instead of showing another frame.
	/// </summary>
	public static UIButton create (UIToolkit manager, string filename, string highlightedFilename, int xPos, int yPos, int depth) {
		return new UIButton(manager, filename, xPos, yPos, depth);
	}

	internal bool Hit (Vector2 p) {
		UIEdgeOffsets o = highlighted ? highlightedTouchOffsets : normalTouchOffsets;
		return p.x >= left - o.left && p.x < left + width + o.right && p.y >= top - o.top && p.y < top + height + o.bottom;
	}
}

public class UIText {
	readonly UIToolkit manager;

	public UIText (string fontFilename, string textureFilename) : this(UIToolkit.instance, fontFilename, textureFilename) { }
	/// <summary>
	/// Both file names are ignored and no font is loaded. Text width is glyphWidth per character
	/// times the scale, so "Score" at scale 2 is 5 × 10 × 2 = 100 pixels wide.
	/// </summary>
	public UIText (UIToolkit manager, string fontFilename, string textureFilename) {
		this.manager = manager;
	}

	public UITextInstance addTextInstance (string text, float xPos, float yPos) {
		return addTextInstance(text, xPos, yPos, 1, 0, Color.white, UITextAlignMode.Left, UITextVerticalAlignMode.Top);
	}

	public UITextInstance addTextInstance (string text, float xPos, float yPos, float scale, int depth, Color color, UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode) {
		UITextInstance t = new UITextInstance(manager, text, scale, alignMode, verticalAlignMode);
		t.zIndex = depth;
		t.Place(() => t.Anchor(xPos, yPos));
		return t;
	}
}

public class UITextInstance : UIObject {
	/// <summary>Placeholder glyph width in pixels, before the text's scale.</summary>
	public const float glyphWidth = 10;
	readonly UITextAlignMode alignMode;
	readonly UITextVerticalAlignMode verticalAlignMode;

	internal UITextInstance (UIToolkit manager, string text, float scale, UITextAlignMode alignMode, UITextVerticalAlignMode verticalAlignMode) : base(manager, text) {
		this.alignMode = alignMode;
		this.verticalAlignMode = verticalAlignMode;
		localScale = Vector3.one * scale;
		Measure();
	}

	public string text {
		get { return name; }
		set {
			name = value;
			Measure();
			Refresh();
		}
	}

	void Measure () {
		baseWidth = glyphWidth * (name ?? "").Length;
		baseHeight = UIToolkit.frameSize;
	}

	internal void Anchor (float x, float y) {
		left = alignMode == UITextAlignMode.Left ? x : alignMode == UITextAlignMode.Center ? x - width / 2 : x - width;
		top = verticalAlignMode == UITextVerticalAlignMode.Top ? y : verticalAlignMode == UITextVerticalAlignMode.Middle ? y - height / 2 : y - height;
	}
}

public static class UIRelative {
	public static float xPixelsTo (UIxAnchor anchor, float pixels) {
		return anchor == UIxAnchor.Left ? pixels : anchor == UIxAnchor.Center ? Screen.width / 2 + pixels : Screen.width - pixels;
	}

	public static float yPixelsTo (UIyAnchor anchor, float pixels) {
		return anchor == UIyAnchor.Top ? pixels : anchor == UIyAnchor.Center ? Screen.height / 2 + pixels : Screen.height - pixels;
	}
}

namespace Easing {
	public static class Linear {
		public static float easeIn (float t) { return t; }
	}
}
