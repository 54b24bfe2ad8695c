/*
 * Makes thruster materials flicker: each frame one random value from -0.2 to 0.2 shifts every
 * material's texture vertically and sets its alpha to 0.7 plus that value.
 */
using UnityEngine;

public class ThrusterHelper : MonoBehaviour {

	public Material[] thrusterMat;
	Vector2 offset = Vector2.zero;
	void Start () 
	{	
		foreach(Material m in thrusterMat)
		{
			m.SetTextureOffset("_MainTex", Vector2.zero);
		}
	}
	
	void Update () 
	{
		float o = Random.Range(-.2f,.2f);
		foreach(Material m in thrusterMat)
		{
			m.SetTextureOffset("_MainTex", new Vector2(0,o));
			m.color = new Color(m.color.r, m.color.g, m.color.b, .7f + o);
		}
	}
}
