/*
 * An empty component that declares only an empty Main method.
 */
using System;

[Serializable]
public class GUI_Layout : UnityEngine.MonoBehaviour
{
	public virtual void Main()
	{
	}

}
