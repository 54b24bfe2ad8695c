/*
 * Plays a tower opening animation and moves a ship out of it. Start fixes the background tower on
 * frame 15, plays the looping open sequence with SpawnShip as its callback alongside 8, and moves
 * the ship forward on a repeating timer. Update drives the animation with callbacks, so SpawnShip
 * can reset the ship to spawnPos.
 */
using UnityEngine;

public class ShipsProducedUI : MonoBehaviour {
	public GameObject ship;
	public GameObject tower;
	public GameObject towerBg;
	public GameObject spawnPos;
	
	SpriteAnim tAnim;
	SpriteAnim tAnimBg;
	// Use this for initialization
	void Start () {
		
		tAnimBg = new SpriteAnim(towerBg,4,4);
		tAnimBg.setFrame(15);
		
		tAnim = new SpriteAnim(tower,4,4);
		tAnim.addAnimation("open", new int[]{8,9,10,
			11,12,13,14,14,14,
			14,14,14,14,14,14,
			14,14,14,14,14,14,
			14,14,14,
			13,12,11,10,9,8,
			8,8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
			8,
		}, new int[]{8}, new SpriteAnim.AnimDoneDel[]{SpawnShip}, 0.0666f,true);
		tAnim.play("open");
		InvokeRepeating("MoveShip",0.0333f, 0.0333f);
	
	}
	
	// Update is called once per frame
	void Update () {
		tAnim.updateWithCallbacks();
	}
	
	void SpawnShip(string animName){
		ship.transform.position = spawnPos.transform.position;
	}
	
	void MoveShip(){
		// Moves the ship 0.65 units per second along its forward axis.
		ship.transform.position += ship.transform.forward * 0.0333f * 0.65f;
	}
}
