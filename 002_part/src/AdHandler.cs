/*
 * Calls ShowAds when the object wakes and HideAds when it is destroyed; both are empty virtual
 * hooks that subclasses can override.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class AdHandler : MonoBehaviour
{
	private bool showAds = true;

	void Awake()
	{
		ShowAds();
	}

	void OnDestroy()
	{
		HideAds();
	}

	public virtual void HideAds()
	{
	}

	public virtual void ShowAds()
	{
	}

	public void Main()
	{
	}
}
