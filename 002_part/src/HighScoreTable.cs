using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class HighScoreTable : MonoBehaviour
{
	public Material filledStar;

	public Material emptyStar;

	[NonSerialized]
	public static bool createTableFinish;

	public virtual void Update()
	{
		if (!createTableFinish)
		{
			print("fut");
			string[] resultLines = HighScore.resultData.Split(new char[1] { '\n' });
			string[] entryFields = null;
			TextMesh textMesh = null;
			int stars = 0;
			textMesh = (TextMesh)GameObject.Find("menu_highscore/text_LevelName2").GetComponent(typeof(TextMesh));
			textMesh.text = string.Empty + MainMenuControl.selectedLevelName;
			int row = 1;
			// Each line is split on ';', where field 1 is the nick, field 2 the score and field 3
			// the stars. For example, with 4 lines, rows 1 and 2 are filled and rows 3 to 10 are
			// dashed.
			while (row < resultLines.Length - 1)
			{
				string rowPath = "menu_highscore/data" + row;
				entryFields = resultLines[row].Split(new char[1] { ';' });
				textMesh = (TextMesh)GameObject.Find(rowPath + "/text_data_id").GetComponent(typeof(TextMesh));
				textMesh.text = string.Empty + row + ".";
				textMesh = (TextMesh)GameObject.Find(rowPath + "/text_data_nick").GetComponent(typeof(TextMesh));
				textMesh.text = string.Empty + entryFields[1];
				textMesh = (TextMesh)GameObject.Find(rowPath + "/text_data_score").GetComponent(typeof(TextMesh));
				textMesh.text = string.Empty + MainMenuControl.FormatScore(UnityBuiltins.parseInt(entryFields[2]));
				GameObject.Find(rowPath + "/text_Star1").renderer.material = emptyStar;
				GameObject.Find(rowPath + "/text_Star2").renderer.material = emptyStar;
				GameObject.Find(rowPath + "/text_Star3").renderer.material = emptyStar;
				stars = UnityBuiltins.parseInt(entryFields[3]);
				// Stars fill in order, so a value of 2 fills Star1 and Star2.
				if (stars > 0)
				{
					GameObject.Find(rowPath + "/text_Star1").renderer.material = filledStar;
					if (stars > 1)
					{
						GameObject.Find(rowPath + "/text_Star2").renderer.material = filledStar;
						if (stars > 2)
						{
							GameObject.Find(rowPath + "/text_Star3").renderer.material = filledStar;
						}
					}
				}
				row++;
			}
			// Rows after the last filled one, up to row 10, are blanked.
			row = resultLines.Length - 1;
			while (row < 11)
			{
				string rowPath = "menu_highscore/data" + row;
				textMesh = (TextMesh)GameObject.Find(rowPath + "/text_data_id").GetComponent(typeof(TextMesh));
				textMesh.text = string.Empty + row + ".";
				textMesh = (TextMesh)GameObject.Find(rowPath + "/text_data_nick").GetComponent(typeof(TextMesh));
				textMesh.text = " - ";
				textMesh = (TextMesh)GameObject.Find(rowPath + "/text_data_score").GetComponent(typeof(TextMesh));
				textMesh.text = " - ";
				GameObject.Find(rowPath + "/text_Star1").renderer.material = emptyStar;
				GameObject.Find(rowPath + "/text_Star2").renderer.material = emptyStar;
				GameObject.Find(rowPath + "/text_Star3").renderer.material = emptyStar;
				row++;
			}
			createTableFinish = true;
		}
	}
}
