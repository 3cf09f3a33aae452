/*
 * Keeps the last Game Center score in statics. SetGameCenterScore stores it and raises both flags,
 * which this class never clears, and GetGameCenterScore requests the local player's scores.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GCScore : MonoBehaviour
{
	public static GameCenterScore result;
	public static int Value;
	public static bool finish;
	public static bool isExist;


	public virtual void SetGameCenterScore( GameCenterScore score ) 
	{

		isExist = true;
		result = score;
		finish = true;
		
		if(score.value > 0)
			Value = score.value;
	}
	

	public virtual void GetGameCenterScore()
	{
		print(GameCenterBinding.playerIdentifier());
		GameCenterBinding.retrieveScoresForPlayerId(GameCenterBinding.playerIdentifier(), "skyrex_alltime");
	}
}
