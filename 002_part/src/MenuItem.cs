/*
 * Tints the object's material red while the mouse is over it and white when it leaves. Releasing
 * the mouse over it quits if isQuitBtn is set, and otherwise loads build index 1.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuItem : MonoBehaviour
{
    public bool isQuitBtn;

    public new void OnMouseEnter()
    {
        renderer.material.color = Color.red;
    }

    public new void OnMouseExit()
    {
        renderer.material.color = Color.white;
    }

    public new void OnMouseUp()
    {
        if (isQuitBtn)
        {
            Application.Quit();
        }
        else
        {
            Application.LoadLevel(1);
        }
    }
}
