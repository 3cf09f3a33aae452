/*
 * On a left-button press whose main-camera ray first hits this object's collider, finds the object
 * named targetGameObjectName and calls targetMethodName on it through SendMessage. The lookup is
 * repeated on every click, and a missing object is only logged.
 */
using UnityEngine;

public class SimpleButton : MonoBehaviour {

	public string targetGameObjectName;
	public string targetMethodName;

    // Use this for initialization
    void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (IsPosOnTarget(Input.mousePosition))
                {
                    Click();
                }
            }
        }
	}

    bool IsPosOnTarget(Vector3 pos)
    {
        Ray ray = Camera.main.ScreenPointToRay(pos);
        RaycastHit hit = new RaycastHit();
        Physics.Raycast(ray, out hit);
        // If the ray hits nothing, hit.transform is null, so no click is registered.
        return (hit.transform == transform);
    }

	void Click()
	{	
        GameObject target = GameObject.Find(targetGameObjectName);
        if (target)
        {
            target.SendMessage(targetMethodName);
        }
        else
        {
            Debug.Log("SimpleButton couldn't find target:" + targetGameObjectName);
        }
    }
}
