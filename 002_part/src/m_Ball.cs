/*
 * Plays an impact sound when the ball slows sharply while changing direction, and publishes its
 * speed and sleep state in static fields for other scripts.
 */
using UnityEngine;

[System.Serializable]
public class m_Ball : MonoBehaviour {
	
	public static bool sleep;
	public static bool forceToWake;
	
	public bool checkpointEnabled;
	
	public AudioClip audio1;
	
	public static Vector3 lastCheckpoint = new Vector3 (0, 2, 0);
	
	private Vector3 prevVelocity;
	
	public static object actVelocity;
	
	public Material material2;
	
	
	
	public m_Ball() {
		prevVelocity = new Vector3 (0, 0, 0);
	}
	
	public virtual void  Update (){
		
		rigidbody.WakeUp();
		
		float volume;
		
		// Plays only when speed dropped since the last frame, the previous speed was above 2.5,
		// the direction turned by more than 20 degrees, and sound is on.
		if (!(prevVelocity.magnitude <= rigidbody.velocity.magnitude) && !(prevVelocity.magnitude <= 2.5f) && !(Vector3.Angle(prevVelocity, rigidbody.velocity) <= 20) && GameSettings.soundOn){
			
			if(m_Respawn.respawn == false) {
				volume = 0;
				
				// For example, a drop from speed 10 to 4 gives a volume of 0.3.
				volume = (prevVelocity.magnitude - rigidbody.velocity.magnitude)/20;
				audio.volume = volume;
				
				audio.PlayOneShot(audio1);
			} else {
				// The first qualifying hit after a respawn is silenced, and it clears the flag
				// that m_Respawn set.
				m_Respawn.respawn = false;
			}
			
		}
		
		prevVelocity = rigidbody.velocity;
		actVelocity = rigidbody.velocity.magnitude;
	}

	
	public virtual void  Start (){
	}
	
	public virtual void  OnApplicationQuit (){
	}
	
	public virtual void  FixedUpdate (){
		// sleep follows the rigidbody's sleep state every physics step, and forceToWake is cleared
		// whenever the body is awake.
		if (rigidbody.IsSleeping()){
			sleep=true;
		}else{
			sleep=false;
			forceToWake=false;
		}
	}
}
