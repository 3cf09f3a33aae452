/*
 * A switch that, on each hit, plays the named animation on SelectObjectAnim1, plays a sound and
 * shows the on material; the first hit opens a display window. OnGUI draws the picture and keeps
 * CameraCount active while PlayerTime is below CurrentTime plus ShowTime, then deactivates it.
 */
using UnityEngine;

[System.Serializable]
public class SwichOnePlayAnim : MonoBehaviour {

	public GameObject  SelectObjectAnim1;
	public string AnimationName = "Zero";

	public AudioClip Sound;
	public float SoundVolume = 1.0f;
	public Material matOn;
	public GameObject CameraCount;
	public Texture GuiTexture;
	public int enable = 0;
	public int ShowTime = 3;
	public int CurrentTime;
	public int fade = 1;

	public virtual void  OnCollisionEnter (){

		matOn.name = "Swich_On";

		SelectObjectAnim1.animation.Play(AnimationName);

		audio.volume = GameSettings.soundVolume/100;
		audio.PlayOneShot(Sound);
		renderer.material = matOn;
		if(enable == 0){
			enable = 1;
			CurrentTime = GamePoints.PlayerTime;
		}
	}
	
	public virtual void  OnCollisionExit (){
		
		CurrentTime = GamePoints.PlayerTime;
	}
	
	public virtual void  OnGUI (){
		if ( GuiTexture && enable == 1 && CurrentTime + ShowTime > GamePoints.PlayerTime) {
			GUI.DrawTexture(new Rect(20,50,200,200), GuiTexture);
			CameraCount.active = true;
		}
		else if ( CameraCount ) {
			CameraCount.active = false;
		}
	}
}
