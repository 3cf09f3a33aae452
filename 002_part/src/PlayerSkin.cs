/*
 * Passes a skin number through network view serialization; a receiving peer colours its renderer
 * with the matching entry of colors.
 */
using UnityEngine;

[System.Serializable]

public class PlayerSkin : MonoBehaviour {
	
	public Color[] colors;
	
	public virtual void  OnSerializeNetworkView ( BitStream   stream ,   NetworkMessageInfo  info  ){ 
		
		int skinID = new int();
		
		if(stream.isWriting){
			stream.Serialize( ref skinID );
			print("Send: "+skinID);
		} else {
			stream.Serialize( ref skinID );
			print("Get: "+skinID);
			// Skin numbers 1 to colors.Length map to indexes 0 to Length-1; 0 or any out-of-range
			// number leaves the material unchanged.
			if(colors != null && skinID >= 1 && skinID <= colors.Length)
				renderer.material.SetColor("_Color", colors[skinID-1]);
		}
	}
	
	
}
