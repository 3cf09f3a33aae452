/*
 * Moves this object to the marker Transform for the player's rank in GamePoints.PlayerPosition: p1
 * for rank 1 through p11 for "11", which marks a score outside the top ten.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class HighScorePlayer : MonoBehaviour
{
	public Transform p1;
	public Transform p2;
	public Transform p3;
	public Transform p4;
	public Transform p5;
	public Transform p6;
	public Transform p7;
	public Transform p8;
	public Transform p9;
	public Transform p10;
	public Transform p11;

	public virtual void Start()
	{
		object thisPos = null;
		// int.Parse throws on non-numeric text. For any index outside 1 to 11, thisPos stays null
		// and the unboxing cast below throws NullReferenceException.
		int index = int.Parse(GamePoints.PlayerPosition);
			if (index == 1) {
				thisPos = p1.position;
			} else if (index == 2) {
				thisPos = p2.position;
			} else if (index == 3) {
				thisPos = p3.position;
			} else if (index == 4) {
				thisPos = p4.position;
			} else if (index == 5) {
				thisPos = p5.position;
			} else if (index == 6) {
				thisPos = p6.position;
			} else if (index == 7) {
				thisPos = p7.position;
			} else if (index == 8) {
				thisPos = p8.position;
			} else if (index == 9) {
				thisPos = p9.position;
			} else if (index == 10) {
				thisPos = p10.position;
			} else if (index == 11) {
				thisPos = p11.position;
			}
		transform.position = ((Vector3)thisPos);
	}

	public void Main()
	{
	}
}
