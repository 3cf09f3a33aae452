/*
 * Per-card data that the level chooser sets: link, score, stars.
 */
using System;
using UnityEngine;

[Serializable]
public class ControlLoadLevel : MonoBehaviour
{
	public int levelIndex = 1;

	public int levelId;

	public bool enableLink;

	public int userScore;

	public int userStar;
}
