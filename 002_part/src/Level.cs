/*
 * Serializable record for one level: name, description, texture and level number.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Level
{
	public string name = "N�v";

	public string description = "Le�r�s";

	public Texture texture;

	public int level;
}
