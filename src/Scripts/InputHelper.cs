/*
 * Turns mouse input into planet selection and fleet orders. Each frame Update raycasts the cursor
 * onto the Planets layer. Pressing on a selectable planet adds it to planetsSelected, while
 * pressing empty space clears the selection and starts a drag box whose planets, read from
 * InputCollider.planetsSelected, become the selection. Releasing over a different planet launches
 * ships from every selected planet toward it. While the button is held, selected planets draw
 * attack beams to the hovered planet or the cursor, and the arrow marker shows whether that planet
 * is reachable.
 */
using UnityEngine;
using System.Collections.Generic;

public class InputHelper : MonoBehaviour
{
	[HideInInspector]
	public bool	pause;

	/// <summary>
	/// Copied from the inspector field faction in Start; the selection and launch checks read this
	/// static value.
	/// </summary>
	public static ShipSprite.Faction inputFaction = ShipSprite.Faction.Jedi;	
	Rect selectionRect = new Rect(0, 0, 0, 0);
	Rect selectionRectTemp = new Rect(0, 0, 0, 0);
	bool updateRect;
	List< Planet> planetsSelected = new List<Planet>();
	GameObject selectionBox;
	
	public ShipSprite.Faction faction = ShipSprite.Faction.Jedi;

	public static InputHelper inputHelperStatic;
	int mask;
	Texture2D spacerImg;

	void Start()
	{
		inputFaction = faction;
		spacerImg = Resources.Load("spacer") as Texture2D;
		GameObject go = Instantiate(Resources.Load("ArrowHighlight")) as GameObject;
		arrowHighlight = go.GetComponent<ArrowHighlight>();
		arrowHighlight.Hide();
		
		inputHelperStatic = this;
		// Layer mask so the raycast in RayCastPlanet hits only objects on the Planets layer.
		mask = 1 << LayerMask.NameToLayer("Planets");
		selectionBox = Instantiate(Resources.Load("SelectionBox")) as GameObject;
	}
	
	public static float launchPercent = .5f;

	public static Vector3 lastPos = Vector3.zero;
	ArrowHighlight arrowHighlight;
	Planet rayPlanet; 
	float	tapTimer;
	
	bool	justDoubleTapped;
	void	Update()
	{
		if(pause) 		return;
		
		// The hover highlight is dropped every frame unless the planet is selected; near the end
		// of Update it is re-applied only when the hovered planet is reachable.
		if(rayPlanet && !planetsSelected.Contains(rayPlanet))
			rayPlanet.Unhighlight();
		rayPlanet = RayCastPlanet();
		
		if(Input.GetMouseButtonDown(0))
		{
			if(rayPlanet)
			{
				CheckTap(rayPlanet);
			}
			else
			{
				ClearPlanetsSelected();
				SetUpSelectionBox();
			}
			
		}
		else
		if(Input.GetMouseButtonUp(0))
		{
			if(!rayPlanet && !updateRect)
			{
				ClearPlanetsSelected();
			}
			else
			if(!updateRect && rayPlanet && planetsSelected.Count > 0 && rayPlanet != planetsSelected[0])
			{			
				if(!justDoubleTapped)	PerformMove(rayPlanet);
			}
			else
			if(updateRect)
			{
				// Collapses the drag box onto the camera with zero scale so it no longer shows.
				selectionBox.transform.position = camera.transform.position;
				selectionBox.transform.localScale = Vector3.zero;
				HighlightBoxUI.HideOffscreen();
				updateRect = false;
			}
			// Reset on every release, so a double tap suppresses only the launch of that same
			// press.
			justDoubleTapped = false;
			arrowHighlight.Hide();
		}

		if(Input.GetMouseButton(0))
		{
			if(rayPlanet)
			{
				CheckTargetPlanetWithArrows(rayPlanet);
				foreach(var selected in planetsSelected)
				{
					selected.DrawAttackBeam(rayPlanet);
				}
			}
			else
			{
				arrowHighlight.Hide();
				if(Input.GetMouseButton(0))
				{	
					Debug.Log ("Drawing Attack Mouse");
					foreach(var selected in planetsSelected)
					{
						selected.DrawAttackBeamMouse();
					}
				}
				else
				{
					foreach(Planet planet in planetsSelected)
					{
						planet.HideAttackBeam();
					}
				}
			}
			if(updateRect)
			{
				UpdateSelectionBox();
				SelectionBoxUpdate();
			}
		}

		if(rayPlanet && planetsSelected.Count > 0)
		{
			if(CheckPlanetAccessable(rayPlanet))
			{
				rayPlanet.Highlight();
		    }
		}
	}

	Planet RayCastPlanet()
	{
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		// Stored every frame as the point 5.6 units along the cursor ray, whether or not a planet
		// is hit.
		lastPos = ray.GetPoint(5.6f);
		// The ray is capped at 10 units, and a hit object without a Planet component counts as no
		// planet.
		if(Physics.Raycast(ray, out hit, 10.0f, mask))
		{
			if(hit.collider.gameObject.GetComponent<Planet>())
			{
				CursorUI.ShowFrame();
				return hit.collider.gameObject.GetComponent<Planet>();
			}
			else
				return null;
		}
		else
		{
			return null;
		}
	}

	void CheckTap(Planet selectedPlanet)
	{
		if(!selectedPlanet)
		{
			ClearPlanetsSelected();
			return;
		}

		if(CheckSelectable(selectedPlanet))
		{
			AudioHelper.PlayClip(Resources.Load("Audio/SoundEffectsUI/in-game_pressPlanet") as AudioClip);
			if(!planetsSelected.Contains(selectedPlanet)) planetsSelected.Add(selectedPlanet);
			selectedPlanet.Highlight();
		}
	}
	
