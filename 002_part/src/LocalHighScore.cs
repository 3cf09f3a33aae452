/*
 * Fills this object's TextMesh with one row of the local high-score table, selected by ShowRank.
 * NameOrPoints chooses the content: 0 shows the rank and name padded to 32 characters; any other
 * value shows zero-padded points followed by one asterisk per star.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class LocalHighScore : MonoBehaviour
{
	public int ShowRank = 1;
	public int NameOrPoints = 0;

	public virtual void Start()
	{
		TextMesh text = (TextMesh) GetComponent(typeof(TextMesh));
		string name = string.Empty;
		string points = string.Empty;
		string star = string.Empty;
		string msg = string.Empty;
		string[] pName = null;
		if (ShowRank == 1) {
			pName = GamePoints.Hs1.Split(';');
		} else if (ShowRank == 2) {
			pName = GamePoints.Hs2.Split(';');
		} else if (ShowRank == 3) {
			pName = GamePoints.Hs3.Split(';');
		} else if (ShowRank == 4) {
			pName = GamePoints.Hs4.Split(';');
		} else if (ShowRank == 5) {
			pName = GamePoints.Hs5.Split(';');
		} else if (ShowRank == 6) {
			pName = GamePoints.Hs6.Split(';');
		} else if (ShowRank == 7) {
			pName = GamePoints.Hs7.Split(';');
		} else if (ShowRank == 8) {
			pName = GamePoints.Hs8.Split(';');
		} else if (ShowRank == 9) {
			pName = GamePoints.Hs9.Split(';');
		} else if (ShowRank == 10) {
			pName = GamePoints.Hs10.Split(';');
		}
		int i = 0;
		if (NameOrPoints == 0) {
			// A single-digit rank gets two more spaces than the two-digit rank "10".
			if (pName[0].Length == 1) {
				name = "               ";
			} else {
				name = "             ";
			}
			name = RuntimeServices.op_Addition(RuntimeServices.op_Addition(pName[0], name), pName[1]);
			// The loop variable takes the name's length, so spaces are appended until the text is
			// 32 characters; longer text is left unchanged.
			for (i = 0; i < 32; i = name.Length) {
				name = RuntimeServices.op_Addition(name, " ");
			}
			// star is still empty in this branch, so the text is just the padded name.
			msg = string.Format("{0}{1}", name, star);
			text.text = msg;
		} else {
			points = string.Empty;
			// Pads points to seven digits; for example, "12500" becomes "0012500".
			for (int k = 0; k < 7 - pName[2].Length; k++) {
				points = RuntimeServices.op_Addition(points, "0");
			}
			points = RuntimeServices.op_Addition(points, pName[2]);
			// i stays 0, so this appends spaces until the points text is 20 characters.
			for (i = 0; points.Length + i < 20; points = RuntimeServices.op_Addition(points, " ")) {
			}
			// Field [3] is the star count; for example, 3 gives "***".
			for (int j = 0; j < int.Parse(pName[3]); j++) {
				star = RuntimeServices.op_Addition(star, "*");
			}
			msg = string.Format("{0}{1}", points, star);
			text.text = msg;
		}
	}

	public void Main()
	{
	}
}
