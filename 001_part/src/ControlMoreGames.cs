/*
 * Shows a cover flow of other games, each with a title, a wrapped description and a store link.
 * Awake reads the list from the downloaded news file, or from the bundled copy in Resources when
 * that file is missing or yields no entries. Start then builds one quad per entry for the
 * CoverFlow component. Update polls the selected index and, when it changes, refreshes the texts
 * and starts one more texture load. The useFirstCache flag set in Awake decides whether textures
 * come from Resources or from the cached PNG files.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class ControlMoreGames : MonoBehaviour 
{

	private const float planeWidth  = 0.3f;
	private const float planeHeight = 0.2f;

	public string firstCachePath = "first_cache";
	public string newsFileName = "news.txt";
	public string cachePath = "last_cache";

	public int descriptionMaxCharPerLine=90;
	
	public TextMesh descriptionText;
	public TextMesh titleText;
	public GameObject appStoreBtn;
	
	public CoverFlow coverFlow;

	private MoreGameInfo[] gameInfoList;
	private GameObject[] gameObjectList;

	private int selectedIndex;
	
	/// <summary>
	/// Set by Awake: true means the bundled list is in use, so images are also read from Resources
	/// rather than from the cache folder.
	/// </summary>
	private bool useFirstCache=true;

	private string imageShaderName = "Mobile/VertexLit";

	void Awake () 
	{
		try 
		{
			string content=null;
			using (StreamReader localfile = new StreamReader(Application.persistentDataPath + "/" + cachePath + "/" + newsFileName))
			{
				content = localfile.ReadToEnd();
			}
			gameInfoList=ProcessGameInfo(content);
			if (gameInfoList==null || gameInfoList.Length==0)
			{
				// An empty parse is sent into the catch block, so it falls back to the bundled
				// list just as a missing file does.
				throw new Exception();	
			}
			useFirstCache=false;
		}
		catch (Exception e)
		{
			TextAsset newsAsset = Resources.Load(firstCachePath+"/news")as TextAsset;
			gameInfoList=ProcessGameInfo(newsAsset.text);
			useFirstCache=true;
			Debug.Log("ControlNewsScroll::DownloadNews exception:"+e.ToString());
		}
	}

	// Use this for initialization
	void Start () 
	{
		if (coverFlow==null)
			Debug.Log("ControlMoreGames CoverFlow is Missing!");
		if (descriptionText==null)
			Debug.Log("ControlMoreGames descriptionText is Missing!");
		if (titleText==null)
			Debug.Log("ControlMoreGames titleText is Missing!");
		InitCoverFlow(gameInfoList);
		ChangeSelected(0);
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		if (coverFlow.SelectedIndex != selectedIndex) 
		{
			ChangeSelected(coverFlow.SelectedIndex); 	
		}

	}

	/// <summary>
	/// Inserts a newline after a space so lines stay near maxCharPerLine. Existing newlines restart
	/// the count, and text shorter than the limit (or empty) comes back unchanged.
	/// </summary>
	private string TextBreak(string text,int maxCharPerLine)
	{
		// An entry without a description has nothing to break.
		if (string.IsNullOrEmpty(text))
		{
			return text;
		}
		int lastBreak=0;
		int charIndex=0;
		string result=text;

		// Scans forward from the last break until maxCharPerLine characters have passed, moving
		// the break to any newline it meets; reaching the end of the text means no more breaks are
		// needed.
		while (charIndex<lastBreak+maxCharPerLine)
		{
			if (result[charIndex]=='\n')
			{
				lastBreak=charIndex;
			}
			charIndex++;
			if (charIndex>=result.Length)
			{
				return result;
			}
		}
		// Walks back to the nearest space, inserts a newline after it, then jumps a full line
		// ahead and scans again; with a limit of 6, "aaa bbb ccc" becomes "aaa \nbbb \nccc".
		for (;charIndex>lastBreak && charIndex<result.Length;charIndex--)
		{
			if (result[charIndex]==' ')
			{
				result=result.Insert(charIndex+1,"\n");
				lastBreak=charIndex;
				charIndex+=maxCharPerLine;

				while (charIndex<lastBreak+maxCharPerLine)
				{
					if (result[charIndex]=='\n')
					{
						lastBreak=charIndex;
					}
					charIndex++;
					if (charIndex>=result.Length)
					{
						return result;
					}
				}
			}
		}
		return result;
	}

	private void ChangeSelected(int index)
	{
		// Rejects indices outside the list, which also covers an empty list; selectedIndex then
		// stays as it was.
		if (index<0 || index>gameInfoList.Length-1)
		{
			Debug.Log("ControlMoreGames::ChangeSelected got invalid index:"+index);
			return;
		}
		// InitCoverFlow loaded entries 0 and 1, so stepping forward one entry at a time keeps
		// textures loaded two places past the selection; indices past the end are ignored by the
		// coroutine.
		LoadTextureForObject(index+2);
		selectedIndex=index;
		titleText.text=gameInfoList[selectedIndex].name;
		descriptionText.text=TextBreak(gameInfoList[selectedIndex].description,descriptionMaxCharPerLine);
	}

	private void InitCoverFlow(MoreGameInfo[] infos)
	{
		List<GameObject> gameObjects = new List<GameObject>();
		foreach (MoreGameInfo info in infos)
		{
			GameObject go = GameObject.CreatePrimitive(PrimitiveType.Quad); 
			go.name="MoreGames_Image";
			gameObjects.Add(go);
		}
		gameObjectList = gameObjects.ToArray();
		LoadTextureForObject(0);
		LoadTextureForObject(1);
		
		
		coverFlow.InitWithGameObjects(gameObjects,new Vector2(planeWidth,-planeHeight));
	}

	//Betölt valamilyen textúrát a megadott indexű objektumra
	private void LoadTextureForObject(int index)
	{
		StartCoroutine(LoadTextureForObjectCoroutine(index));		
	}

	IEnumerator LoadTextureForObjectCoroutine(int index)
	{
		if (index>=0 && index<gameInfoList.Length)
		{
			MoreGameInfo info = gameInfoList[index];
			GameObject go = gameObjectList[index];
			// A quad that already has a texture is left alone, so repeated requests for the same
			// index only log.
			if (go.renderer.material.mainTexture==null)
			{
				Texture2D texture=null;
				if (useFirstCache)
				{
					texture = Resources.Load(firstCachePath+"/"+info.filename) as Texture2D ; 
				}
				else
				{
					string path="file://" + Application.persistentDataPath + "/" +cachePath+ "/"+ info.filename+".png";
					WWW www =new WWW(path);	
					yield return www;
					texture=www.texture;
				}
				if (texture)
				{
					// Scales the UVs to the sprite's share of the whole texture: a 256×128 sprite
					// in a 512×512 texture gives (0.5, -0.25), and the negative y mirrors it
					// vertically.
					Vector2 texSize = new Vector2((float)info.spritePos[2]/(float)texture.width,-(float)info.spritePos[3]/(float)texture.height);
					
					Material mat = new Material(Shader.Find(imageShaderName));
					mat.mainTexture=texture;
					mat.mainTextureScale=texSize;
					mat.color = new Color (0.2f, 0.2f, 0.2f, 1);
					go.renderer.material=mat;
				}
			}
			else
			{
				Debug.Log("ez mar be van toltve");
			}
		}
		
		yield return null;
	}

	private void ProcessNews(string path)
	{
	}
	
	private struct Record
	{
		public string name;
		public string value;
	}
	
	/// <summary>
	/// Splits a "key = value" line at its first '=' and trims both sides; a line with no '=', or
	/// one starting with it, gives a Record with null fields, which the switch in ProcessGameInfo
	/// sends to its default case.
	/// </summary>
	private static Record ProcessAssignment(string line)
	{
		int i = line.IndexOf('=');
		Record rec;
		rec=new Record();
		if (i>0)
		{
			rec.name=line.Substring(0,i).Trim();
			rec.value=line.Substring(i+1).Trim();
		}
		else
		{
			Debug.Log("ControlMoreGames::ProcessAssignment error in line: "+line);
		}
		return rec;
	}
	
	/// <summary>
	/// Strips the &lt;t&gt; wrappers and turns &lt;newline&gt; markers into line breaks; the spaced
	/// form is replaced first, so "a &lt;newline&gt; b" becomes "a\nb" with no stray spaces.
	/// </summary>
	private static string ProcessText(string text)
	{
		text=text.Replace("<t>",string.Empty);
		text=text.Replace("</t>",string.Empty);
		text=text.Replace(" <newline> ","\n");
		text=text.Replace("<newline>","\n");
		return text.Trim();
	}
	
	//this method opens the selectd game in App Store
	public void OpenSelectedLink()
	{
		Application.OpenURL(gameInfoList[selectedIndex].storeLink);
	}
	
	/// <summary>
	/// Expects exactly four integers separated by single spaces; any other count, such as one
	/// caused by a double space, returns all zeros, and a non-numeric token makes Convert.ToInt32
	/// throw.
	/// </summary>
	private static int[] ProcessCoordinates(string text)
	{
		string[] cords = text.Split(new char[]{' '});
		int[] retVal = new int[4];
		if (cords.Length==4)
		{
			retVal[0]=Convert.ToInt32(cords[0].Trim());
			retVal[1]=Convert.ToInt32(cords[1].Trim());
			retVal[2]=Convert.ToInt32(cords[2].Trim());
			retVal[3]=Convert.ToInt32(cords[3].Trim());
		}
		else
		{
			Debug.Log("ControlMoreGames::ProcessCoordinates error in line: "+text);
			
		}
		return retVal;
	}

	
	/// <summary>
	/// Reads a block format: a "[moregame]" line opens an entry, later key = value lines fill it up
	/// to a "}" line, and "{" lines are skipped. ControlNewsScroll also uses this on freshly
	/// downloaded text.
	/// </summary>
	public static MoreGameInfo[] ProcessGameInfo(string data)
	{

		if (data==null || data==string.Empty)
		{
			Debug.Log("ControlMoreGames::ProcessGameInfo has no data to work on!");
		}
		string[] sr = data.Split(new char[]{'\n'});
		List<MoreGameInfo> moreGameInfoList = new List<MoreGameInfo>();
		for (int i = 0; i < sr.Length; i++) 
		{
			string line = sr[i].Trim();

			if (line=="[moregame]")
			{
				MoreGameInfo moreGameInfo=new MoreGameInfo();
				while (line!="}")
				{
					i++;
					// Running out of lines ends the entry, which is still added below.
					if (i>sr.Length-1)
					{
						break;
					}
					line=sr[i].Trim();
					// The "}" line also ends the while loop through its condition, and the outer
					// for loop then resumes after it.
					if (line=="{" || line=="}")
					{
						continue;
					}
					Record rec = ProcessAssignment(line);
					switch (rec.name)
					{
					case "name" : 
						{
							moreGameInfo.name=ProcessText(rec.value);
							break;
						}
					case "description" : 
						{
							moreGameInfo.description=ProcessText(rec.value);
							break;
						}
					case "filename" : 
						{
							moreGameInfo.filename=ProcessText(rec.value);
							break;
						}
					case "sprite_pos" : 
						{
							moreGameInfo.spritePos=ProcessCoordinates(rec.value);
							break;
						}
					case "itunes_link":
						{
							moreGameInfo.storeLink=ProcessText(rec.value);
							break;
						}
					default:
						{
							Debug.Log("ControlMoreGames::ProcessNews error");
							break;
						}
					}
					
				}
				moreGameInfoList.Add(moreGameInfo);
			}
		}
		return moreGameInfoList.ToArray();
	}
	
	
	public struct MoreGameInfo
	{
		public string name;
		public string description;
		public string filename;
		public int[] spritePos;
		public string storeLink;
	}
	
}
