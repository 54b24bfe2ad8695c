/*
 * Plays a scripted tutorial in which a fake cursor, driven by scheduled Invoke calls, moves
 * between set positions and presses and releases. This drives the same select-and-launch planet
 * logic as play: selection, hover highlighting, attack beams and launches. After resetTime, or
 * when the fast-forward button is touched, Done clears the shared static game state (planet list,
 * pools, minifig and stud registries, special-attack settings, time scale) and loads levelName.
 * Awake must run first, so that the pools and Planet statics exist before Start schedules the
 * script.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialOne : MonoBehaviour {
	
	public static Quaternion skyboxCamRot = Quaternion.identity;
	
	public GameObject cursor;
	public GameObject crosshair;
	
	/// <summary>
	/// Each entry of cursorMoveTime fires IncrementPos once, and the cursor then heads for
	/// cursorMovePos[moveIndex - 1]. The third fired time, for example, targets cursorMovePos[2].
	/// </summary>
	public Vector3[] cursorMovePos;
	public float[] cursorMoveTime;
	
	/// <summary>
	/// Parallel arrays: entry i schedules ClickDown when cursorClickDown[i] is true and ClickUp
	/// otherwise, so cursorClickDown needs at least as many entries.
	/// </summary>
	public float[] cursorClickTime;
	public bool[] cursorClickDown;
	
	public GameObject minifig;
	public GameObject minifigEnemy;
	
	/// <summary>
	/// Zero means no move has fired yet, so Update leaves the cursor where it is.
	/// </summary>
	private int moveIndex;
	private int clickIndex;
	
	public string levelName;
	
	/// <summary>
	/// Source planets picked by the current press; they are launched together in PerformMove.
	/// </summary>
	private List<Planet> planetsSelected = new List<Planet>();
	
	/// <summary>
	/// rayPlanet is refreshed every frame from the cursor raycast, and prevRayPlanet remembers the
	/// hovered target so it can be unhighlighted later.
	/// </summary>
	private Planet rayPlanet;
	private Planet prevRayPlanet;
	
	private GreyFade gFade;
	private UIButton ffBut;
	
	public ShipSprite.ShipType jediShip = ShipSprite.ShipType.XWing;
	public ShipSprite.ShipType darkSideShip = ShipSprite.ShipType.TieFighter;
	public ShipSprite.ShipType otherShip = ShipSprite.ShipType.BountyHunterAssultGun;
	
	public string specialWepName = "Wompa";
	public float resetTime = 40f;
	
	public GameObject specialBg;
	public GameObject specialCancel;
	public GameObject specialWeapon;
	public GameObject specialReady;
	
	/// <summary>
	/// At these defaults the special steps come long after the 40 s resetTime, so they only play
	/// when set lower in the inspector.
	/// </summary>
	public float specialNotReadyTime = 1002f;
	public float specialReadyTime = 1000f;
	public float specialCancelTime = 1001f;
	public float specialActivateTime = 1002f;
	
	public SpecialAttackHelper.AttackType specialType = SpecialAttackHelper.AttackType.None;
	
	private void Awake()
	{
		SpecialReady();
		
		AudioHelper.SetUp();
		
		Planet.planetList = new List<Planet>();
		Planet.jediShipType = jediShip;
		Planet.darkSideShipType = darkSideShip;
		Planet.otherShipType = otherShip;
		
		Ship3D.CreatePool();
		Explosion.CreatePool();
		Shot.CreatePool();
		ThrusterAnim.SetupMat();
		
		UIHelper.SetCurrentPlatform();
		if (UIHelper.platform == UIHelper.PlatformScales.Web)
		{
			GetComponentInChildren<Light>().intensity = 0.65f;
		}
		else
		{
			GetComponentInChildren<Light>().intensity = 0.65f;
		}
		
		GameObject fadeObj = (GameObject)Instantiate(Resources.Load("BlackOut"));
		gFade = fadeObj.GetComponent<GreyFade>();
		gFade.transform.position += new Vector3(2.3f, 0, 0);
		
		gFade.StartFadeOutObj();
	}
	
	void Start () {
		// The 1.4 time scale also speeds up every Invoke delay and WaitForSeconds here, so a 10 s
		// cursor time passes in about 7.1 real seconds. ResetValues restores 1.
		Time.timeScale = 1.4f;
		    Invoke("SpecialNotReady", specialNotReadyTime);
		Invoke("SpecialReady", specialReadyTime);
		Invoke("SpecialCancel", specialCancelTime);
		Invoke("ActivateSpecial", specialActivateTime);
		SpecialAttackHelper.attackTypeStatic = specialType;
		SpecialAttackHelper.manualSetUp = true;
		SetUp();
	}
	
	private void SetUp()
	{
		GameObject.Find("Skybox Camera").transform.rotation = skyboxCamRot;
		// Started by name so that StopCoroutine("Reset") in Done can stop it, because a string
		// stop only matches coroutines started by string.
		StartCoroutine("Reset");
		
		// Every entry queues its own IncrementPos call, so repeated names do not replace one
		// another.
		for (int i = 0; i < cursorMoveTime.Length; ++i)
		{
			Invoke("IncrementPos", cursorMoveTime[i]);
		}
		
		for (int i = 0; i < cursorClickTime.Length; ++i)
		{
			if (cursorClickDown[i])
			{
				Invoke("ClickDown", cursorClickTime[i]);
			}
			else
			{
				Invoke("ClickUp", cursorClickTime[i]);
			}
		}
		
		ffBut = UIHelper.CreateButtonCenter("op-button-ff-01.png", "op-button-ff-02.png", 0, 230);
		ffBut.alphaFromTo(0.5f, 0, 1, Easing.Linear.easeIn);
		// Touching fast-forward runs Done at once, skipping the rest of the script.
		ffBut.onTouchDown += (UIButton obj) => {
			StartCoroutine(Done());
		};
		
		OptionsScreensUI.optionsScreensUI.DrawBorders();
		
		AddBottomUI();
	}

	private void AddBottomUI()
	{
		UIHelper.SetCurrentPlatform();
		GameObject buttonBase;
		if (UIHelper.platform == UIHelper.PlatformScales.iPhone)
		{
			buttonBase = (GameObject)Instantiate(Resources.Load("BottomUIIPhone"));
		}
		else
		{
			buttonBase = (GameObject)Instantiate(Resources.Load("BottomUI"));
		}
		
		buttonBase.transform.localScale = new Vector3(1f, 1.495f, 1.46f);
		buttonBase.transform.position += new Vector3(0, -0.06f, 0);
		
		// The minifigs are placed 1.4 units left of the "leftPlayer" and "rightPlayer" objects,
		// which the loaded bottom UI is expected to provide.
		minifig.transform.position = GameObject.Find("leftPlayer").transform.position + new Vector3(-1.4f, 0, 0);
		if (GameObject.Find("Special"))
		{
			GameObject.Find("Special").transform.position = GameObject.Find("ReadyArrow").transform.position;
		}
		
		if (minifigEnemy)
		{
			minifigEnemy.transform.position = GameObject.Find("rightPlayer").transform.position + new Vector3(-1.4f, 0, 0);
		}
	}
	
	private void SpecialReady()
	{
		// Only specialBg is checked; the other three icons are assumed to be assigned whenever it
		// is.
		if (specialBg != null)
		{
			specialBg.renderer.enabled = true;
			specialCancel.renderer.enabled = false;
			specialWeapon.renderer.enabled = false;
			specialReady.renderer.enabled = true;
		}
	}
	
	private void SpecialCancel()
	{
		if (specialBg != null)
		{
			crosshair.renderer.enabled = true;
			specialBg.renderer.enabled = true;
			specialCancel.renderer.enabled = true;
			specialWeapon.renderer.enabled = false;
			specialReady.renderer.enabled = false;
		}
	}
	
	private void ActivateSpecial()
	{
		crosshair.renderer.enabled = false;
		GameObject prefab = (GameObject)Instantiate(Resources.Load("Specials/" + specialWepName));
		prefab.transform.position = cursor.transform.position;
	}
	
	private void SpecialNotReady()
	{
		if (specialBg != null)
		{
			specialBg.renderer.enabled = true;
			specialCancel.renderer.enabled = false;
			specialWeapon.renderer.enabled = true;
			specialReady.renderer.enabled = false;
		}
	}
	
	/// <summary>
	/// Waits resetTime in scaled time, then ends the tutorial as if fast-forward were pressed.
	/// </summary>
	private IEnumerator Reset()
	{
		yield return new WaitForSeconds(resetTime);
		StartCoroutine(Done());
	}
	
	private void ResetValues()
	{
		SpecialAttackHelper.attackTypeStatic = SpecialAttackHelper.AttackType.None;
		SpecialAttackHelper.manualSetUp = false;
		
		MiniFig.miniFigDict.Clear();
		
		Planet.planetList = new List<Planet>();
		
		Ship3D.Clear();
		Explosion.Clear();
		Shot.Clear();
		MiniFig.miniFigDict.Clear();
		StudPile.studPiles.Clear();
		
		Time.timeScale = 1f;
	}
	
	private IEnumerator Done()
	{
		// Stops the timer so that an early fast-forward is not followed by a second Done.
		StopCoroutine("Reset");
		// Resetting here also sets the time scale to 1, so the following one-second wait lasts one
		// real second.
		ResetValues();
		skyboxCamRot = Quaternion.identity;
		
		gFade.StartFadeInObj();
		ffBut.alphaTo(0.5f, 0, Easing.Linear.easeIn);
		if (crosshair != null)
		{
			crosshair.renderer.enabled = false;
		}
		cursor.renderer.enabled = false;
		
		yield return new WaitForSeconds(1f);
		
		// Runs again after the fade, so anything registered during that second is cleared too.
		ResetValues();
		Resources.UnloadUnusedAssets();
		GameUI.ResetGame();
		Application.LoadLevel(levelName);
	}
	
	private void Update()
	{
		rayPlanet = RayCastPlanet();
		// Skips the move before the first IncrementPos (index -1) and once moveIndex exceeds the
		// number of positions. The Lerp closes about 5% of the gap per frame at 60 fps.
		if (moveIndex - 1 < cursorMovePos.Length && moveIndex - 1 >= 0)
		{
			cursor.transform.position = Vector3.Lerp(cursor.transform.position, cursorMovePos[moveIndex - 1], Time.deltaTime * 3);
			if (crosshair != null)
			{
				// The crosshair lerps from the cursor's already updated position, so it sits
				// slightly further toward the target.
				crosshair.transform.position = Vector3.Lerp(cursor.transform.position, cursorMovePos[moveIndex - 1], Time.deltaTime * 3);
			}
		}
	}
	
	private void IncrementPos()
	{
		moveIndex++;
	}
	
	private void ClickDown()
	{
		Debug.Log("ClickDown");
		ClickCursorDown();
		// While held, ClickCursorStay runs every 0.0333 s until ClickUp cancels it.
		InvokeRepeating("ClickCursorStay", 0.0333f, 0.0333f);
	}
	
	private void ClickUp()
	{
		Debug.Log("ClickUp");
		
		CancelInvoke("ClickCursorStay");
		ClickCursorUp();
	}
	
	private void ClickCursorDown()
	{
		if (rayPlanet
			&& !planetsSelected.Contains(rayPlanet))
		{
			rayPlanet.Unhighlight();
		}
		
		// A press on a planet adds it to the selection; a press on empty space clears the
		// selection.
		if (rayPlanet)
		{
			AudioHelper.PlayClip(Resources.Load("Audio/SoundEffectsUI/in-game_pressPlanet") as AudioClip);
			planetsSelected.Add(rayPlanet);
			rayPlanet.Highlight();
		}
		else
		{
			ClearPlanetsSelected();
		}
		
		if (rayPlanet
			&& planetsSelected.Count > 0)
		{
			rayPlanet.Highlight();
		}
	}
	
	private void ClickCursorUp()
	{
		// Releasing over empty space drops the selection. Releasing over a planet other than the
		// first selected one launches; releasing over the first selected one keeps the selection.
		if (!rayPlanet)
		{
			ClearPlanetsSelected();
		}
		else if (rayPlanet
				&& planetsSelected.Count > 0
				&& rayPlanet != planetsSelected[0])
		{
			PerformMove(rayPlanet);
		}
		
		if (prevRayPlanet != null)
		{
			prevRayPlanet.Unhighlight();
			prevRayPlanet = null;
		}
	}
	
	private void ClickCursorStay()
	{
		if (rayPlanet)
		{
			foreach (Planet planet in planetsSelected)
			{
				// Only a planet reachable from at least one selected planet is marked as the hover
				// target.
				if (planet.planetsAccessable.Contains(rayPlanet))
				{
					prevRayPlanet = rayPlanet;
					rayPlanet.Highlight();
				}
			}
			
			foreach (Planet planet in planetsSelected)
			{
				planet.DrawAttackBeam(rayPlanet);
			}
		}
		else
		{
			// When the cursor leaves a target, that target is unhighlighted unless it is itself
			// selected, and beams follow the cursor position instead.
			if (prevRayPlanet != null)
			{
				if (!planetsSelected.Contains(prevRayPlanet))
				{
					prevRayPlanet.Unhighlight();
				}
				prevRayPlanet = null;
			}
			
			foreach (Planet planet in planetsSelected)
			{
				planet.DrawAttackBeamManual(cursor.transform.position);
			}
		}
	}
	
	private Planet RayCastPlanet()
	{
		RaycastHit hit;
		// Casts 30 units along +x from the cursor against the Planets layer only, so other
		// colliders in the way are ignored.
		Ray ray = new Ray(cursor.transform.position, new Vector3(1, 0, 0));
		if (Physics.Raycast(ray, out hit, 30, 1 << LayerMask.NameToLayer("Planets")))
		{
			if (hit.collider.gameObject.GetComponent<Planet>())
			{
				return hit.collider.gameObject.GetComponent<Planet>();
			}
			else
			{
				return null;
			}
		}
		
		return null;
	}
	
	private void ClearPlanetsSelected()
	{
		foreach (Planet planet in planetsSelected)
		{
			planet.HideAttackBeam();
			planet.Unhighlight();
		}
		
		planetsSelected.Clear();
	}
	
	private void PerformMove(Planet targetPlanet)
	{
		AudioHelper.GetRandomClipAndPlay(AudioHelper.AudioType.MouseClick);
		
		foreach (Planet planet in planetsSelected)
		{
			// Every selected planet launches at the same target with the player's faction, and
			// then the selection is cleared.
			planet.Launch(0.5f, targetPlanet, InputHelper.inputFaction);
		}
		
		ClearPlanetsSelected();
	}
}
