/*
 * Keeps this object on the target, ignoring small per-axis gaps, and turns it toward its own
 * motion. LateUpdate snaps an axis only past a threshold, after the target has moved; FixedUpdate
 * derives a heading from the position change since the previous step.
 */
using UnityEngine;

public class gizmoFollowBall : MonoBehaviour
{
	public Transform target;
	public float smoothTime = 0.3f;
	public float smoothTime2 = 0.1f;
	private Vector3 oldPosition;
	private Vector3 oldSpeed;

	public void Awake()
	{
		oldPosition = transform.position;
	}

	public void LateUpdate()
	{
		if (Mathf.Abs(target.position.x - transform.position.x) > 0.005f)
		{
			Vector3 position = transform.position;
			position.x = target.position.x;
			transform.position = position;
		}
		if (Mathf.Abs(target.position.y - transform.position.y) > 0.02f)
		{
			Vector3 position = transform.position;
			position.y = target.position.y;
			transform.position = position;
		}
		if (Mathf.Abs(target.position.z - transform.position.z) > 0.005f)
		{
			Vector3 position = transform.position;
			position.z = target.position.z;
			transform.position = position;
		}
	}

	public void FixedUpdate()
	{
		Vector3 speed = transform.position - oldPosition;
		speed = speed * 10;
		// A step of 0.001 up gives 0.01 here, below 0.02, so small vertical wobble does not tilt
		// the view.
		if (Mathf.Abs(speed.y) < 0.02f) speed.y = 0;

		if (speed.magnitude < 0.01f)
		{
			speed = transform.forward;
			speed.y = 0;
			if (speed.magnitude < 0.01f) speed = new Vector3(1, 0, 0);
		}
		Vector3 lookDirection = Vector3.Slerp(transform.forward, Vector3.Lerp(oldSpeed, speed, 0.5f) * 10, 0.25f);
		transform.LookAt(transform.position + lookDirection);

		oldPosition = transform.position;
		oldSpeed = speed;
	}
}
