// Stand-in of the Facebook phone plugin (not its code): FbLogin signs in, FbPublish records the post
// when signed in, FbLogout signs out.
using System.Collections.Generic;

public class FacebookEvent
{
	private static bool loggedIn;

	/// <summary>The posts published, one line each, for the host to read.</summary>
	public static readonly List<string> published = new List<string>();

	public static bool FbIsLoggedIn() { return loggedIn; }

	public static void FbLogin() { loggedIn = true; }

	public static void FbLogout() { loggedIn = false; }

	public static void FbPublish(string name, string caption, string description, string link, string picture, string message)
	{
		if (loggedIn) published.Add(string.Join(" | ", name, caption, description, link, picture, message));
	}
}
