/*
 * A switch that, on each hit, plays two animations and a sound, puts the on material on a separate
 * switch object and, on the first hit, activates CameraCount. On Level16 both clips play once, and
 * both get AnimationSpeed when the first object has the clip. OnGUI keeps the picture and
 * CameraCount on for ShowTime after the last contact.
 */
using UnityEngine;

[System.Serializable]
public class SwichPlayAnim : MonoBehaviour {

	public GameObject  SelectObjectAnim1;
	public GameObject  SelectObjectAnim2;
	public float AnimationSpeed = 1.0f;
	
	public AudioClip Sound;
	public float SoundVolume = 1.0f;
	public GameObject SelectSwichObject;
	public Material matOn;
	public GameObject CameraCount;
	public Texture GuiTexture;
	public int enable = 0;
	public int ShowTime = 3;
	public int CurrentTime;
		
	public virtual void  OnCollisionEnter (){

		CurrentTime = GamePoints.PlayerTime;

		SelectObjectAnim1.animation.Play();
		SelectObjectAnim2.animation.Play();
		audio.volume = GameSettings.soundVolume/100;
		audio.PlayOneShot(Sound);
		SelectSwichObject.renderer.material = matOn;

		if(GamePoints.PlayerLevel == "Level16"){
			SelectObjectAnim1.animation["Take 001"].wrapMode = WrapMode.Once;
			SelectObjectAnim2.animation["Take 001"].wrapMode = WrapMode.Once;
		}

		if (SelectObjectAnim1.animation["Take 001"]){
			SelectObjectAnim1.animation["Take 001"].speed = AnimationSpeed;
			SelectObjectAnim2.animation["Take 001"].speed = AnimationSpeed;
		}


		if ( CameraCount && enable == 0) {
			enable = 1;
			CurrentTime = GamePoints.PlayerTime;
			CameraCount.active = true;
		}
	}
	
	public virtual void  OnCollisionExit (){
		
		CurrentTime = GamePoints.PlayerTime;
	}
	
	public virtual void  OnGUI (){
		if ( CameraCount) {

			// The comparisons are strict: with CurrentTime 10 and ShowTime 3, time 13 changes
			// nothing, and CameraCount goes off from time 14.
			if(CurrentTime + ShowTime < GamePoints.PlayerTime)
				CameraCount.active = false;

			if ( GuiTexture && enable == 1 && CurrentTime + ShowTime > GamePoints.PlayerTime) {
					GUI.DrawTexture(new Rect(20,50,256,256), GuiTexture);
					CameraCount.active = true;

			}
		}
	}
}
