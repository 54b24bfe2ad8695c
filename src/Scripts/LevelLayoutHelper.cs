/*
 * Component with empty Start and Update methods and no behaviour.
 */
using UnityEngine;

public class LevelLayoutHelper : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
