/*
 * Runs after a level ends. Start scores the run against the level's reference time, adds the
 * points to Game Center's running total, and inserts the result into the ten-row local table
 * GamePoints.Hs1..Hs10, recording the rank in List. Once getName.getNameisDone, Update rewrites
 * the ranked row with the entered name, saves the table to a file, and submits the score through
 * HighScore. When the server answers, it replaces the table with the server's rows and sets
 * GamePoints.ScoreStored. OneTime1, OneTime and requestSend step this exchange through its stages
 * across frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class HighScoreNetRefresh : MonoBehaviour
{
	/// <summary>
	/// Set to 1 once the table reply has been handled.
	/// </summary>
	public int OneTime = 0;
	/// <summary>
	/// Set to 1 once the submit reply has been handled, which enables the table stage.
	/// </summary>
	public int OneTime1 = 0;
	/// <summary>
	/// Rank as a string; "11" means the score did not reach the top ten.
	/// </summary>
	public string List = "11";
	public int Leveln = 1;
	public int Level = 0;
	/// <summary>
	/// Ensures HighScoreSet is sent only once while waiting for the reply.
	/// </summary>
	private bool requestSend = false;
	/// <summary>
	/// Update's Game Center score fetch only runs while this is false, and it starts true.
	/// </summary>
	private bool getGCPoint = true;

	public virtual void Start()
	{
		// Only an unsaved, nonzero result is scored; once ScoreStored is set, later loads skip all
		// of this.
		if (!GamePoints.ScoreStored && GamePoints.LevelPoints != 0) {
			// "Level"[4] is 'l', so "Level12" splits into "Leve" and "12", and index becomes 12.
			string[] level = GamePoints.PlayerLevel.Split("Level"[4]);
			int index = int.Parse(level[1]);
			// For an index outside 0 to 31, LTime stays 0, so star thresholds are 0 and no points
			// are added below.
			int LTime = 0;
			if (index == 0) {
				LTime = GamePoints.LTime0;
			} else if (index == 1) {
				LTime = GamePoints.LTime1;
			} else if (index == 2) {
				LTime = GamePoints.LTime2;
			} else if (index == 3) {
				LTime = GamePoints.LTime3;
			} else if (index == 4) {
				LTime = GamePoints.LTime4;
			} else if (index == 5) {
				LTime = GamePoints.LTime5;
			} else if (index == 6) {
				LTime = GamePoints.LTime6;
			} else if (index == 7) {
				LTime = GamePoints.LTime7;
			} else if (index == 8) {
				LTime = GamePoints.LTime8;
			} else if (index == 9) {
				LTime = GamePoints.LTime9;
			} else if (index == 10) {
				LTime = GamePoints.LTime10;
			} else if (index == 11) {
				LTime = GamePoints.LTime11;
			} else if (index == 12) {
				LTime = GamePoints.LTime12;
			} else if (index == 13) {
				LTime = GamePoints.LTime13;
			} else if (index == 14) {
				LTime = GamePoints.LTime14;
			} else if (index == 15) {
				LTime = GamePoints.LTime15;
			} else if (index == 16) {
				LTime = GamePoints.LTime16;
			} else if (index == 17) {
				LTime = GamePoints.LTime17;
			} else if (index == 18) {
				LTime = GamePoints.LTime18;
			} else if (index == 19) {
				LTime = GamePoints.LTime19;
			} else if (index == 20) {
				LTime = GamePoints.LTime20;
			} else if (index == 21) {
				LTime = GamePoints.LTime21;
			} else if (index == 22) {
				LTime = GamePoints.LTime22;
			} else if (index == 23) {
				LTime = GamePoints.LTime23;
			} else if (index == 24) {
				LTime = GamePoints.LTime24;
			} else if (index == 25) {
				LTime = GamePoints.LTime25;
			} else if (index == 26) {
				LTime = GamePoints.LTime26;
			} else if (index == 27) {
				LTime = GamePoints.LTime27;
			} else if (index == 28) {
				LTime = GamePoints.LTime28;
			} else if (index == 29) {
				LTime = GamePoints.LTime29;
			} else if (index == 30) {
				LTime = GamePoints.LTime30;
			} else if (index == 31) {
				LTime = GamePoints.LTime31;
			}
			// Integer thresholds: with LTime 100, a time of 75 or less gives 3 stars, 76 to 125
			// gives 2, and anything slower gives 1.
			if (GamePoints.PlayerTime <= LTime + LTime / 4) {
				GamePoints.PlayerStars = 2;
			} else {
				GamePoints.PlayerStars = 1;
			}
			if (GamePoints.PlayerTime <= LTime - LTime / 4) {
				GamePoints.PlayerStars = 3;
			}
			// Adds to the existing LevelPoints, scaled inversely by time; for example, LTime 100
			// and a time of 80 add 1000000/80 = 12500.
			GamePoints.LevelPoints += ((10000 * LTime) / GamePoints.PlayerTime);
			print(GamePoints.LevelPoints);
			if (GameCenterBinding.isGameCenterAvailable() && GameCenterBinding.isPlayerAuthenticated()) {
				print(GCScore.Value);
				// The Game Center score is cumulative: each result adds to GCScore.Value before
				// the whole total is reported.
				GCScore.Value += GamePoints.LevelPoints;
				print(GCScore.Value);
				GameCenterBinding.reportScore(System.Convert.ToInt64(GCScore.Value), "fenrifen_alltime");
			}
			// Rows have the form "rank;name;points;stars", so field [2] is the points. These
			// snapshots are taken before any row is rewritten, so every comparison below uses the
			// old table.
			string[] Hs1 = GamePoints.Hs1.Split(';');
			string[] Hs2 = GamePoints.Hs2.Split(';');
			string[] Hs3 = GamePoints.Hs3.Split(';');
			string[] Hs4 = GamePoints.Hs4.Split(';');
			string[] Hs5 = GamePoints.Hs5.Split(';');
			string[] Hs6 = GamePoints.Hs6.Split(';');
			string[] Hs7 = GamePoints.Hs7.Split(';');
			string[] Hs8 = GamePoints.Hs8.Split(';');
			string[] Hs9 = GamePoints.Hs9.Split(';');
			string[] Hs10 = GamePoints.Hs10.Split(';');
			// The new row without its rank prefix; the prefix is added where it lands.
			string newString = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(string.Empty, GamePoints.PlayerName), ";"), GamePoints.LevelPoints), ";"), GamePoints.PlayerStars);
			string[] rowAbove = null;
			// Each nested level moves the new score up one row while it beats the row above,
			// shifting that row down and dropping the old row 10. For example, beating rows 10 to
			// 4 but not row 3 puts the score at rank 4. Ties use a strict greater-than, so a tie
			// stays below the existing row.
			if (GamePoints.LevelPoints > int.Parse(Hs10[2])) {
				GamePoints.Hs10 = RuntimeServices.op_Addition("10;", newString);
				List = "10";
				if (GamePoints.LevelPoints > int.Parse(Hs9[2])) {
					rowAbove = GamePoints.Hs9.Split(';');
					// The shifted row keeps its name, points and stars; only its rank prefix is
					// renumbered.
					GamePoints.Hs10 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("10;", rowAbove[1]), ";"), rowAbove[2]), ";"), rowAbove[3]);
					GamePoints.Hs9 = RuntimeServices.op_Addition("9;", newString);
					List = "9";
					if (GamePoints.LevelPoints > int.Parse(Hs8[2])) {
						rowAbove = GamePoints.Hs8.Split(';');
						GamePoints.Hs9 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("9;", rowAbove[1]), ";"), rowAbove[2]), ";"), rowAbove[3]);
						GamePoints.Hs8 = RuntimeServices.op_Addition("8;", newString);
						List = "8";
						if (GamePoints.LevelPoints > int.Parse(Hs7[2])) {
							rowAbove = GamePoints.Hs7.Split(';');
							GamePoints.Hs8 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("8;", rowAbove[1]), ";"), rowAbove[2]), ";"), rowAbove[3]);
							GamePoints.Hs7 = RuntimeServices.op_Addition("7;", newString);
							List = "7";
							if (GamePoints.LevelPoints > int.Parse(Hs6[2])) {
								rowAbove = GamePoints.Hs6.Split(';');
								GamePoints.Hs7 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("7;", rowAbove[1]), ";"), rowAbove[2]), ";"), rowAbove[3]);
								GamePoints.Hs6 = RuntimeServices.op_Addition("6;", newString);
								List = "6";
								if (GamePoints.LevelPoints > int.Parse(Hs5[2])) {
									rowAbove = GamePoints.Hs5.Split(';');
									GamePoints.Hs6 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("6;", rowAbove[1]), ";"), rowAbove[2]), ";"), rowAbove[3]);
									GamePoints.Hs5 = RuntimeServices.op_Addition("5;", newString);
									List = "5";
									if (GamePoints.LevelPoints > int.Parse(Hs4[2])) {
										rowAbove = GamePoints.Hs4.Split(';');
										GamePoints.Hs5 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("5;", rowAbove[1]), ";"), rowAbove[2]), ";"), rowAbove[3]);
										GamePoints.Hs4 = RuntimeServices.op_Addition("4;", newString);
										List = "4";
										if (GamePoints.LevelPoints > int.Parse(Hs3[2])) {
											rowAbove = GamePoints.Hs3.Split(';');
											GamePoints.Hs4 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("4;", rowAbove[1]), ";"), rowAbove[2]), ";"), rowAbove[3]);
											GamePoints.Hs3 = RuntimeServices.op_Addition("3;", newString);
											List = "3";
											if (GamePoints.LevelPoints > int.Parse(Hs2[2])) {
												rowAbove = GamePoints.Hs2.Split(';');
												GamePoints.Hs3 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("3;", rowAbove[1]), ";"), rowAbove[2]), ";"), rowAbove[3]);
												GamePoints.Hs2 = RuntimeServices.op_Addition("2;", newString);
												List = "2";
												if (GamePoints.LevelPoints > int.Parse(Hs1[2])) {
													rowAbove = GamePoints.Hs1.Split(';');
													GamePoints.Hs2 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("2;", rowAbove[1]), ";"), rowAbove[2]), ";"), rowAbove[3]);
													GamePoints.Hs1 = RuntimeServices.op_Addition("1;", newString);
													List = "1";
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			// PlayerPosition keeps "11" when the score misses the table.
			GamePoints.PlayerPosition = List;
		}
	}

	public virtual void Update()
	{
		// Once set true after the request, or when Game Center is unavailable, the fetch is not
		// repeated.
		if (!getGCPoint) {
			if (GameCenterBinding.isGameCenterAvailable()) {
				if (GameCenterBinding.isPlayerAuthenticated()) {
					GameCenterBinding.retrieveScoresForPlayerId(GameCenterBinding.playerIdentifier(), "fenrifen_alltime");
					getGCPoint = true;
				}
			} else {
				getGCPoint = true;
			}
		}
		// Waits for name entry to finish, because the row written in Start used whatever name was
		// set then.
		if (!GamePoints.ScoreStored && GamePoints.LevelPoints != 0 && getName.getNameisDone) {
			// This block runs on every frame until ScoreStored is set, so the row and the file are
			// rewritten on each pass.
			if (UnityBuiltins.parseInt(List) < 11) {
				var rank = List;
				if (rank == "1") {
					GamePoints.Hs1 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("1;", GamePoints.PlayerName), ";"), GamePoints.LevelPoints), ";"), GamePoints.PlayerStars);
				} else if (rank == "2") {
					GamePoints.Hs2 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("2;", GamePoints.PlayerName), ";"), GamePoints.LevelPoints), ";"), GamePoints.PlayerStars);
				} else if (rank == "3") {
					GamePoints.Hs3 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("3;", GamePoints.PlayerName), ";"), GamePoints.LevelPoints), ";"), GamePoints.PlayerStars);
				} else if (rank == "4") {
					GamePoints.Hs4 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("4;", GamePoints.PlayerName), ";"), GamePoints.LevelPoints), ";"), GamePoints.PlayerStars);
				} else if (rank == "5") {
					GamePoints.Hs5 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("5;", GamePoints.PlayerName), ";"), GamePoints.LevelPoints), ";"), GamePoints.PlayerStars);
				} else if (rank == "6") {
					GamePoints.Hs6 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("6;", GamePoints.PlayerName), ";"), GamePoints.LevelPoints), ";"), GamePoints.PlayerStars);
				} else if (rank == "7") {
					GamePoints.Hs7 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("7;", GamePoints.PlayerName), ";"), GamePoints.LevelPoints), ";"), GamePoints.PlayerStars);
				} else if (rank == "8") {
					GamePoints.Hs8 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("8;", GamePoints.PlayerName), ";"), GamePoints.LevelPoints), ";"), GamePoints.PlayerStars);
				} else if (rank == "9") {
					GamePoints.Hs9 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("9;", GamePoints.PlayerName), ";"), GamePoints.LevelPoints), ";"), GamePoints.PlayerStars);
				} else if (rank == "10") {
					GamePoints.Hs10 = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("10;", GamePoints.PlayerName), ";"), GamePoints.LevelPoints), ";"), GamePoints.PlayerStars);
				}
				// Saved layout: "|Hs1|Hs2|...|Hs10|position|", with rows in their
				// "rank;name;points;stars" form.
				string PlayerStats = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("|", GamePoints.Hs1), "|"), GamePoints.Hs2), "|"), GamePoints.Hs3), "|"), GamePoints.Hs4), "|"), GamePoints.Hs5), "|"), GamePoints.Hs6), "|"), GamePoints.Hs7), "|"), GamePoints.Hs8), "|"), GamePoints.Hs9), "|"), GamePoints.Hs10), "|"), GamePoints.PlayerPosition), "|");
				// The file name is the level name plus ".dat", in a Documents folder two levels
				// above ApplicationDir.
				SaveLoadData.SaveDataToFile(RuntimeServices.op_Addition(GameSettings.ApplicationDir, "/../../Documents"), RuntimeServices.op_Addition(GamePoints.PlayerLevel, ".dat"), PlayerStats);
			}
			if (OneTime1 == 0) {
				string[] level;
				string[] resultArray = null;
				if (!requestSend) {
					// Same "Level"[4] split as in Start; for example, "Level7" gives Leveln 7.
					level = GamePoints.PlayerLevel.Split("Level"[4]);
					Leveln = int.Parse(level[1]);
					HighScore.HighScoreSet(Leveln, GamePoints.PlayerName, GamePoints.LevelPoints, GamePoints.PlayerStars);
					requestSend = true;
				}
				if (HighScore.resultIsDone && requestSend) {
					// Splits on the first character of Environment.NewLine only.
					resultArray = HighScore.resultData.Split(System.Environment.NewLine[0]);
					// A three-line reply is taken as the submit answer; the rank is the text after
					// the second '=' up to the next ';'. Any other reply (an error) skips the fetch,
					// and the exchange ends below with the local table.
					if (resultArray.Length == 3 && HighScore.resultIsDone) {
						string[] player = HighScore.resultData.Split('=');
						string[] positionParts = player[2].Split(';');
						GamePoints.PlayerPosition = positionParts[0];
						// Requests the level's table; its reply is read by the block below, which
						// needs OneTime1 set to 1 and resultIsDone.
						HighScore.HighScoreGet(Leveln);
					}
					// Set whether or not the reply had three lines, so a failed submit still moves
					// on to the final stage.
					OneTime1 = 1;
				}
			}
			if (OneTime1 == 1 && OneTime == 0 && HighScore.resultIsDone) {
				string[] resultArray = HighScore.resultData.Split(System.Environment.NewLine[0]);
				if (resultArray.Length == 12) {
				GamePoints.Hs1 = resultArray[1];
				GamePoints.Hs2 = resultArray[2];
				GamePoints.Hs3 = resultArray[3];
				GamePoints.Hs4 = resultArray[4];
				GamePoints.Hs5 = resultArray[5];
				GamePoints.Hs6 = resultArray[6];
				GamePoints.Hs7 = resultArray[7];
				GamePoints.Hs8 = resultArray[8];
				GamePoints.Hs9 = resultArray[9];
				GamePoints.Hs10 = resultArray[10];
				}
				OneTime = 1;
				// Ends both this Update block and Start's scoring for as long as the static flag
				// stays true.
				GamePoints.ScoreStored = true;
			}
		}
	}

	public void Main()
	{
	}
}
