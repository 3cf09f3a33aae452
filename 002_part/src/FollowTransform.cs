/*
 * Each frame copies targetTransform's position to this object, and its forward direction too when
 * faceForward is set.
 */
using UnityEngine;

public class FollowTransform : MonoBehaviour
{
	public Transform targetTransform;
	public bool faceForward = false;

	private Transform thisTransform;

	public void Start()
	{
		thisTransform = transform;
	}

	public void Update()
	{
		thisTransform.position = targetTransform.position;
		if (faceForward) thisTransform.forward = targetTransform.forward;
	}
}
