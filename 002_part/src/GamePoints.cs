/*
 * Holds score and progress state as static fields that other components read and write; it has no
 * behaviour of its own. GameSettings.Start fills PlayerName, PlayerPoints and PlayerStars from the
 * profile file, and Hs1 to Hs10 plus PlayerPosition from the current level's file, so the initial
 * values here stand only until such a load finds data. Being static and NonSerialized, the fields
 * are shared by all instances and are not saved with the component.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class GamePoints : UnityEngine.MonoBehaviour
{
	public virtual void Main()
	{
	}

	[NonSerialized]
	public static int LevelPoints;

	[NonSerialized]
	public static int PlayerTime;

	/// <summary>
	/// Reset to false by GameSettings.Start.
	/// </summary>
	[NonSerialized]
	public static bool ScoreStored;

	[NonSerialized]
	public static string PlayerName = string.Empty;

	/// <summary>
	/// Base name of the level file GameSettings.Start reads, with ".dat" appended; the default
	/// gives Level0.dat.
	/// </summary>
	[NonSerialized]
	public static string PlayerLevel = "Level0";

	[NonSerialized]
	public static string PlayerNextLevel = "Level1";

	[NonSerialized]
	public static int PlayerPoints = 150;

	/// <summary>
	/// Kept as text; GameSettings.Start overwrites it from field 11 of the level file.
	/// </summary>
	[NonSerialized]
	public static string PlayerPosition = "36";

	[NonSerialized]
	public static int PlayerStars = 1;
	
	/// <summary>
	/// High-score rows as semicolon-separated text whose first value is the row number;
	/// GameSettings.Start replaces Hs1 to Hs10 with fields 1 to 10 of the level file.
	/// </summary>
	[NonSerialized]
	public static string Hs1 = "1;---;100;5";
	
	[NonSerialized]
	public static string Hs2 = "2;---;90;5";
	
	[NonSerialized]
	public static string Hs3 = "3;---;80;2";
	
	[NonSerialized]
	public static string Hs4 = "4;---;70;5";
	
	[NonSerialized]
	public static string Hs5 = "5;---;60;5";
	
	[NonSerialized]
	public static string Hs6 = "6;---;50;5";
	
	[NonSerialized]
	public static string Hs7 = "7;---;40;5";
	
	[NonSerialized]
	public static string Hs8 = "8;---;30;5";
	
	[NonSerialized]
	public static string Hs9 = "9;---;20;5";
	
	[NonSerialized]
	public static string Hs10 = "10;---;10;5";
	
	/// <summary>
	/// A second set of ten rows in the same layout, each score ten times its Hs counterpart; the
	/// level load leaves this set untouched.
	/// </summary>
	[NonSerialized]
	public static string Hs1_bak = "1;---;1000;5";
	
	[NonSerialized]
	public static string Hs2_bak = "2;---;900;5";
	
	[NonSerialized]
	public static string Hs3_bak = "3;---;800;2";
	
	[NonSerialized]
	public static string Hs4_bak = "4;---;700;5";
	
	[NonSerialized]
	public static string Hs5_bak = "5;---;600;5";
	
	[NonSerialized]
	public static string Hs6_bak = "6;---;500;5";
	
	[NonSerialized]
	public static string Hs7_bak = "7;---;400;5";
	
	[NonSerialized]
	public static string Hs8_bak = "8;---;300;5";
	
	[NonSerialized]
	public static string Hs9_bak = "9;---;200;5";
	
	[NonSerialized]
	public static string Hs10_bak = "10;---;100;5";

	[NonSerialized]
	public static int LTime0 = 20;

	[NonSerialized]
	public static int LTime1 = 35;

	[NonSerialized]
	public static int LTime2 = 50;

	[NonSerialized]
	public static int LTime3 = 150;

	[NonSerialized]
	public static int LTime4 = 150;

	[NonSerialized]
	public static int LTime5 = 180;

	[NonSerialized]
	public static int LTime6 = 180;

	[NonSerialized]
	public static int LTime7 = 190;

	[NonSerialized]
	public static int LTime8 = 175;

	[NonSerialized]
	public static int LTime9 = 180;

	[NonSerialized]
	public static int LTime10 = 360;

	[NonSerialized]
	public static int LTime11 = 240;

	[NonSerialized]
	public static int LTime12 = 196;

	[NonSerialized]
	public static int LTime13 = 165;

	[NonSerialized]
	public static int LTime14 = 300;

	[NonSerialized]
	public static int LTime15 = 240;

	[NonSerialized]
	public static int LTime16 = 160;

	[NonSerialized]
	public static int LTime17 = 360;

	[NonSerialized]
	public static int LTime18 = 100;

	[NonSerialized]
	public static int LTime19 = 40;

	[NonSerialized]
	public static int LTime20 = 180;

	[NonSerialized]
	public static int LTime21 = 210;

	[NonSerialized]
	public static int LTime22 = 480;

	[NonSerialized]
	public static int LTime23 = 160;

	[NonSerialized]
	public static int LTime24 = 300;

	[NonSerialized]
	public static int LTime25 = 210;

	[NonSerialized]
	public static int LTime26 = 210;

	[NonSerialized]
	public static int LTime27 = 240;

	[NonSerialized]
	public static int LTime28 = 300;

	[NonSerialized]
	public static int LTime29 = 240;

	[NonSerialized]
	public static int LTime30 = 300;

	[NonSerialized]
	public static int LTime31 = 200;
}
