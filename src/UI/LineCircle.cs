/*
 * SetUp finds or adds the LineRenderer, colours it by lineType and sets its width; UpdateCircle
 * needs the renderer that SetUp stores, so SetUp must run first.
 */
using UnityEngine;

//An arc of a circle drawn with a LineRenderer: endSegment of lengthOfLineRenderer segments
public class LineCircle : MonoBehaviour {
	
	public enum LineType { Jedi, DarkSide }
	
	public LineType lineType = LineType.Jedi;
	public int lengthOfLineRenderer = 128;
	public float endSegment = 0;
	public int startOffset = 0;
	public Vector3 posOffset = Vector3.zero;
	public float radiusModifier = 1;
	public float lineWidth = 0.1f;
	
	LineRenderer lineRenderer;
	
	public void SetUp () {
		lineRenderer = GetComponent<LineRenderer>();
		if(lineRenderer == null) lineRenderer = gameObject.AddComponent<LineRenderer>();
		
		if(lineType == LineType.Jedi)
			lineRenderer.material.color = new Color(0.168f, 0.411f, 0.89f);
		else
			lineRenderer.material.color = new Color(0.89411765f, 0.1764706f, 0.1764706f);
		lineRenderer.SetWidth(lineWidth, lineWidth);
		UpdateCircle();
	}
	
	public void UpdateCircle () {
		// An endSegment of 32.7 with 128 segments gives 32 points, a quarter turn; any value above
		// lengthOfLineRenderer stops at one full turn.
		int segments = Mathf.Clamp(Mathf.FloorToInt(endSegment), 0, lengthOfLineRenderer);
		lineRenderer.SetVertexCount(segments);
		for(int i = 0; i < segments; i++) {
			// startOffset turns the start by whole segments; the points lie in the world Y-Z plane
			// around the position plus posOffset.
			float angle = (i + startOffset) * 2 * Mathf.PI / lengthOfLineRenderer;
			lineRenderer.SetPosition(i, transform.position + posOffset + new Vector3(0, Mathf.Sin(angle), Mathf.Cos(angle)) * radiusModifier);
		}
	}
}
