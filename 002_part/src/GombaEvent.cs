using System;

/// <summary>
/// Bounces the player sideways away from this object on contact.
/// </summary>
[Serializable]
public class GombaEvent : UnityEngine.MonoBehaviour
{
	public GombaEvent()
	{
		this.forcePower = 3000f;
	}

	public virtual void OnCollisionEnter(UnityEngine.Collision hit)
	{
		print("HIT!");
		if (hit.gameObject.tag == "Player")
		{
			// The push runs horizontally from this object's centre to the first contact point, so
			// a hit farther off-centre pushes harder.
			UnityEngine.ContactPoint contactPoint = hit.contacts[0];
			UnityEngine.Vector3 point = contactPoint.point;
			UnityEngine.Vector3 a = point - this.transform.position;
			// Zeroing y keeps the push flat so the ball is not launched upward.
			a.y = 0f;
			hit.rigidbody.AddForce(a * this.forcePower);
		}
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}

	public float forcePower;
}
