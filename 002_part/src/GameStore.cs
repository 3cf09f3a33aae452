/*
 * Keeps purchase flags in statics and writes them to a save file. When the purchased identifier
 * matches LevelPackId, every flag becomes true. The level chooser is then told to reload its level
 * data and hide its waiting title, whatever the identifier was. Saving writes the same text
 * without a purchase.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GameStore : MonoBehaviour 
{
	public static string LevelPackId = "com.pelrinia.skyrex.levelpack";

	public static bool megaPack;
	
	
	public static bool lvlPack1 = true;
	
	public static bool lvlPack2 = true;
	
	public static bool lvlPack3 = true;

	public  static bool levelPack;

	public static bool gotProduct;

	public static StoreKitProduct product;
	
	
	public virtual void SetGameStoreProduct( StoreKitProduct _product) 
	{
		product = _product;
		gotProduct = true;

		print("gotProduct: " +gotProduct);
	}
	
	
	public virtual void PurchasedProduct(object productIdentifier)
	{
		// A string identifier matches by value, because the string's own Equals does the
		// comparison.
		if(Equals(productIdentifier, LevelPackId))
		{
			megaPack = true;
			lvlPack1 = true;
			lvlPack2 = true;
			lvlPack3 = true;
			levelPack = true;
		}
		
		ControlLevelChooser.ClearLoadedLevelData = true;
		ControlLevelChooser.ShowWaiting = false;
		
		// With only the three level-pack flags true, the text reads
		// "lvlPack1=TRUE|lvlPack2=TRUE|lvlPack3=TRUE|levelPack=FALSE|megapack=FALSE|".
		string template = "lvlPack1=" + ((!lvlPack1)? "FALSE":"TRUE") + "|" + "lvlPack2=" + ((!lvlPack2)? "FALSE":"TRUE") + "|" + "lvlPack3=" + ((!lvlPack3)? "FALSE":"TRUE") + "|" + "levelPack=" + ((!levelPack)? "FALSE":"TRUE") + "|" + "megapack=" + ((!megaPack)? "FALSE":"TRUE") + "|";   
		SaveLoadData.SaveDataToFile(GameSettings.ApplicationDir + "/../../Documents","purchaseditems.dat", template);

	}
	
	public virtual void HideWaitingTitle()
	{
		ControlLevelChooser.ShowWaiting = false;
	}

	public virtual void Saving()
	{
		string template = "lvlPack1=" + ((!lvlPack1)? "FALSE":"TRUE") + "|" + "lvlPack2=" + ((!lvlPack2)? "FALSE":"TRUE") + "|" + "lvlPack3=" + ((!lvlPack3)? "FALSE":"TRUE") + "|" + "levelPack=" + ((!levelPack)? "FALSE":"TRUE") + "|" + "megapack=" + ((!megaPack)? "FALSE":"TRUE") + "|";   
		SaveLoadData.SaveDataToFile(GameSettings.ApplicationDir + "/../../Documents","purchaseditems.dat", template);
	}
}
