/*
 * Each frame puts this object at the target's position and, when target2 exists, turns it to face
 * target2.
 */
using System;

[Serializable]
public class FollowBall : UnityEngine.MonoBehaviour
{
	public virtual void Update()
	{
		this.transform.position = this.target.position;
		if (this.target2 != false)
		{
			this.transform.LookAt(this.target2.position);
		}
	}


	public virtual void Main()
	{
	}

	public UnityEngine.Transform target;

	public UnityEngine.Transform target2;
}
