/*
 * Eases this object toward a target set by TweenTo and turns the minifig to face the pointer by
 * cross-fading among named direction animations. A medal added by AddMedal is moved each frame to
 * follow the object at a fixed offset. When the pointer is not tracked, a countdown returns the
 * minifig to idle.
 */
using UnityEngine;

public class MinifigCircleUI: MonoBehaviour
{
	public GameObject minifig;
	private Vector3 tweenLocation;
	private GameObject medalObject;
	public Camera cam;
	/// <summary>
	/// Seconds without tracked input before idle; reset to 2 on every tracked frame.
	/// </summary>
	private float cooldown = 2;
	private Vector3 offset = Vector3.zero;
	public bool tweenLoc = true;
	
	void Awake()
	{
		tweenLocation = transform.position;
	}
	
	void Update()
	{
		if (tweenLoc)
		{
			// Lerp by deltaTime*3 covers a share of the remaining gap each frame, so movement
			// slows near the target.
			transform.position = Vector3.Lerp(transform.position, tweenLocation, Time.deltaTime * 3);
		}
		
		if (medalObject != null)
		{
			medalObject.transform.position = gameObject.transform.position + offset;
		}
		
		// The web player and editor track the pointer every frame; other platforms only while the
		// left button is held.
		if((!Application.isWebPlayer && !Application.isEditor && Input.GetMouseButton(0)) || Application.isWebPlayer || Application.isEditor)
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (cam)
			{
				ray = cam.ScreenPointToRay(Input.mousePosition);
			}
			Vector3 v = ray.GetPoint(4);
			
			// Only z and y are compared; _v runs from the pointer point to the object.
			Vector2 _v = new Vector2(transform.position.z, transform.position.y) - new Vector2(v.z, v.y);
			// Vector2.Angle is unsigned (0 to 180), so the sign of _v.y below picks the upper or
			// lower set of animations.
			float angle = Vector2.Angle(_v, Vector3.left);
			
			// Dead-zone radius scales with localScale.y; for example, a scale of 1.5 gives 1.2.
			if (_v.magnitude < 0.8f * transform.localScale.y)
			{
				minifig.animation.CrossFade("idle", 1f);
			}
			else
			{
				if (angle >= 0 && angle < 11.25f)
				{
					minifig.animation.CrossFade("l", 0.2f);
				}
				else if (angle >= 168.75f && angle < 180f)
				{
					minifig.animation.CrossFade("r", 0.2f);
				}
				else
				{
					if (_v.y < 0f)
					{
						// The shift aligns the bands; for example, 40 becomes 51.25, which plays
						// "ul2".
						angle += 11.25f;
						
						if (angle >= 22.5f && angle < 45)
						{
							minifig.animation.CrossFade("ul1", 0.2f);
						}
						else if (angle >= 45f && angle < 77.5f)
						{
							minifig.animation.CrossFade("ul2", 0.2f);
						}
						else if (angle >= 77.5f && angle < 90f)
						{
							minifig.animation.CrossFade("ul3", 0.2f);
						}
						else if (angle >= 90f && angle < 112.5f)
						{
							minifig.animation.CrossFade("u", 0.2f);
						}
						else if (angle >= 112.5f && angle < 135f)
						{
							minifig.animation.CrossFade("ur1", 0.2f);
						}
						else if (angle >= 135f && angle < 157.5f)
						{
							minifig.animation.CrossFade("ur2", 0.2f);
						}
						else if (angle >= 157.5f && angle < 180f)
						{
							minifig.animation.CrossFade("ur3", 0.2f);
						}
					}
					else
					{
						angle += 11.25f;
						
						if (angle >= 22.5f && angle < 45)
						{
							minifig.animation.CrossFade("dl3", 0.2f);
						}
						else if (angle >= 45f && angle < 77.5f)
						{
							minifig.animation.CrossFade("dl2", 0.2f);
						}
						else if (angle >= 77.5f && angle < 90f)
						{
							minifig.animation.CrossFade("dl1", 0.2f);
						}
						else if (angle >= 90f && angle < 112.5f)
						{
							minifig.animation.CrossFade("d", 0.2f);
						}
						else if (angle >= 112.5f && angle < 135f)
						{
							minifig.animation.CrossFade("dr3", 0.2f);
						}
						else if (angle >= 135f && angle < 157.5f)
						{
							minifig.animation.CrossFade("dr2", 0.2f);
						}
						else if (angle >= 157.5f && angle < 180f)
						{
							minifig.animation.CrossFade("dr1", 0.2f);
						}
					}
				}
			}
			cooldown = 2f;
		}
		else
		{
			// Once the countdown reaches zero, idle is cross-faded on every later untracked frame.
			cooldown -= Time.deltaTime;
			if (cooldown <= 0)
			{
				minifig.animation.CrossFade("idle", 0.5f);
			}
		}
	}
	
	public void TweenTo(Vector3 position)
	{
		tweenLocation = position;
	}
	
	public void AddMedal(Vector3 offset, int medalRef)
	{
		this.offset = offset;
		// medalRef is appended after "medal-0", so 3 loads "Medals/medal-03".
		medalObject = Instantiate(Resources.Load("Medals/medal-0" + medalRef)) as GameObject;
		medalObject.layer = LayerMask.NameToLayer("OverUI");
		
		// Setting the root's layer does not change its children, so each renderer's object is set
		// too.
		foreach (Renderer r in medalObject.GetComponentsInChildren<Renderer>())
		{
			r.gameObject.layer = LayerMask.NameToLayer("OverUI");
		}
		
		medalObject.transform.position = gameObject.transform.position + offset;
	}
}
