using UnityEngine;

[System.Serializable]
public class m_Follow : MonoBehaviour {
	
	public Transform target;
	public float smoothTime = 0.3f; 
	public float sensitivity = 1;
	

	public int touchControlMax = 50;
	
	public float posXdiv = 5;
	public float posYdiv= 3;

	private Vector3 Velocity = Vector3.zero; 
	
	private float camX;
	private float camY;
	
	private Vector2 touchControl = new Vector2 (0, 0);
	
	private float defaultY;
	
	public float rotate = 0.1f;
	
	
	
	public virtual void  Awake (){
		// The starting height is the resting camera height while no touch drag is active.
		defaultY = transform.position.y;
	}

	
	public virtual void  Update(){
		
		// cam target
		if(!target)
			if(GameObject.Find("m_Ball(Clone)"))
				target = GameObject.Find("m_Ball(Clone)").transform;
		
		
	}

	
	// used to smooth out the motion in combination with the "Time.deltatime"
	// this makes for a smooth movement 

	
	public virtual void  FixedUpdate (){		

		
		
		
		// The camera moves in FixedUpdate, the same step in which the ball's physics moves.
		if (target){
		
			// Cam position
			Vector3 wantedPosition  = new Vector3(target.position.x/posXdiv, 0, target.position.z/posYdiv); 
			
			// Reset XZ rotation calulation (normal cam rotation)
			Vector3 wantedPosition2 = new Vector3(0, transform.position.y, 0); 
			
			Vector3 relativePoint  = wantedPosition - transform.position; 
		
			// Calulation for cam position
			Vector3 wantedPosition3 = new Vector3(target.position.x/posXdiv - m_Move.rotX/10, transform.position.y, target.position.z/posYdiv - m_Move.rotZ/10); 
		
			// Multitouch control
			if (Input.touchCount > 0){
			
				// A drag adds up and is clamped to ±touchControlMax on each axis. Any other phase,
				// or no touch, resets it to zero, so SmoothDamp eases the view back.
				if (Input.touches[0].phase == TouchPhase.Moved || Input.touches[0].phase == TouchPhase.Stationary ) { 
			
		       		Vector2 touchDeltaPosition = Input.touches[0].deltaPosition;
					touchControl.x = touchControl.x + touchDeltaPosition.x * sensitivity;
					touchControl.y = touchControl.y + touchDeltaPosition.y * sensitivity;
					
					if(touchControl.x > touchControlMax)
						touchControl.x = touchControlMax;
					if(touchControl.x < -touchControlMax)
						touchControl.x = -touchControlMax;
					
					if(touchControl.y > touchControlMax)
						touchControl.y = touchControlMax;
					if(touchControl.y < -touchControlMax)
						touchControl.y = -touchControlMax;
		
				} else {
					touchControl = new Vector2 (0, 0);
				}
				
			} else
				touchControl = new Vector2 (0, 0);
			
			// !Multitouch control
			
			// Touch cotrol camera position
			wantedPosition3.x += touchControl.x; 
			
			// Touch cotrol camera rotation position
			relativePoint.x 		+= (touchControl.x/10);

			
			wantedPosition3.z 		+= touchControl.y; 
			// The camera drops by the square of drag/5. A full 50 drag lowers it 100 below
			// defaultY.
			wantedPosition3.y 		 = defaultY-touchControl.magnitude/5*(touchControl.magnitude/5); 
			
			relativePoint.z 		+= (touchControl.y/10); 
			
			
			// The up vector is built from relativePoint, so the view rolls with the point it looks
			// at.
			Vector3 upVector 	= new Vector3(0, relativePoint.z, -relativePoint.y); 
				 
			// Smoothing cam move
			transform.position 		= Vector3.SmoothDamp(transform.position, wantedPosition3, ref Velocity, smoothTime); 
			
			
			// Smoothing cam rotation: relativePoint is a direction from the camera.
			transform.LookAt(transform.position + relativePoint, upVector);
				
			
			
			
		}

	}
	
}
