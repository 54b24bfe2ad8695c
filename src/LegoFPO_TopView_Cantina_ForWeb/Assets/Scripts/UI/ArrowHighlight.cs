/*
 * Moves a four-arrow selection marker onto a target object and keeps it slowly spinning. Start
 * pulls each corner arrow onto the midPoint collider's bounds. HighlightPlane moves and sizes the
 * marker to a target, Hide parks it far to the side, and ChangeFaction swaps all arrow materials.
 */
using UnityEngine;

public class ArrowHighlight : MonoBehaviour {
	
	public GameObject midPoint;
	
	public GameObject tlArrow;
	public GameObject trArrow;
	public GameObject blArrow;
	public GameObject brArrow;

	void Start () {
		// ClosestPointOnBounds gives the nearest point on the collider's bounding box; an arrow
		// already inside the box keeps its position.
		tlArrow.transform.position = midPoint.collider.ClosestPointOnBounds(tlArrow.transform.position);
		trArrow.transform.position = midPoint.collider.ClosestPointOnBounds(trArrow.transform.position);
		blArrow.transform.position = midPoint.collider.ClosestPointOnBounds(blArrow.transform.position);
		brArrow.transform.position = midPoint.collider.ClosestPointOnBounds(brArrow.transform.position);
	}
	
	void Update () {
		transform.RotateAroundLocal(Vector3.left, 1 * Time.deltaTime);
	}
	
	public void HighlightPlanet(Planet planet)
	{
		HighlightPlane(planet.gameObject);
	}
	
	public void HighlightPlane(GameObject go)
	{
		transform.position = go.transform.position;
		// The marker scales with the target's y scale times 0.9, and the arrows get the inverse
		// scale. For example, a y scale of 2 gives a marker of 1.8 and arrows of 0.5.
		transform.localScale = (Vector3.one * 0.9f) * go.transform.localScale.y;
		
		tlArrow.transform.localScale = Vector3.one / (go.transform.localScale.y * 1f);
		trArrow.transform.localScale = Vector3.one / (go.transform.localScale.y * 1f);
		blArrow.transform.localScale = Vector3.one / (go.transform.localScale.y * 1f);
		brArrow.transform.localScale = Vector3.one / (go.transform.localScale.y * 1f);
	}
	
	public void Hide()
	{
		// x = 50 places the marker away from the play area instead of disabling it.
		transform.position = new Vector3(50, 0, 0);
	}
	
	public void ChangeFaction(ShipSprite.Faction newFaction)
	{
		// The path is built from the enum name; if no material exists under that name, `as
		// Material` yields null.
		tlArrow.renderer.material = Resources.Load("Capture/selection-arrow-" + newFaction) as Material;
		trArrow.renderer.material = Resources.Load("Capture/selection-arrow-" + newFaction) as Material;
		blArrow.renderer.material = Resources.Load("Capture/selection-arrow-" + newFaction) as Material;
		brArrow.renderer.material = Resources.Load("Capture/selection-arrow-" + newFaction) as Material;
	}
}
