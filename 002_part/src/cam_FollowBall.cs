/*
 * Drives a camera that renders into a lazily created 320×180 render texture while camActive is
 * set, easing its rotation toward target only while a linecast to the target first hits an object
 * tagged Player. A blocked line clears both seeTarget and camActive, and the next Update then
 * disables the camera and destroys the texture.
 */
using System;
using UnityEngine;
using UnityScript;

[Serializable]
public class cam_FollowBall : MonoBehaviour
{
	public Transform target;
	public bool seeTarget;
	public bool camActive;

	private RenderTexture rtex;
	private Texture cTexture;


	public virtual void  Awake ()
	{
	}

	public virtual void  Update ()
	{
		if (camActive)
		{
			camera.enabled = true;
			
			if (!rtex)
			{
				rtex = new RenderTexture(320, 180, 16);
				rtex.isPowerOfTwo = false;
				rtex.hideFlags = HideFlags.HideAndDontSave;
				camera.targetTexture = rtex;
				camera.ResetAspect();
			}
		}
		else
		{
			camera.enabled = false;
			UnityEngine.Object.DestroyImmediate(rtex);
		}
		
		var hit = new RaycastHit();
		// When the linecast hits nothing at all, seeTarget and camActive keep whatever values they
		// already had.
		if (Physics.Linecast(transform.position, target.position, out hit))
		{
			if (hit.collider.gameObject.tag == "Player")
			{
				if (camActive)
				{
					var rotation = Quaternion.LookRotation((target.position - transform.position));
					transform.rotation = Quaternion.Lerp(transform.rotation, rotation, Time.deltaTime  *  3);
				}
				
				seeTarget = true;
			}
			else
			{
				seeTarget = false;
				camActive = false;
			}
		}
	}

	// HideAndDontSave keeps the texture past a scene unload, so it goes with this object.
	public virtual void  OnDestroy ()
	{
		UnityEngine.Object.DestroyImmediate(rtex);
	}
}
