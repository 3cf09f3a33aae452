/*
 * Draws one news line as a GUI strip at the bottom of the screen that scrolls from right to left,
 * and keeps the on-disk news cache up to date. Start shows the bundled news and replaces it with
 * the cached copy when that copy can be read. If more than three days have passed since the last
 * attempt, Start also launches a coroutine that clears the cache folder and downloads the news
 * file plus each PNG it lists. Those files are read only on a later Start, here and in
 * ControlMoreGames. Update runs a state machine that raises this object to visibleYPos and then
 * scrolls the label.
 */
using UnityEngine;
using System.Collections;

using System.IO;
using System;

public class ControlNewsScroll : MonoBehaviour
{
	private const string LastDownloadDateKey = "LastDownloadDate";
	/// <summary>
	/// This is the default for the saved date; finding it means no download was ever started, so
	/// ShouldUpdate returns true.
	/// </summary>
	private const string firstDownload="none";

	private string text;

	public Font font;

	private Rect bgRect;
	private Rect labelRect;

	private bool recalcWidth= false;

	public string firstCachePath = "first_cache";
	public string newsFileName = "news.txt";
	public string downloadUrl = "http://news.example/news";
	public string cachePath = "last_cache";

	public float visibleYPos = -4f;
	public float hiddenYPos = -6f;
	public float moveSpeed = 2.1f;
	public float captionStartXPos = -6;
	public float captionEndXPos = 6;
	public float scrollSpeed = 1f;

	private CaptionState captionState = CaptionState.ComingUp; 

	public Color defaultColor=Color.white;
	
	private float offsetSize=50;
	private float lineHeight=30;

	private bool textVisible=true;

	private enum CaptionState
	{ 
		Down,
		ComingUp, 
		Up,
		ComingDown,
	}
	
	
	// ======================================================================
	//
	//	Init
	//
	
	void Start()
	{
		// GUI coordinates run from the top, so this strip sits lineHeight above the bottom edge
		// and overhangs the sides and the bottom by offsetSize; on an 800×600 screen it is (-50,
		// 570, 900, 80).
		bgRect      = new Rect(-offsetSize, Screen.height - lineHeight,2*offsetSize+Screen.width, lineHeight+offsetSize);
		labelRect   = bgRect;
		labelRect.x = 0;
		labelRect.y+=5;
		labelRect.height=(bgRect.height-5);
	
		TextAsset newsAsset = Resources.Load(firstCachePath+"/news")as TextAsset;
		ProcessNews(newsAsset.text);
		try 
		{
			string content=null;
			using (StreamReader localfile = new StreamReader(Application.persistentDataPath + "/" + cachePath + "/" + newsFileName)) {
				content = localfile.ReadToEnd();
			}
			ProcessNews(content);
		}
		catch (Exception e)
		{
			Debug.Log("ControlNewsScroll::DownloadNews exception:"+e.ToString());
		}
		if (ShouldUpdate())
		{
			StartCoroutine(DownloadNews());
		}
	}

	
	void  OnGUI ()
	{
		if (textVisible)
		{
			Font backupFont = GUI.skin.font;
			GUI.skin.font=font;
			
			if (recalcWidth)
			{
				// The measured width lets UpdateScroll tell when the whole label has left the
				// screen.
				labelRect.width = GUI.skin.GetStyle("Label").CalcSize(new GUIContent(text)).x;
			}
			
			GUI.Box(bgRect, string.Empty);
			GUI.Label(labelRect, text);
			
			
			GUI.skin.font=backupFont;
		}
		
	}
	
	void Update()
	{
		switch(captionState)
		{
		case CaptionState.ComingUp:
			BringUpText();
			break;
		case CaptionState.Up:
			UpdateScroll();
			break;
		case CaptionState.ComingDown:
			BringDownText();
			break;
		case CaptionState.Down:
			break;
		}
	}
	
	void UpdateScroll()
	{
		// labelRect is in screen pixels, so scrollSpeed is measured in pixels per second.
		labelRect.x -= Time.deltaTime * scrollSpeed;
		
		// Once the label's right edge passes x = 0, it restarts just past the right side of the
		// screen.
		if (labelRect.x < -labelRect.width)
		{
			labelRect.x=Screen.width;
		}
	}
	
	void BringUpText()
	{
		Vector3 pos = transform.position;
		// Moves the object up at moveSpeed units per second, then snaps it to visibleYPos and
		// switches to scrolling.
		if (pos.y < visibleYPos)
		{
			pos.y += Time.deltaTime * moveSpeed;  
		}
		else
		{
			pos.y = visibleYPos;
			captionState = CaptionState.Up;
		}
		transform.position = pos;   
	}
	
	void BringDownText()
	{
		Vector3 pos = transform.position;
		if (pos.y > hiddenYPos)
		{
			pos.y -= Time.deltaTime * moveSpeed;  
		}
		else
		{
			captionState = CaptionState.Down;
		}
		transform.position = pos;   
	}
	
	// ======================================================================

