/*
 * On a hit, moves SelectObject's rigidbody to TransformPosition, plays a sound and two animations,
 * and then pushes the body with ForceVector.
 */
using UnityEngine;

[System.Serializable]
public class Transport : MonoBehaviour {

	public GameObject SelectObject;
	public Vector3 TransformPosition;
	
	public AudioClip Sound;
	public float SoundVolume = 1.0f;

	public GameObject  SelectObjectAnim1;
	public GameObject  SelectObjectAnim2;

	public Vector3 ForceVector; 

	public virtual void  OnCollisionEnter (){
		SelectObject.rigidbody.MovePosition(TransformPosition);
		audio.volume = GameSettings.soundVolume/100;
		audio.PlayOneShot(Sound);
		SelectObjectAnim1.animation.Play();
		SelectObjectAnim2.animation.Play();
		SelectObject.rigidbody.AddForce(ForceVector);
	}

	public virtual void  Update (){

	}
}
