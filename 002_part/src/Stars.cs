/*
 * Shows one asterisk per star from GamePoints.PlayerStars on this object's TextMesh, tinted with
 * TextColor.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Stars : MonoBehaviour
{
    public UnityScript.Lang.Array theColor;

    public Color TextColor;

    public Stars()
    {
        this.theColor = new UnityScript.Lang.Array(1, 1, 1);
        this.TextColor = new Color(Boo.Lang.Runtime.RuntimeServices.UnboxSingle(this.theColor[0]), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(this.theColor[1]), Boo.Lang.Runtime.RuntimeServices.UnboxSingle(this.theColor[2]), 1f);
    }

    public virtual void Start()
    {
        base.gameObject.renderer.material.SetColor("_Color", this.TextColor);
        string text = string.Empty;
        TextMesh textMesh = this.GetComponent(typeof(TextMesh)) as TextMesh;
        // With 3 stars the text is "***"; zero or fewer stars leave it empty.
        for (int i = 0; i < GamePoints.PlayerStars; i++)
        {
            text = RuntimeServices.op_Addition(text, "*");
        }
        textMesh.text = text;
    }

    public virtual void Main()
    {
    }
}
