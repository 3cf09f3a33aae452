/*
 * Pushes a Player-tagged body that collides with this object away horizontally, with force scaled
 * by the first contact point's offset from this object's position.
 */
using System;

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
			UnityEngine.Vector3 push = hit.contacts[0].point - this.transform.position;
			push.y = 0f;
			hit.rigidbody.AddForce(push * this.forcePower);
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
