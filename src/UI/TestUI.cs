/*
 * Test harness for the ship sprite pool. Start creates the ShipSprite and Explosion pools, caps
 * the frame rate at 30 and adds buttons that take a ship from the pool at the planet object named
 * Feluica or destroy all ships. Update sends every ship to planet 5's waypoint when Space is
 * pressed, and refreshes an FPS label every updateInterval seconds.
 */
using UnityEngine;

public class TestUI : MonoBehaviour {
	
	int ship2dCount;
	
	UITextInstance shipCountText2d;
	UITextInstance fpsText;
	
	UIText textDef;
	// Use this for initialization
	void Start () {
		
		ShipSprite.CreatePool();
		Explosion.CreatePool();
		
		Application.targetFrameRate = 30;
		
		UIButton button1 = UIButton.create("play-01.png", "play-02.png", 0, 0);
		button1.normalTouchOffsets = new UIEdgeOffsets(40);
		button1.positionFromTopLeft(0, 0);
		
		UIButton button2 = UIButton.create("play-01.png", "play-02.png", 0, 0);
		button2.normalTouchOffsets = new UIEdgeOffsets(40);
		button2.positionFromTopLeft(0.5f, 0);
		
		
		
		UIButton button3 = UIButton.create("close-01.png", "close-02.png", 0, 0);
		button3.positionFromBottomRight(0, 0);
		
		
		textDef = new UIText("arial","arial.png");
		UITextInstance o = textDef.addTextInstance("Explode All",0,0);
		
		// Places the label 45 pixels from the bottom and 200 from the right edge.
		o.pixelsFromTopLeft(Screen.height - 45,Screen.width - 200);
		
		fpsText = textDef.addTextInstance("fps",0,0);
		fpsText.positionFromTopLeft(0.3f,0.1f);
		
		
		button1.onTouchUpInside += delegate(UIButton sender) {
			// The loop runs once; if the pool returns null, the handler returns.
			for(int i = 0; i < 1;i ++){
				GameObject o2 = ShipSprite.GetFromPool(ShipSprite.ShipType.MilleniumFalcon, GameObject.Find("Feluica").GetComponent<Planet>());
				
					if(o2 == null)
						return;
			}
		};
		
		button2.onTouchUpInside += delegate(UIButton sender) {
			for(int i = 0; i < 1; i++){
				GameObject o2 = ShipSprite.GetFromPool(ShipSprite.ShipType.XWing, GameObject.Find("Feluica").GetComponent<Planet>());
				
					if(o2 == null){
						return;
					}
					// Only this button increments ship2dCount; the close button resets it.
					ship2dCount++;
			}
		};
		
		button3.onTouchUpInside += delegate(UIButton sender) {
			ShipSprite.DestroyAll();
			ship2dCount = 0;
		};
	}
	
	void close(UIButton sender){
		Debug.Log ("Here");
	}
		
		float accum = 0; // FPS accumulated over the interval
		int frames = 0; // Frames drawn over the interval
		/// <summary>
		/// Starts at 0, so the first Update already ends an interval and shows a one-frame reading.
		/// </summary>
		float timeleft; // Left time for current interval
		public float updateInterval = 0.5f;
		
	// Update is called once per frame
	void Update () {
		
		if(Input.GetKeyDown(KeyCode.Space)){
			// Planet.planetList must hold at least six entries here.
			ShipSprite.SetTargetWaypointAll(Planet.planetList[5].waypoint);
		}
		
		
		timeleft -= Time.deltaTime;
        // Adds the current frame's rate scaled by timeScale; averaged over the interval's frames,
        // this gives the shown value. For example, 15 frames at 30 fps over 0.5 seconds sum to
        // 450, which displays as 30.00.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 ){
            // display two fractional digits (f2 format)
            float fps = accum/frames;
            string format = System.String.Format("{0:F2} FPS",fps);
            fpsText.text = format;
			fpsText.pixelsFromTopLeft(60,0);

            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }

	}
}
