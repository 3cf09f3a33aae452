// Stand-in of the Chartboost ad plugin (not its code): shows no ad; records and prints which
// interstitial was asked for.
using System;
using System.Collections.Generic;

public class ChartboostHandler
{
	/// <summary>The interstitials asked for, in order.</summary>
	public static readonly List<string> shown = new List<string>();

	public static void ShowLevelIterstitial() { Ask("level"); }

	public static void ShowMenuInterstitial() { Ask("menu"); }

	private static void Ask(string which)
	{
		shown.Add(which);
		Console.WriteLine("[Chartboost] " + which + " interstitial");
	}
}
