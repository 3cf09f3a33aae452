/*
 * Holds a product id set in the inspector; Update and OpenLink do nothing.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GameStoreLink : MonoBehaviour {

	public String productId = "";
	
	public virtual void  Update (){
		
	}
	
	public virtual void OpenLink()
	{

	}

}
