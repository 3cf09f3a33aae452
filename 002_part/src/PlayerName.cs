/*
 * Shows the player's alias on this object's TextMesh and tints its material with TextColor.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class PlayerName : MonoBehaviour
{
	public UnityScript.Lang.Array theColor;

	public Color TextColor;

	public PlayerName()
	{
		this.theColor = new UnityScript.Lang.Array(1, 1, 1);
		// Each theColor element is converted to a float, so the defaults (1, 1, 1) with alpha 1
		// give opaque white.
		this.TextColor = new Color(RuntimeServices.UnboxSingle(this.theColor[0]), RuntimeServices.UnboxSingle(this.theColor[1]), RuntimeServices.UnboxSingle(this.theColor[2]), 1f);
	}

	public virtual void Start()
	{
		this.gameObject.renderer.material.SetColor("_Color", this.TextColor);
		TextMesh textMesh = this.GetComponent(typeof(TextMesh)) as TextMesh;
		textMesh.text = GameCenterBinding.playerAlias();
	}

	public virtual void Main()
	{
	}
}
