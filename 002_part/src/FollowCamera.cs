/*
 * Each frame copies the target's position onto this object, leaving rotation untouched.
 */
using System;

[Serializable]
public class FollowCamera : UnityEngine.MonoBehaviour
{
	public virtual void Update()
	{
		this.transform.position = this.target.position;
	}

	public virtual void Main()
	{
	}

	public UnityEngine.Transform target;
}
