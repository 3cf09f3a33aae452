/*
 * Saves and loads text files scrambled with a repeating key. Awake builds the key by lowering each
 * byte of CryptWord by 55 and stores it in the shared static cryptWord, so an instance must have
 * woken before any save or load. Saving turns the text into UTF-8 bytes, subtracts the key and
 * writes the result as text. Loading reads it back and adds the key.
 */
using UnityEngine;
using System.IO;
using System.Text;

[System.Serializable]
public class SaveLoadData : MonoBehaviour {

	public string CryptWord = "ALMA";

	static public byte[] cryptWord;

	static public UTF8Encoding encoding = new UTF8Encoding();

	public virtual void  Awake (){
		cryptWord = encoding.GetBytes(CryptWord);
		for (int i = 0; i < cryptWord.Length; i++){
			cryptWord[i] = (byte)(cryptWord[i] - 55);
		}
	}

	static public bool SaveDataToFile (string filePath, string fileName, string saveData){

		filePath = Application.persistentDataPath;
		if (!Directory.Exists(filePath)){
			Directory.CreateDirectory(filePath);
		}
		StreamWriter sw = new StreamWriter (filePath + "/" + fileName);
		sw.WriteLine (CreateSaveDataFromData(saveData));
		sw.Close();
		return true;
	}

	static public string LoadDataFromFile (string filePath, string fileName){

		string saveData = string.Empty;
		string line = string.Empty;

		filePath = Application.persistentDataPath;
		if (File.Exists(filePath + "/" + fileName)){

			StreamReader sr = new StreamReader ( filePath + "/" + fileName);
			line = sr.ReadLine ();
			saveData += line;

			line = sr.ReadLine ();

			// Lines are joined with \n until the end of the file or the first empty line, so
			// reading stops at the line end that WriteLine adds.
			while (!string.IsNullOrEmpty(line)){
				saveData += "\n" + line;
				line = sr.ReadLine ();
			}

			sr.Close();
			saveData = CreateDataFromSaveData(saveData);
		}
		return saveData;
	}

	static public string CreateSaveDataFromData(string data){

		string saveData = null;

		saveData = DecodeData(CryptData(EncodeData(data)));

		return saveData;
	}

	static public string CreateDataFromSaveData(string data){

		string loadData  = null;

		loadData = DecodeData(DecryptData(EncodeData(data)));
		return loadData;
	}

	static public byte[] EncodeData (string saveData){

		return encoding.GetBytes(saveData);
	}

	static public string DecodeData  (byte[] loadData){

		return encoding.GetString(loadData);
	}

	static public byte[] CryptData (byte[] data){
		int j = 0;

		for (int i = 0; i < data.Length; i++){
			// The key repeats, so with a 4-byte key the bytes 0, 4 and 8 share key byte 0. A data
			// byte 10 with key byte 30 wraps to 236 in the byte cast, and DecryptData adds 30 back
			// to get 10.
			if (j >= cryptWord.Length) j = 0;
			data[i] = (byte)(data[i] - cryptWord[j]);
			j++;
		}

		return data;
	}

	static public byte[] DecryptData (byte[] cryptedData){
		int j = 0;

		for (int i = 0; i < cryptedData.Length; i++){

			if (j >= cryptWord.Length) j = 0;
			cryptedData[i] = (byte)(cryptedData[i] + cryptWord[j]);
			j++;
		}
		return cryptedData;
	}
}
