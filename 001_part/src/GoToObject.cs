/*
 * Moves the object back and forth between its start position and the target's position at speed
 * units per second, pausing wait seconds at each end.
 */
using UnityEngine;

public class GoToObject : MonoBehaviour 
{

	private Vector3 startPos, targetPos;

	public Transform target;
	public float speed = 1.0f, wait = 3.0f;
	private float waitTimer = 0;

	private bool toTarget = true;

	// Use this for initialization
	void Start () 
	{
		startPos = transform.position;
		// With no target both ends coincide, so the step is zero and the object stays where it is.
		targetPos = startPos;
		if (target == null)
		{
			print("Nincs celobjektum!");	
		}
		else
		{
			targetPos = target.transform.position ;
		}
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 targ=(toTarget?targetPos:startPos);
		Vector3 v = targ - transform.position;
		v.Normalize();
		v *= speed * Time.deltaTime;
		if (Vector3.Distance (transform.position, targ) < v.magnitude) 
		{
			if (waitTimer<wait)
			{
				waitTimer += Time.deltaTime;	
			}
			else
			{
				waitTimer=0;
				toTarget=!toTarget;
			}
		}
		else
		{
			transform.position += v;
		}
	
	}
}
