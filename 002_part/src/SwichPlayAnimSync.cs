/*
 * A switch fired by a hit or by releasing the key named in keycode, which starts two platform
 * animations in step. StartingSequnce runs its body only once: it stops the first animation, plays
 * the sound, sets the on material and speed, and opens the display window. Update then starts
 * movement once, over one or two frames depending on the second animation's state.
 */
using UnityEngine;

[System.Serializable]
public class SwichPlayAnimSync : MonoBehaviour {


	public GameObject  SelectObjectAnim1;
	public GameObject  SelectObjectAnim2;
	public float AnimationSpeed = 1.0f;


	private bool movingEnabled = false;


	private bool starting = false;
	private bool secondPlatformEnabled = false;
	
	public AudioClip Sound;
	public float SoundVolume = 1.0f;
	public Material matOn;
	public GameObject CameraCount;
	public Texture GuiTexture;
	public int enable = 0;
	public int ShowTime = 3;
	public int CurrentTime;
	public string keycode = "8";
	
	public virtual void  OnCollisionEnter (){
		StartingSequnce();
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
	
	public virtual void  Update (){
		if (Input.GetKeyUp(keycode)) StartingSequnce();
		
		if(starting && !movingEnabled) 
		{
			// If the second animation is idle with a positive speed, it is marked this frame, and
			// the next frame clamps both and plays them together; otherwise only the first
			// animation plays, in this same frame.
			if(!secondPlatformEnabled && !SelectObjectAnim2.animation.isPlaying && SelectObjectAnim2.animation["Take 001"].speed > 0)
			{
				SelectObjectAnim2.animation.wrapMode = WrapMode.Loop;
				secondPlatformEnabled = true;
			}
			else if(secondPlatformEnabled)
			{
				SelectObjectAnim1.animation.wrapMode = WrapMode.ClampForever;
				SelectObjectAnim2.animation.wrapMode = WrapMode.ClampForever;
				SelectObjectAnim1.animation.Play();
				SelectObjectAnim2.animation.Play();
				movingEnabled =true;
			}
			else
			{
				SelectObjectAnim1.animation.Play();
				movingEnabled =true;
			}
		}
	}
	
	public virtual void StartingSequnce() {
		if(!starting)
		{
			SelectObjectAnim1.animation.Stop();
			
			audio.volume = GameSettings.soundVolume/100;
			audio.PlayOneShot(Sound);
			renderer.material = matOn;
			
			if (SelectObjectAnim1.animation["Take 001"])
			{
				SelectObjectAnim1.animation["Take 001"].speed = AnimationSpeed;
			}
			
			if(enable == 0){
				enable = 1;
				CurrentTime = GamePoints.PlayerTime;
			}
			starting = true;
		}
	}
}
