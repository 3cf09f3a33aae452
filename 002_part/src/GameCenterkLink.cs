/*
 * Opens the all-time Game Center leaderboard when its button is released, signing the player in
 * first when needed. The show flag survives until a frame finds the player authenticated, so the
 * board appears after sign-in, and startLogin keeps the sign-in request to one.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GameCenterkLink : MonoBehaviour {

	private bool show;
	private bool startLogin;

	public virtual void Start()
	{
		if(Screen.width != 480)
			guiTexture.pixelInset  = new Rect(guiTexture.pixelInset.x*2,guiTexture.pixelInset.y*2,guiTexture.pixelInset.width*2,guiTexture.pixelInset.height*2);

	}
	
	public virtual void  Update (){

		if(GameCenterBinding.isGameCenterAvailable())
		{
			if(!RatingControl.ratingActive)
			{
				// Touches are ignored while a rating is active, but a pending show is still
				// served.
				if (Input.touchCount > 0) 
				{
					for (var i = 0; i < Input.touchCount; i++)
					{	
						if (guiTexture.HitTest(Input.GetTouch(i).position) && guiTexture.enabled)
						{
							if (Input.GetTouch(i).phase == TouchPhase.Ended)
							{
								show = true;
							}
						}
					}
				}
			}
			
			if (show)
			{
				if(GameCenterBinding.isPlayerAuthenticated())
				{
					GameCenterBinding.showLeaderboardWithTimeScope( GameCenterLeaderboardTimeScope.AllTime );
					show = false;
				}
				
				else if(!startLogin)
				{
					GameCenterBinding.authenticateLocalPlayer();
					startLogin = true;
				}
			}
		}  
	}
}
