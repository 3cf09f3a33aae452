/*
 * A switch that, when hit, plays a sound and shows its on material. For ShowTime after the last
 * contact ends, it draws a picture and keeps CameraCount active. While that window is open, it
 * fades SelectObjectAnim1 and destroys it once faded.
 */
using UnityEngine;

[System.Serializable]
public class SwichLaserFade : MonoBehaviour {

	public GameObject  SelectObjectAnim1;

	public AudioClip Sound;
	public float SoundVolume = 1.0f;
	public Material matOn;
	public GameObject CameraCount;
	public Texture GuiTexture;
	public int enable = 0;
	public int ShowTime = 3;
	public int CurrentTime;
	public float Fade = 1.0f;
	public int ColliderDestroy = 0;

	public virtual void  OnCollisionEnter (){
		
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
			
			if(ColliderDestroy == 0){
				Color c = SelectObjectAnim1.renderer.material.color;
				c.a = Fade;
				SelectObjectAnim1.renderer.material.color = c;
				// Fade drops once per OnGUI call, not once per frame; from 1.0 it takes about 91
				// calls to fall below 0.10.
				Fade -= 0.01f;
				
				if(Fade < 0.10f){
					ColliderDestroy = 1;
					Destroy(SelectObjectAnim1);
				}
			}
		}
		else if ( CameraCount ) {
			CameraCount.active = false;
		}
	}
}
