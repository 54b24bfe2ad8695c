/*
 * Cross-fades every character in the assigned array to one named animation.
 */
using UnityEngine;

public class AnimationExampleUI : MonoBehaviour {
	
	public GameObject[] characters;
	
	void Start () {
		
	}
	
	private void PlayAnim(string animName)
	{
		foreach (GameObject character in characters)
		{
			character.animation.CrossFade(animName);
		}
	}
	
}
