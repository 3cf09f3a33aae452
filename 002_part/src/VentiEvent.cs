using UnityEngine;

[System.Serializable]
public class VentiEvent : MonoBehaviour {

	public float maxDist = 10.0f;
	public float maxForce = 500.0f;
	public float maxAngle = 80.0f;


	private int aktXdif = 1;
	private float aktX = -1;


	public virtual void  FixedUpdate (){

		Vector3 direction;
		direction = Vector3.zero;
		direction.x = 0;
		float angle = 0;

		float dist = 0;
		float fA = 0; //Faktor von Angle
		float fD = 0; // Faktor von dist
		Vector3 movement;
		movement = Vector3.zero;

		RaycastHit hit;
		hit = new RaycastHit();

		
		// Every Player-tagged object is tested each physics step.
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

		foreach (GameObject item in players)
		{
			direction = item.transform.position - transform.position; //richtung von venti zu ball
			angle = Vector3.Angle(direction, transform.forward); //Winkel zwischen venti und ball
			dist = Vector3.Distance(item.transform.position, transform.position); //distanz zwischen venti und ball
		
			// Only players closer than maxDist and within maxAngle of this object's forward axis
			// are pushed.
			if(dist < maxDist && angle < maxAngle)
			{	
				//check wether the ball is behind some collider of the wind object
				if(Physics.Linecast(transform.position, item.transform.position, out hit))
				
				if(hit.collider.gameObject.tag == "Player")
				{
					// Reached only when the line from this object first hits a Player, not
					// something in between.
					direction.Normalize();
					movement = maxForce * direction;
					fD = dist / maxDist; //faktorD berechnen ... distanz = 0 -> fD = 0 ... distanz = maxdist -> fD = 1
					fD *= fD; // fD ist quadratisch
					fA = angle / maxAngle; //faktorA berechnen ... angle = 0 -> fA = 0 ... angle = maxangle -> fA = 1
					fA *= fA; // fA ist quadratisch	
					// Both factors are squared before lerping: at distance 5 of 10 and angle 40 of
					// 80, each is 0.25, so force is 500 × 0.75 × 0.75 ≈ 281.
					movement = Vector3.Lerp(movement,Vector3.zero,fD); //falls fd 0 ganzen movement ... falls fd 1 gar nichts
					movement =  Vector3.Lerp(movement,Vector3.zero,fA); //falls fA 0 ganzen movement ... falls fA 1 gar nichts
					hit.rigidbody.AddForce(movement);
				}
			}
		}
	}
}
