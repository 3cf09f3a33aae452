/*
 * When the object falls below y -20 or forceRespawn is set, zeroes the static Move axes and its
 * velocity and moves it to its spawn object. It then sets respawn, so that m_Ball silences the
 * next impact sound.
 */
using UnityEngine;

[System.Serializable]
public class m_Respawn : MonoBehaviour {
	
	public static bool respawn;
	public static bool forceRespawn;
	public int myId;

	public virtual void  Awake (){
		myId = 0;
	}

	public virtual void  Update (){
		
		if (transform.position.y < -20 || forceRespawn) {
		
			Move.pressedSpace = true;			

		
			// Reset forces
			Move.rotX = 0;
			Move.rotY = 0;
			Move.rotZ = 0;
		
			rigidbody.velocity = new Vector3 (0, 0, 0);
				
			MySmoothFollow.prevPos = false;
		 
			Move.pressedSpace = false;
			
			// respawn pos
			transform.position = GameObject.Find("reSpawn"+myId).transform.position;

			
			respawn = true;
			// forceRespawn is cleared, so one request causes one respawn.
			forceRespawn = false;
		
		}
		
	}
}
