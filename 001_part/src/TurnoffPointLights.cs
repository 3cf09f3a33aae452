/*
 * Whenever run is checked, sets the enabled state of each point light found under the scene's
 * objects to the on value, then clears run; ExecuteInEditMode makes this work in the editor as
 * well.
 */
using UnityEngine;

[ExecuteInEditMode]  
public class TurnoffPointLights : MonoBehaviour 
{
	public bool run=false;
	public bool on=false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (run) 
		{
			GameObject[] gameObjects = FindObjectsOfType (typeof(GameObject)) as GameObject[];
			for (int j = 0; j < gameObjects.Length; j++) {
				Light[] lights = gameObjects[j].GetComponentsInChildren<Light>();
				for (int i = 0; i < lights.Length; i++)
				{
					if (lights[i].type==LightType.Point)
					{
						lights[i].enabled = on;
					}
				}
			}
			run=false;
		}
	}
}
