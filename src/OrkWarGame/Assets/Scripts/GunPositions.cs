using UnityEngine;

//The guns of a ship, fired in turn
public class GunPositions : MonoBehaviour {
	
	public GameObject[] guns = new GameObject[0];
	int nextGun = 0;
	
	public Vector3 GetGunPos () {
		if(guns.Length == 0) return transform.position;
		Vector3 pos = guns[nextGun].transform.position;
		nextGun = (nextGun + 1) % guns.Length;
		return pos;
	}
}