	/// <summary>
	/// The first call only arms a 0.3 s window; a call while tapTimer is still positive marks a
	/// double tap and replaces the selection with every planet in Planet.planetList owned by
	/// inputFaction.
	/// </summary>
	void CheckDoubleTap()
	{
		if(tapTimer <= 0)
		{
			tapTimer = .3f;
			return;
		}
		else
		{
			justDoubleTapped = true;
		}
		ClearPlanetsSelected();
		foreach(Planet planet in Planet.planetList)
		{
			if(planet.faction == inputFaction)
			{
				planetsSelected.Add(planet);
				planet.Highlight();
			}
		}
	}
	
	
	/// <summary>
	/// A planet is selectable when the player's faction owns it or when it holds that faction's
	/// ships in the matching list.
	/// </summary>
	bool CheckSelectable( Planet selectedPlanet)
	{
		if(selectedPlanet.faction == InputHelper.inputFaction ||
		   (InputHelper.inputFaction == ShipSprite.Faction.Jedi && selectedPlanet.shipsJedi.Count > 0) ||
		   (InputHelper.inputFaction == ShipSprite.Faction.DarkSide && selectedPlanet.shipsDarkSide.Count > 0) ||
		   (InputHelper.inputFaction == ShipSprite.Faction.Other && selectedPlanet.shipsOther.Count > 0))
		    return true;
		return false;
	}
	
	/// <summary>
	/// Relies on inputHelperStatic, which is assigned only in Start.
	/// </summary>
	public static void Pause(bool pauseInput)
	{
		inputHelperStatic.pause = pauseInput;
	}
	
	void PerformMove( Planet targetPlanet)
	{
		PerformMove(targetPlanet, launchPercent);
	}
	
	void PerformMove( Planet targetPlanet, float launchPercent)
	{
		AudioHelper.GetRandomClipAndPlay(AudioHelper.AudioType.MouseClick);
		foreach(var selected in planetsSelected)
		{
			selected.Launch(launchPercent, targetPlanet, InputHelper.inputFaction);
		}
		ClearPlanetsSelected();
	}
	
	void SetUpSelectionBox()
	{
		foreach(Planet planet in	planetsSelected)
		{
			planet.Unhighlight();
		}
		planetsSelected.Clear();
		// selectionRect measures y from the top of the screen, while selectionRectTemp keeps the
		// raw mouse y; with Screen.height 768 and mouse y 700, these are 68 and 700.
		selectionRect.x = Input.mousePosition.x;
		selectionRect.y = Mathf.Abs(Input.mousePosition.y - Screen.height);
		
		selectionRectTemp.x = Input.mousePosition.x;
		selectionRectTemp.y = Input.mousePosition.y;
		updateRect = true;
	}
	
	void UpdateSelectionBox()
	{
		// Sizes are signed, so dragging left or up gives negative values. With Screen.height 768,
		// a drag from (100, 700) to (300, 500) gives width 200 and height 268 - 68 = 200, so
		// botRight is taken at screen point (300, 500).
		selectionRect.width = Input.mousePosition.x - selectionRect.x;
		selectionRect.height = (Mathf.Abs(Input.mousePosition.y - Screen.height)) - selectionRect.y;
		selectionRectTemp.width = Input.mousePosition.x - selectionRect.x;
		selectionRectTemp.height = (Input.mousePosition.y) - selectionRectTemp.y;
		Vector3 topLeft = Camera.main.ScreenToWorldPoint(new Vector3(selectionRectTemp.x, selectionRectTemp.y, 0));
		Vector3 botRight = Camera.main.ScreenToWorldPoint(new Vector3(selectionRectTemp.x+selectionRect.width, selectionRectTemp.y-selectionRect.height, 0));
		// The box is centred between the two world corners; its x scale is fixed at 20 and its y
		// and z scales span the corners.
		selectionBox.transform.position = topLeft + ((botRight - topLeft) * .5f);
		selectionBox.transform.localScale = new Vector3(20, Mathf.Abs(topLeft.y-botRight.y), topLeft.z-botRight.z);
		HighlightBoxUI.UpdateSizeStatic(topLeft, botRight);
	}
	
	void SelectionBoxUpdate()
	{
		// The selection is rebuilt every held frame, so planets that leave the box drop out of it.
		ClearPlanetsSelected();
		foreach(Planet planet in InputCollider.planetsSelected)
		{
			if(CheckSelectable(planet))
			{
				planet.Highlight();
				planetsSelected.Add(planet);
			}
		}
	}

	void ClearPlanetsSelected()
	{
		foreach(Planet planet in	planetsSelected)
		{
			planet.HideAttackBeam();
			planet.Unhighlight();
		}
		planetsSelected.Clear();
	}

	void CheckTargetPlanetWithArrows(Planet planet)
	{	
		arrowHighlight.ChangeFaction(inputFaction);
		
		// A target that no selected planet can reach shows the arrow with ShipSprite.Faction.None.
		if(!CheckPlanetAccessable(planet))
		{
			arrowHighlight.ChangeFaction(ShipSprite.Faction.None);
		}
		
		arrowHighlight.HighlightPlanet(planet);
	}

	/// <summary>
	/// True when the planet is itself selected or lists any selected planet in planetsAccessable;
	/// an empty selection gives false.
	/// </summary>
	bool CheckPlanetAccessable(Planet planet)
	{
		foreach(Planet selected in	planetsSelected)
		{		
			if(planet.planetsAccessable.Contains(selected) || planet == selected)
				return true;
		}
		return false;
	}
	
	void OnGUI()
	{
		if(updateRect)
		{
		}
	}
}
