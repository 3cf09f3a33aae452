/*
 * Scales and places a link button at start, then opens a web page shortly after the button is
 * touched while no rating is shown.
 */
using UnityEngine;

[System.Serializable]
public class FacebookLink : MonoBehaviour {

	public int iphoneYPos;
	public int iphone4YPos;
	public int ipadYPos;
	public int iphoneXPos;
	public int iphone4XPos;
	public int ipadXPos;

	public virtual void Start()
	{ 
		int w = (int)guiTexture.pixelInset.width;
		int h = (int)guiTexture.pixelInset.height;
		int xp = iphoneXPos;
		int yp = iphoneYPos;
		
		if(Screen.width != 480)
		{
			w *= 2;
			h *= 2;
			
			if(Screen.width > 960)
			{
				
				yp = ipadYPos;
				xp = ipadXPos;
			}
			
			else
			{
				yp = iphone4YPos;
				xp = iphone4XPos;
			}
		}
		
		// The x position puts the right edge at the screen edge: at width 960, a 64-pixel texture
		// doubled to 128 gives x = 832.
		xp = Screen.width - w;
		guiTexture.pixelInset = new Rect(xp,yp,w,h);
		
	}
	
	public virtual void  Update (){

		if(!RatingControl.ratingActive)
		{
			if (Input.touchCount > 0) 
			{
				for (var i = 0; i < Input.touchCount; i++)
				{	
					if (guiTexture.HitTest(Input.GetTouch(i).position) && guiTexture.enabled)
					{
						// A held finger hits the button every frame, so cancelling first leaves
						// one OpenLink call, 0.2 s after the last hit.
						CancelInvoke("OpenLink");
						Invoke("OpenLink",0.2f);
					}
				}
			}
		}
	}
	
	public virtual void OpenLink()
	{
		Application.OpenURL("http://www.facebook.com/SampleStudioPage");
	}
}
