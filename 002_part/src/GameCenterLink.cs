/*
 * Places a GUITexture button at a screen offset chosen by screen width. A touch on it opens the
 * all-time leaderboard through GameCenterBinding after a 0.2 s delay. Start records the inset size
 * before the first reposition, because the size doubles on wider screens.
 */
using System;
using UnityEngine;

[Serializable]
public class GameCenterLink : MonoBehaviour
{
	public int iphoneYPos;

	public int iphone4YPos;

	public int ipadYPos;

	public int iphoneXPos;

	public int iphone4XPos;

	public int ipadXPos;

	public bool repositionOnUpdate;

	private int guiWidth;

	private int guiHeight;

	public virtual void Start()
	{
		guiWidth = (int)guiTexture.pixelInset.width;
		guiHeight = (int)guiTexture.pixelInset.height;
		reposition();
		active = false;
	}

	public virtual void Update()
	{
		if (repositionOnUpdate)
		{
			reposition();
		}
		if (transform.parent != null && transform.parent.guiTexture != null)
		{
			guiTexture.enabled = transform.parent.guiTexture.enabled;
		}
		if (!RatingControl.ratingActive && Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				if (guiTexture.HitTest(Input.GetTouch(i).position) && guiTexture.enabled)
				{
					// Cancelling before re-invoking collapses repeated hits into a single call 0.2
					// s after the last one.
					CancelInvoke("OpenLink");
					Invoke("OpenLink", 0.2f);
				}
			}
		}
	}

	private void reposition()
	{
		int width = guiWidth;
		int height = guiHeight;
		int posX = iphoneXPos;
		int posY = iphoneYPos;
		// A width of 480 uses the base size and the iphone offsets. Wider screens double the size
		// and use the ipad offsets above 960, otherwise the iphone4 offsets. For example, a width
		// of 960 gets double size with the iphone4 offsets.
		if (Screen.width != 480)
		{
			width *= 2;
			height *= 2;
			if (Screen.width > 960)
			{
				posY = ipadYPos;
				posX = ipadXPos;
			}
			else
			{
				posY = iphone4YPos;
				posX = iphone4XPos;
			}
		}
		// The x offset is measured from the right edge of the screen.
		posX = Screen.width - width - posX;
		guiTexture.pixelInset = new Rect(posX, posY, width, height);
	}

	public virtual void OpenLink()
	{
		GameCenterBinding.showLeaderboardWithTimeScope(GameCenterLeaderboardTimeScope.AllTime);
	}
}
