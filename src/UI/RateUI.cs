/*
 * Builds a rating popup. It spawns a character circle chosen by faction and tweens it into place,
 * sets up a LineCircle that draws in over about a second, and fades in a set of UIToolkit images.
 * Timed Invokes then add five stars and a centre button. Every sprite goes into rateGroup, so the
 * close path can fade and destroy them together before loading the level select scene.
 */
using UnityEngine;
using System.Collections.Generic;


public class RateUI : MonoBehaviour {
	
	LineCircle lineCircle;
	MinifigCircleUI minifigCircle;
			
	
	public List<UISprite> rateGroup = new List<UISprite>();
	/// <summary>
	/// Pixel offsets from the screen centre for the five stars, one per DrawStar call, in draw
	/// order.
	/// </summary>
	Vector2[] starRel = new Vector2[]{
		new Vector2(82,-22),
		new Vector2(52, 73),
		new Vector2(-52,73),
		new Vector2(-82,-22),
		new Vector2(0, -88),
		
	};
	
	/// <summary>
	/// Advanced by each DrawStar call; five calls are scheduled to match the five offsets.
	/// </summary>
	int starIndex = 0;
	
	// Use this for initialization
	void Start () {
		RateScreen();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void RateScreen(){
		if(InputHelper.inputFaction == ShipSprite.Faction.Jedi)
			minifigCircle = ((GameObject)Instantiate(Resources.Load("CharacterPrefabs/Circles/AnakinKidCircle"))).GetComponent<MinifigCircleUI>();
		else
			minifigCircle = ((GameObject)Instantiate(Resources.Load("CharacterPrefabs/Circles/AnakinAdultCircle"))).GetComponent<MinifigCircleUI>();
		minifigCircle.transform.position = GameObject.Find("circlePos01").transform.position;
		
		
		// The circle starts at circlePos01 and moves to circlePos02 after half a second; closing
		// sends it back.
		Invoke("TweenInMinifigCircle",0.5f);
		
		foreach(Renderer r in minifigCircle.GetComponentsInChildren<Renderer>()) {
			
			// Applied to each child renderer's object, so the whole circle sits on the OverUI
			// layer.
			r.gameObject.layer = LayerMask.NameToLayer("OverUI");
			
		}
		
		lineCircle = GetComponent<LineCircle>();
		lineCircle.lineType = LineCircle.LineType.Jedi;
		lineCircle.lengthOfLineRenderer = 128;
		// endSegment starts at 0, so the circle is empty until UpdateCircle grows it.
		lineCircle.endSegment = 0;
		lineCircle.startOffset = 32;
		lineCircle.posOffset = Vector3.left * -5;
		lineCircle.radiusModifier = 2.1f;
		lineCircle.lineWidth = 0.6f;
		lineCircle.SetUp();
		
		
		rateGroup.Add(UIImage.create(UIToolkit.instance, "circle-menu-close.png",
			(int)UIRelative.xPixelsTo(UIxAnchor.Center, 0) - 165, 
			(int)UIRelative.yPixelsTo(UIyAnchor.Center, 0) - 170, 
			0
		));
		rateGroup.Add(UIImage.create(UIToolkit.instance, "circle-menu.png",
			(int)UIRelative.xPixelsTo(UIxAnchor.Center, 0), 
			(int)UIRelative.yPixelsTo(UIyAnchor.Center, 0), 
			0
		));
		rateGroup.Add(UIImage.create(UIToolkit.instance, "circle-menu-rate.png",
			(int)UIRelative.xPixelsTo(UIxAnchor.Center, 0), 
			(int)UIRelative.yPixelsTo(UIyAnchor.Center, 0), 
			0
		));
		
		
		UIButton close = UIButton.create("close-01.png","close-02.png",
			(int)UIRelative.xPixelsTo(UIxAnchor.Center, 0) - 250, 
			(int)UIRelative.yPixelsTo(UIyAnchor.Center, 0) - 233
		);
		
		rateGroup.Add(close);
		
		close.onTouchUpInside += delegate(UIButton sender) {
			RateScreenFade();
		};
		
		foreach(UISprite img in rateGroup){
			// Every sprite in the group fades in the same way; the later stars and the button
			// repeat this call.
			img.alphaFromTo(1,0,1,Easing.Linear.easeIn);
		}
		
		// Starts after one second and runs at the physics timestep.
		InvokeRepeating("UpdateCircle",1, Time.fixedDeltaTime);

		
		Invoke("DrawStar",1.2f);
		Invoke("DrawStar",1.4f);
		Invoke("DrawStar",1.6f);
		Invoke("DrawStar",1.8f);
		Invoke("DrawStar",2.0f);
		
		Invoke("DrawMiddleButton",3);
		
	}
	void TweenInMinifigCircle(){
		minifigCircle.TweenTo(GameObject.Find("circlePos02").transform.position);
	}
	void RateScreenFade(){
		
		foreach(UISprite img in rateGroup){
			img.alphaTo(1,0,Easing.Linear.easeIn);
		}
		// Destruction and the scene change wait one second after the fade starts.
		Invoke("RateScreenDestroy",1);
		minifigCircle.TweenTo(GameObject.Find("circlePos01").transform.position);
	}
	void RateScreenDestroy(){
		foreach(UISprite img in rateGroup){
			img.destroy();
		}
		
		// Returns to the level select scene by name once the sprites are destroyed.
		Application.LoadLevel("levelSelect");
	}
	
	void UpdateCircle(){
		// Grows by 128 per second, so the 128-segment line fills in about one second; it is then
		// held at 128.
		lineCircle.endSegment += Time.deltaTime * 128;
		lineCircle.UpdateCircle();
		if(lineCircle.endSegment > 128)lineCircle.endSegment = 128;
	}
	
	void DrawStar(){
		UIImage star = UIImage.create(UIToolkit.instance, "app-star-00.png", 
			(int)UIRelative.xPixelsTo(UIxAnchor.Center, 0) + (int)starRel[starIndex].x, 
			(int)UIRelative.yPixelsTo(UIyAnchor.Center, 0) + (int)starRel[starIndex].y, 
			0
		);
		
		rateGroup.Add(star);
		star.alphaFromTo(1,0,1,Easing.Linear.easeIn);
		starIndex++;
	}
	void DrawMiddleButton(){
		UIButton button1 = UIButton.create(UIToolkit.instance, "app-button-00.png", "app-button-01.png", (int)UIRelative.xPixelsTo(UIxAnchor.Center, 0f), (int)UIRelative.yPixelsTo(UIyAnchor.Center, 0f), 0);
		rateGroup.Add(button1);
		button1.alphaFromTo(1,0,1,Easing.Linear.easeIn);
		// Pressing the centre button opens an external web page.
		button1.onTouchUpInside += delegate(UIButton sender) {
			Application.OpenURL("http://www.game-studio.example");
		};
	}
}
