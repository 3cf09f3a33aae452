using UnityEngine;

/// <summary>
/// The single-player ball, twin of m_Ball: keeps it awake, plays the impact sound and publishes the
/// sleep flags and the checkpoints. Its start position is the level's first checkpoint.
/// </summary>
[System.Serializable]
public class Ball : MonoBehaviour {
	
	public static bool sleep;
	public static bool forceToWake;
	
	public AudioClip audio1;
	
	public static Vector3 firstCheckpoint;
	
	public static Vector3 lastCheckpoint = new Vector3 (0, 2, 0);
	
	private Vector3 prevVelocity;
	
	public Ball() {
		prevVelocity = new Vector3 (0, 0, 0);
	}
	
	public virtual void  Awake (){
		firstCheckpoint = transform.position;
		lastCheckpoint = firstCheckpoint;
	}
	
	public virtual void  Update (){
		
		// Waking the ball every frame stops physics from letting it sleep.
		rigidbody.WakeUp();
		
		float volume;
		
		// The impact sound plays only when the ball slows, was faster than 2.5, and turns by more
		// than 20 degrees. For example, going from 12 to 2 gives a volume of 0.5.
		if (!(prevVelocity.magnitude <= rigidbody.velocity.magnitude) && !(prevVelocity.magnitude <= 2.5f) && !(Vector3.Angle(prevVelocity, rigidbody.velocity) <= 20) && GameSettings.soundOn){
			
			// The first impact after a respawn is silent and uses up the respawn flag.
			if(Respawn.respawn == false) {
				volume = (prevVelocity.magnitude - rigidbody.velocity.magnitude)/20;
				audio.volume = volume;
				
				audio.PlayOneShot(audio1);
			} else {
				Respawn.respawn = false;
			}
			
		}
		
		prevVelocity = rigidbody.velocity;
	}
	
	public virtual void  FixedUpdate (){
		if (rigidbody.IsSleeping()){
			sleep=true;
		}else{
			sleep=false;
			forceToWake=false;
		}
	}
}
