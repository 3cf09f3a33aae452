/*
 * Hides the renderer while TargetObject is farther than ObjectDistance; at the default 55 a
 * distance of 55 keeps it shown and 56 hides it.
 */
using UnityEngine;

[System.Serializable]
public class VisibilityDistance : MonoBehaviour {

	public Transform  TargetObject;
	public int ObjectDistance = 55;

	public virtual void  Update (){

		float d;
		d = Vector3.Distance(TargetObject.position, transform.position);
		if(d > ObjectDistance){
		
			renderer.enabled = false;

		}
		else {
	
			renderer.enabled = true;

		}

	}
}
