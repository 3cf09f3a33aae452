/*
 * Turns device tilt into a force on the ball. Update reads Input.acceleration against the
 * calibrated GameSettings.defCenter and picks axes and signs by GameSettings.controlID. It then
 * scales the tilt by sensitivity and rotLimit and clamps it into the static rotX and rotZ.
 * FixedUpdate finds the ball clone by name and pushes it with (rotX, rotY, rotZ).
 */
using UnityEngine;

[System.Serializable] 
public class m_Move : MonoBehaviour {
	public float smoothTime = 0.3f; 
	public float RotationSpeed= 0.05f;
	public float TimeCheckInAir = 0.1f;
	
	public static bool pressedSpace;
	
	public float rotLimit = 25; 
	/// <summary>
	/// A static copy of rotLimit, set in Start.
	/// </summary>
	public static float rotLimit2 = 100;
	
	public float rotForce = 1;
	
	public static float rotX;
	public static float rotY;
	public static float rotZ;
	
	public static string actCam = "Standard";

	Vector3 point;
	
	private bool onGround = true;
	
	float startTimeInAir;
	
	private Vector3 prevPos;
	private Vector3 prevPos2;
	
	private bool freeze;
	
	private Vector3 prevVelocity;
	
	public GameObject targetBall;
	
	private int rotMin = 1;
	private int rotMax = 50;
	
	public virtual void  Start (){
		
		// Static axes outlive level loads, so each Start zeroes them.
		m_Move.rotX = 0;
		m_Move.rotY = 0;
		m_Move.rotZ = 0;
		
		rotLimit2 = rotLimit;
	}

	public virtual void  FixedUpdate (){
		
		// Searches by name every physics step until the spawned ball clone exists.
		if (!targetBall)
			if(GameObject.Find("m_Ball(Clone)"))
				targetBall = GameObject.Find("m_Ball(Clone)");
		
		if(targetBall){
			
			// Fix error
			Vector3 wantedPosition  = new Vector3(); 
			Vector3 wantedPosition2 = new Vector3();
		
			// The force is applied while onGround is true; otherwise it is applied only until
			// TimeCheckInAir seconds have passed since startTimeInAir.
			if(onGround == true){
				point = new Vector3(rotX, rotY, rotZ);
				targetBall.rigidbody.AddForce(point);
			} else if(onGround == false && Time.fixedTime - startTimeInAir < TimeCheckInAir){
				point = new Vector3(rotX, rotY, rotZ);
				targetBall.rigidbody.AddForce(point);
			}
		
			prevPos2.x = transform.position.x;
			prevPos2.y = transform.position.y;
			prevPos2.z = transform.position.z;
			
		}
	
	}
	
	public virtual void LateUpdate (){

	}

	public virtual void Update(){
		
		
		// Get VALUES
		if (GameSettings.controlID == 2)
			rotX = Mathf.Round(-(Input.acceleration.y - GameSettings.defCenter.y)*100);
		else
			rotX = Mathf.Round( (Input.acceleration.y - GameSettings.defCenter.y)*100);
		
		// Landscape
		if(GameSettings.controlID == 0)
			rotZ = Mathf.Round(-(Input.acceleration.x - GameSettings.defCenter.x)*100);
		// Ids 0 and 2 read x with opposite signs, and ids 1 and 3 read z with opposite signs; any
		// other id leaves rotZ at its previous value.
		if(GameSettings.controlID == 1)
			rotZ = Mathf.Round( (Input.acceleration.z - GameSettings.defCenter.z)*100);

		// Landscape2
		if(GameSettings.controlID == 2)
			rotZ = Mathf.Round( (Input.acceleration.x - GameSettings.defCenter.x)*100);
		if(GameSettings.controlID == 3)
			rotZ = Mathf.Round(-(Input.acceleration.z - GameSettings.defCenter.z)*100);
		
		// Max values
		if (!(rotX >= rotMin || rotX <= -rotMin))  rotX = 0; else rotX /= rotMax*GameSettings.sensitivity;
		if (!(rotZ >= rotMin || rotZ <= -rotMin))  rotZ = 0; else rotZ /= rotMax*GameSettings.sensitivity;
		
		rotX *= rotLimit;
		rotZ *= rotLimit;
		
		// Results are clamped to ±rotLimit; with sensitivity 0.5, a reading of 30 gives 30 and is
		// cut to 25.
		if(rotX > rotLimit)
			rotX = rotLimit;
		if(rotX < -rotLimit)
			rotX = -rotLimit;
		
		if(rotZ > rotLimit)
			rotZ = rotLimit;
		if(rotZ < -rotLimit)
			rotZ = -rotLimit;
		
		if(targetBall)
		prevVelocity = new Vector3 (targetBall.transform.position.x-prevPos.x, targetBall.transform.position.y-prevPos.y, targetBall.transform.position.z-prevPos.z);
		
	}
}
