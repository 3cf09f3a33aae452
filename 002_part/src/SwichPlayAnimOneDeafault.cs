/*
 * Single-object form of the two-animation switch: each hit plays SelectObjectAnim1, a sound and
 * the on material. Level16 makes the clip play once, and AnimationSpeed is applied when the clip
 * exists. The first hit opens the display window, and OnGUI draws the picture with CameraCount
 * active until ShowTime after the last contact.
 */
using UnityEngine;

[System.Serializable]
public class SwichPlayAnimOneDeafault : MonoBehaviour {

	public GameObject  SelectObjectAnim1;

	public float AnimationSpeed = 1.0f;
	
	public AudioClip Sound;
	public float SoundVolume = 1.0f;
	public Material matOn;
	public GameObject CameraCount;
	public Texture GuiTexture;
	public int enable = 0;
	public int ShowTime = 3;
	public int CurrentTime;

	public virtual void  OnCollisionEnter (){
		
		SelectObjectAnim1.animation.Play();

		audio.volume = GameSettings.soundVolume/100;
		audio.PlayOneShot(Sound);
		renderer.material = matOn;

		if(GamePoints.PlayerLevel == "Level16"){
			SelectObjectAnim1.animation["Take 001"].wrapMode = WrapMode.Once;
		}

		if (SelectObjectAnim1.animation["Take 001"]){
			SelectObjectAnim1.animation["Take 001"].speed = AnimationSpeed;
		}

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
			GUI.DrawTexture(new Rect(20,50,256,256), GuiTexture);
			CameraCount.active = true;

		}
		else if ( CameraCount ) {
			CameraCount.active = false;
		}
	}
}
