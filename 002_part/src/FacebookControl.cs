/*
 * Shows a share button while a game link is set and no rating is open, and turns a touch into a
 * Facebook post of the level score. A touch leaves a post pending, and a login is requested if
 * needed. The post goes out on the first Update that sees a login, and only once per component.
 */
using UnityEngine;
using System;

[System.Serializable]
public class FacebookControl : MonoBehaviour 
{
	private bool fb_islogedin;
	private bool fb_post;
	private bool fb_login;
	private bool publish;
	
	public virtual void Start() 
	{
		active = false;
		
		// Any width other than 480 doubles the inset, so (10,20,64,32) becomes (20,40,128,64).
		if(Screen.width != 480)
			guiTexture.pixelInset  = new Rect(guiTexture.pixelInset.x*2,guiTexture.pixelInset.y*2,guiTexture.pixelInset.width*2,guiTexture.pixelInset.height*2);
		
	}
	
	public virtual void  Update (){

			if(!RatingControl.ratingActive)
			{
				if(RatingControl.HTTP_GAME != "")
				{
	
				guiTexture.enabled = true;
				fb_islogedin = FacebookEvent.FbIsLoggedIn();
					
				//If the user touches
				if (Input.touchCount > 0) 
				{
					for (int i = 0; i < Input.touchCount; i++)
					{	
						if (guiTexture.HitTest(Input.GetTouch(i).position)) 
							fb_post = true;
					}
				}
					
				if(fb_post && !publish)
				{
					if(!fb_islogedin && !fb_login)
					{
						FacebookEvent.FbLogin();
						// The flag keeps the login request to one, while fb_post stays set so the
						// post follows once a login is seen.
						fb_login = true;
					}
						
					else if(fb_islogedin)
					{
						string message = "I've just scored " +GamePoints.LevelPoints+ " points in Labyrinth Of Cyborgia on "+GamePoints.PlayerLevel+"!";
						//Link
						FacebookEvent.FbPublish("Labyrinth Of Cyborgia",
							RatingControl.HTTP_GAME, "Labyrinth Of Cyborgia", "", message, RatingControl.HTTP_GAME);

						fb_post = false;
						publish = true;
					}
				}
	
			}
			else
				guiTexture.enabled = false;
		
		}
	}
	
	public virtual void OnApplicationQuit()
	{
		if(fb_islogedin)
			FacebookEvent.FbLogout();
	}
	
	

}
