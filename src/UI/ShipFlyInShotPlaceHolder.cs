/*
 * Provides an empty SpawnStud, so any call to that method name on this object does nothing.
 */
using UnityEngine;

public class ShipFlyInShotPlaceHolder : MonoBehaviour {

	public void SpawnStud(){
		
	}
}
