/*
 * Clicking this object's collider toggles the shared birdViewEnabled flag, and Update prints the
 * flag every frame.
 */
using UnityEngine;

[System.Serializable]
public class birdView : MonoBehaviour {
	
	public GameObject SelectObjectAnim1;
	
	public static bool birdViewEnabled;
	
	public virtual void  OnMouseUp (){
		
		if(!birdViewEnabled)
			birdViewEnabled = true;
		else
			birdViewEnabled = false;
	}


	public virtual void Update () {
		print(birdViewEnabled);
	}
}
