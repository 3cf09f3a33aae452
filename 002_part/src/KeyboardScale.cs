/*
 * Shrinks this object's x-scale to 0.89 only on 1024-pixel-wide screens.
 */
using UnityEngine;

[System.Serializable]
public class KeyboardScale : MonoBehaviour {

	// Use this for initialization
	public virtual void  Start () {
		// Only an exact match counts; every other width keeps the existing scale.
		if (Screen.width == 1024)
			transform.localScale=new Vector3(0.89f,1,1);
	}
	
	public virtual void  Main () {
	
	}

}
