/*
 * Releasing the mouse over this object opens the m_create_gui menu and hides this object's GUI
 * texture.
 */
using UnityEngine;

[System.Serializable]
public class click : MonoBehaviour {
	public virtual void OnMouseUp(){
			m_create_gui.showMenu = true;
	guiTexture.enabled = false;	
	}
}
