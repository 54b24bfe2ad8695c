using UnityEngine;

//The hover look of the pointer: over a button (Show/Hide) or, for this frame, over a planet
public class CursorUI : MonoBehaviour {
	
	static bool overButton = false;
	static int frameShown = -1;
	
	public static bool hovering {
		get { return overButton || frameShown == Time.frameCount; }
	}
	
	public static void Show () {
		overButton = true;
	}
	
	public static void Hide () {
		overButton = false;
	}
	
	public static void ShowFrame () {
		frameShown = Time.frameCount;
	}
}