	private void ProcessNews(string data)
	{
		// Only the first line starting with "news" is used: its text after "<t>", with the closing
		// tag and the "^-" and "^4" markers removed. The loop stops after that line even when the
		// token is missing.
		string[] sr = data.Split(new char[]{'\n'}); 
		
		for (int i = 0; i < sr.Length; i++) 
		{
			string line = sr[i].Trim();
			if (line.StartsWith("news"))
			{
				int index = line.IndexOf("<t>");
				if (index > 0)
				{
					index += "<t>".Length;
					line = line.Substring(index);
					line = line.Replace("</t>", string.Empty);
					line = line.Replace("^-", string.Empty);
					line = line.Replace("^4", string.Empty);
					line = line.Trim();
					SetText(line);
				}
				else
				{
					Debug.Log("ControlNewsScroll::ProcessNews Can't find <t> token!");
				}
				break;
			}
		}
	}

	private void SetText(string text)
	{
		this.text=text;
		recalcWidth=true;
	}

	
	private string ProcessNewsValue(string text)
	{
		text=text.Replace("<t>",string.Empty);
		text=text.Replace("</t>",string.Empty);
		text=text.Replace("^-",string.Empty);
		text=text.Replace("^4",string.Empty);
		return text.Trim();
	}

	/// <summary>
	/// Only stops drawing; Update still moves and scrolls the label.
	/// </summary>
	public void Down()
	{
		textVisible=false;
	}
	
	public void Up()
	{
		textVisible=true;
	}

	// ======================================================================
	// Update functionality
	
	private bool ShouldUpdate()
	{
		// The date is stored with DateTime.ToString and read back with DateTime.Parse; after a
		// download on day D this returns false through day D+3 and true from day D+4 on.
		string str = PlayerPrefs.GetString(LastDownloadDateKey,firstDownload);
		if (str!=firstDownload)
		{
			DateTime theDate = DateTime.Parse(str);
			DateTime today = DateTime.Today;
			return theDate.AddDays(3)<today;
		}
		return true;
	}
	
	private IEnumerator DownloadNews()
	{
		DateTime today = DateTime.Today;
		// The date is recorded before any request, so a failed download also waits three days.
		PlayerPrefs.SetString(LastDownloadDateKey, today.ToString());
		
		string destinationPath = Application.persistentDataPath + "/" + cachePath;
		
		print("destination = " + destinationPath);
		
		if (!Directory.Exists(destinationPath))
		{
			Directory.CreateDirectory(destinationPath);
		}
		
		try
		{
			// Old PNG and text files are removed first; if the download then fails, the folder
			// stays empty and ControlMoreGames falls back to its bundled list.
			string[] picNames = Directory.GetFiles(destinationPath, "*.png");
			string[] textNames = Directory.GetFiles(destinationPath, "*.txt");
			
			foreach (string f in picNames)
			{
				File.Delete(f);
			}
			
			foreach (string f in textNames)
			{
				File.Delete(f);
			}
		}
		catch(Exception e)
		{
			Debug.Log("ControlNewsScroll::DownloadNews (delete old files) exception:"+e.ToString());
		}
		
		string url = downloadUrl + "/" + newsFileName;
		WWW www = new WWW(url);
		yield return www;
		
		if (www.error != null)
		{			
			Debug.Log("ControlNewsScroll::DownloadNews error:"+www.error);
			yield break;
			
		}
		try
		{
			using (StreamWriter file = new StreamWriter(destinationPath + "/" + newsFileName))
			{
				file.Write(www.text);
				file.Close();
				Debug.Log("file written: "+destinationPath);
			}
		}
		catch(Exception e)
		{
			Debug.Log("ControlNewsScroll::DownloadNews error:"+e.ToString());
		}
		
		// Parses the downloaded text with the cover flow's reader to learn which images to fetch.
		ControlMoreGames.MoreGameInfo[] infos=ControlMoreGames.ProcessGameInfo(www.text);
		if (infos.Length==0)
		{
			Debug.Log("ControlNewsScroll::DownloadNews text processed but there are no infos!");
			yield return null;
		}
		foreach (ControlMoreGames.MoreGameInfo info in infos)
		{
			string imagePath = destinationPath + "/" + info.filename+".png";
			// Skips file names that resolve outside the cache folder, such as names containing
			// "../".
			if (!IsInsideFolder(destinationPath, imagePath))
			{
				Debug.Log("ControlNewsScroll::DownloadNews invalid image file name: "+info.filename);
				continue;
			}
			
			url = downloadUrl + "/" + info.filename+".png";
			
			www = new WWW(url);
			
			yield return www;
			// A failed request writes no image file.
			if (www.error != null)
			{
				Debug.Log("ControlNewsScroll::DownloadNews error:"+www.error);
				continue;
			}
			try{
				using (FileStream file=new FileStream(imagePath, FileMode.Create,FileAccess.Write))
				{
					file.Write(www.bytes,0,www.bytes.Length);
					file.Close();
				}
				Debug.Log("save image: "+info.filename);
			}
			catch(Exception e)
			{
				Debug.Log("ControlNewsScroll::DownloadNews error while writing image files! "+e.ToString());
			}
		}
		
		yield return null;
	}
	
	private static bool IsInsideFolder(string folder, string path)
	{
		try
		{
			// Both paths are made absolute and the root gets a trailing separator, so a sibling
			// such as "last_cache2" does not count as inside "last_cache"; any path error counts
			// as outside.
			string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
		}
		catch (Exception)
		{
			return false;
		}
	}
	
}
