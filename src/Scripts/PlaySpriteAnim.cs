/*
 * Sets up a SpriteAnim on this object with two animations, "idle" over tiles hideStart to hideEnd
 * and "show" over showStart to showEnd, each at 0.0333 s per frame, and advances it every Update.
 * With playAuto it starts on "idle", otherwise on "show".
 */
using UnityEngine;

public class PlaySpriteAnim : MonoBehaviour {

	[HideInInspector]
	public SpriteAnim sAnim;
	public bool playAuto;
	public int hideStart;
	public int hideEnd;
	public int showStart = 1;
	public int showEnd = 1;
	public int tileWidth = 10;
	public int tileHeight = 10;
	public bool loop = true;
	void Start ()
	{
		// Both ranges are inclusive; the defaults give idle the single tile 0 and show the single
		// tile 1.
		int[] aIds = new int[hideEnd - hideStart + 1];
		for(int i = hideStart; i <= hideEnd; i++)
		{
			aIds[i-hideStart] = i;
		}
		int[] bIds = new int[showEnd - showStart + 1];
		for(int i = showStart; i <= showEnd; i++)
		{
			bIds[i-showStart] = i;
		}
		
		sAnim = new SpriteAnim(gameObject, tileWidth, tileHeight);
		sAnim.addAnimation("idle", aIds, .0333f, loop);
		sAnim.addAnimation("show", bIds, .0333f, loop);
		if(playAuto)
		{
			Hide();
		}
		else
		{
			Show ();
		}
	}
	
	void Update ()
	{
		sAnim.update();
	}
	
	public	void Show()
	{
		sAnim.play("show");
	}
	
	public	void Hide()
	{
		sAnim.play("idle");
	}
}
