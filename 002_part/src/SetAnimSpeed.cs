/*
 * Sets the speed of the "Take 001" clip at start, if the clip exists.
 */
using UnityEngine;

[System.Serializable]
public class SetAnimSpeed : MonoBehaviour {

	public float AnimSpeed = 0.5f;

	public virtual void  Start (){

		var state = animation["Take 001"];
		if (state != null){
			state.speed = AnimSpeed;
		}
	}
}
