using UnityEngine;

//The drag-selection box, drawn between two world points, or put away
public class HighlightBoxUI : MonoBehaviour {
	
	static HighlightBoxUI box;
	
	public Vector3 offscreen = new Vector3(50, 0, 0);
	
	void Awake () {
		box = this;
		Hide();
	}
	
	public static void UpdateSizeStatic (Vector3 topLeft, Vector3 bottomRight) {
		if(box != null) box.UpdateSize(topLeft, bottomRight);
	}
	
	public static void HideOffscreen () {
		if(box != null) box.Hide();
	}
	
	public void UpdateSize (Vector3 topLeft, Vector3 bottomRight) {
		//the points lie in the camera's own plane: stand the box a little in front of it, where it is drawn
		transform.position = (topLeft + bottomRight) * 0.5f + Camera.main.transform.forward;
		transform.localScale = new Vector3(1, Mathf.Abs(topLeft.y - bottomRight.y), Mathf.Abs(topLeft.z - bottomRight.z));
		renderer.enabled = true;
	}
	
	void Hide () {
		transform.position = offscreen;
		transform.localScale = Vector3.zero;
		renderer.enabled = false;
	}
}
