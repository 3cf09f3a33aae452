/*
 * Shows the current level score from GamePoints.LevelPoints on this object's TextMesh, tinting its
 * material with TextColor.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Points : MonoBehaviour
{
    public UnityScript.Lang.Array theColor;

    public Color TextColor;

    public Points()
    {
        this.theColor = new UnityScript.Lang.Array(1, 1, 1);
        // The components 1, 1, 1 with alpha 1 give white; each array entry is unboxed with
        // UnboxSingle for the Color constructor.
        this.TextColor = new Color(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(this.theColor[0]), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(this.theColor[1]), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(this.theColor[2]), 1f);
    }

    public virtual void Start()
    {
        base.gameObject.renderer.material.SetColor("_Color", this.TextColor);
        TextMesh textMesh = this.GetComponent(typeof(TextMesh)) as TextMesh;
        textMesh.text = GamePoints.LevelPoints.ToString();
    }

    public virtual void Main()
    {
    }
}
