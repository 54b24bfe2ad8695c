/*
 * Turns this object slowly every frame about the up-plus-right axis, scaled by frame time.
 */
using UnityEngine;

public class RotateSkyBoxCam : MonoBehaviour 
{
	void Update () 
	{
		transform.RotateAround(Vector3.up + Vector3.right, Time.deltaTime*.02f);
	}
}
