/*
 * Writes GamePoints.PlayerTime into this object's TextMesh once in Start and tints its material
 * white. There is no Update, so later changes to the time are not shown.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class LevelTime : MonoBehaviour
{
    public UnityScript.Lang.Array theColor;

    public Color TextColor;

    public LevelTime() : base()
    {
        theColor = new UnityScript.Lang.Array(1, 1, 1);
        TextColor = new Color(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(theColor[0]), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(theColor[1]), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(theColor[2]), 1);
    }

    public virtual void Start()
    {
        gameObject.renderer.material.SetColor("_Color", TextColor);
        var textMesh = GetComponent(typeof(TextMesh)) as TextMesh;
        textMesh.text = GamePoints.PlayerTime.ToString();
    }

    public virtual void Main()
    {
    }
}
