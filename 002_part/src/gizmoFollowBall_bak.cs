/*
 * Moves this object after the target with per-axis dead zones and turns it along the target's
 * motion. FixedUpdate acts only when the target has moved since the last step; oldPosition holds
 * the target's last position and oldPosition2 the last position this object accepted, both seeded
 * in Start.
 */
using System;
using UnityEngine;

public class gizmoFollowBall_bak : MonoBehaviour
{
	public Transform target;
	public float smoothTime = 0.3f;
	public float smoothTime2 = 0.1f;

	private float yVelocity = 0.0f;

	private Vector3 oldPosition;

	private Vector3 oldPosition2;

	[NonSerialized]
	public static Vector3 oldSpeed;

	public void Update()
	{
	}

	public void FixedUpdate()
	{
		Vector3 newPosition;
		Vector3 speed;

		newPosition = new Vector3(target.position.x, target.position.y, target.position.z);
		if (newPosition != oldPosition)
		{
			speed = newPosition - oldPosition;
			speed.Normalize();
			// Biases the heading downward: 0.5 becomes 0.05 and -0.5 becomes -0.7.
			if (speed.y > 0) speed.y = speed.y * speed.y - 0.2f;
			else speed.y = speed.y - 0.2f;

			Vector3 position;

			// X-Axis-Bounce
			if (Mathf.Abs(oldPosition2.x - target.position.x) > 0.005f)
			{
				position = transform.position;
				position.x = target.position.x;
				transform.position = position;
				oldPosition2.x = transform.position.x;
			}
			else
			{
				position = transform.position;
				position.x = oldPosition2.x;
				transform.position = position;
			}

			// Y-Axis-Bounce
			if (Mathf.Abs(oldPosition2.y - target.position.y) > 0.1f)
			{
				// Within 0.1 of the stored height y is held; past it, SmoothDamp eases toward the
				// target, using smoothTime2 when the target is lower and smoothTime when higher,
				// with yVelocity carrying its state between steps.
				if (target.position.y < oldPosition2.y)
				{
					position = transform.position;
					position.y = Mathf.SmoothDamp(transform.position.y, target.position.y, ref yVelocity, smoothTime2);
					transform.position = position;
				}
				else
				{
					position = transform.position;
					position.y = Mathf.SmoothDamp(transform.position.y, target.position.y, ref yVelocity, smoothTime);
					transform.position = position;
				}
				// Stores the eased height, not the target's, so the 0.1 gap is measured from where
				// this object is.
				oldPosition2.y = transform.position.y;
			}
			else
			{
				position = transform.position;
				position.y = oldPosition2.y;
				transform.position = position;
			}

			if (Mathf.Abs(oldPosition2.z - target.position.z) > 0.005f)
			{
				position = transform.position;
				position.z = target.position.z;
				transform.position = position;
				oldPosition2.z = transform.position.z;
			}
			else
			{
				position = transform.position;
				position.z = oldPosition2.z;
				transform.position = position;
			}

			// Look at the right position
			transform.LookAt(transform.position + speed);

			oldPosition = newPosition;
		}
	}

	public void Start()
	{
		oldSpeed = new Vector3(0, 0, 0);
		oldPosition = new Vector3(target.position.x, target.position.y, target.position.z);
		oldPosition2 = transform.position;
	}
}
