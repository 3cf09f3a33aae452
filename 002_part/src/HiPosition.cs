/*
 * Shows GamePoints.PlayerPosition on this object's TextMesh in white and rewrites the text every
 * frame, so later changes to the position appear.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HiPosition : MonoBehaviour
{
    public UnityScript.Lang.Array theColor;

    public Color TextColor;

    public HiPosition() : base()
    {
        // The colour channels are held as a boxed array; (1, 1, 1) unboxes to white, and alpha is
        // set to 1 below.
        theColor = new UnityScript.Lang.Array(1, 1, 1);
        TextColor = new Color(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(theColor[0]), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(theColor[1]), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(theColor[2]), 1);
    }

    public virtual void Start()
    {
        // The material is tinted through its "_Color" property only once here, while the text is
        // refreshed in every Update.
        gameObject.renderer.material.SetColor("_Color", TextColor);
        var textMesh = GetComponent(typeof(TextMesh)) as TextMesh;
        textMesh.text = GamePoints.PlayerPosition.ToString();
    }

    public virtual void Update()
    {
        var textMesh = GetComponent(typeof(TextMesh)) as TextMesh;
        textMesh.text = GamePoints.PlayerPosition.ToString();
    }

    public virtual void Main()
    {
    }
}
