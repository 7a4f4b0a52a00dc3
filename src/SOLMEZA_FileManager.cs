/*
 * Reads and writes text files under the application's data folder, keeps key=value settings in one
 * shared static table, and appends timestamped log lines while debug mode is on. It also turns a
 * string into hex text by XOR with a key byte and a random byte, and turns that text back.
 * ReadIniFile must run before GetIniVal, because the table starts empty and each read clears it.
 * Every path is the data folder joined with the given relative name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Text;

public class SOLMEZA_FileManager : MonoBehaviour {
	public static bool DebugMode = true;
	
	/// <summary>
	/// Filled by ReadIniFile and read by GetIniVal; keys and values are stored trimmed.
	/// </summary>
	private static Hashtable configMap = new Hashtable();
	public static bool IsFileExits(string fileName) {
		
		string sFilePath = Application.dataPath +"/"+ fileName;
		if(!File.Exists(sFilePath))
		{
			return false;

		}
		return true;
	}
	public static void ReadIniFile(string fileName)
	{
		// Clearing first means settings from an earlier file are dropped even when this file turns
		// out to be missing.
		configMap.Clear();
		
		string sFilePath = Application.dataPath +"/"+ fileName;
		if(!IsFileExits(fileName)) {
			WriteLog("File "+fileName + " not Exists!", SOLMEZA_LogType.ERROE);
			return;
		}
		StreamReader sr = new StreamReader(sFilePath, Encoding.Default);
		string line;
		while ((line = sr.ReadLine()) != null) {
		
			// Only the first '=' splits a line, so "a = b=c" gives key "a" and value "b=c"; lines
			// without '=' are skipped.
			int pos = line.IndexOf("=");
			if (pos >= 0)
			{
	
				string key	= line.Substring(0,pos);
				string val	= line.Substring(pos+1);
				// A key given twice keeps its last value.
				configMap[key.Trim()] = val.Trim();
	
			}
		}
		sr.Close();

	}
	public static string GetIniVal(string key)
	{
		if(configMap.ContainsKey(key))
		{
			return configMap[key] as string;
		}
		else
		{
			WriteLog("GetIniVal "+ key + " not Exists!", SOLMEZA_LogType.ERROE);
			// A missing key yields the four-letter text "null", not a null reference, and is
			// logged as an error.
			return "null";
		}
	}
	
	public static string GetTextFromFile(string sFileName) 
	{
		string sFilePath = string.Empty;		
		// A missing file returns an empty string, so callers cannot tell it from an empty file.
		if(!IsFileExits(sFileName)) {
			return	string.Empty;
		}
		sFilePath = Application.dataPath +"/"+ sFileName;	

		string sData = File.ReadAllText(sFilePath, Encoding.UTF8);

		return sData;
	}
	public static void WriteTextToFile(string sFileName, string sData)
	{
		
		string sFilePath = Application.dataPath +"/"+ sFileName;
		// Any existing file is replaced, and missing parent folders are created before the UTF-8
		// text is written.
		if(File.Exists(sFilePath))
		{
			File.Delete(sFilePath);
		}
		string path = Path.GetDirectoryName(sFilePath);
		if(!Directory.Exists(path))
		{
			Directory.CreateDirectory(path);
		}
		
		File.WriteAllText(sFilePath, sData, Encoding.UTF8);		
	}
	
	public static string[] GetLines(string sData)
	{
		// Splitting on '\n' alone leaves a trailing '\r' on lines that came from CRLF text.
		return sData.Split('\n');
	}
	
	public static string[] GetFields(string sData)
	{
		return sData.Split('=');
	}

	public static void WriteLog(string sMsg, SOLMEZA_LogType eType)
	{
		// Each entry is the timestamp, a level tag and the message on one line, with no space
		// between tag and message.
		if(!DebugMode)
		return;
		
		string file_path = "/Data/SOLMEZA_Log.txt";
		
		string str = System.DateTime.Now.ToString ("yyyy/MM/dd HH:mm:ss");
		
		if(eType == SOLMEZA_LogType.NORMAL)
		{
			str += " [Normal]";
		}
		else if(eType == SOLMEZA_LogType.WARNING)
		{
			str += " [Warning]";
		}
		else if(eType == SOLMEZA_LogType.ERROE)
		{
			str += " [Error]";
		}
		
		str += sMsg + "\n";
		
		string path = Application.dataPath + file_path;
		if(!File.Exists(path))
		{
			File.WriteAllText(path, str, Encoding.UTF8);			
		}
		else
		{
			File.AppendAllText(path, str, Encoding.UTF8);
		}
	}
	
	public static string EncryptString(int iKey, string sData)
	{
		UTF8Encoding  utf = new UTF8Encoding();
        // convert to bytes with encoding
        byte  byKey	= (byte)(iKey % 127);
        // A new random byte on every call means the same input gives different output each time;
        // it is appended as the last two hex digits so decryption can recover it.
        byte  byRand = (byte)(UnityEngine.Random.value * 125f);
        byte[] toEncodeAsBytes	 = utf.GetBytes(sData);
        string toEncodeAsString = string.Empty;
        for (int i = 0; i < toEncodeAsBytes.Length; i++)
        {
            // Example: key 200 gives key byte 73 (0x49); with random byte 0x0A, 'A' (0x41) becomes
            // 0x41^0x0A^0x49 = 0x02, so the output is "020a".
            toEncodeAsBytes[i]	= (byte)(toEncodeAsBytes[i] ^ byRand ^ byKey);    // Xor by Key
            toEncodeAsString += Convert.ToString(toEncodeAsBytes[i], 16).PadLeft(2, '0');
        }
        toEncodeAsString += Convert.ToString(byRand, 16).PadLeft(2, '0');
        
        return toEncodeAsString;
	}

	public static string DecryptString(int iKey, string sData)
	{
		byte   byKey	= (byte)(iKey % 127);
		// The last two hex digits hold the random byte, so the data has one byte fewer than half
		// the length; "020a" with key 200 decodes back to 'A'.
		byte[] byData	 =new byte[sData.Length / 2 - 1];
		string sub		 = sData.Substring(sData.Length - 2, 2);
		byte byRand	 = (byte)Int32.Parse(sub, System.Globalization.NumberStyles.HexNumber);
		
        for (int i = 0; i < byData.Length; i++)
        {
			sub				 = sData.Substring(i*2, 2);
            byData[i]	= (byte)Int32.Parse(sub, System.Globalization.NumberStyles.HexNumber);
            byData[i]	= (byte)(byData[i] ^ byRand ^ byKey);    // Xor with Key     
        }
        
		UTF8Encoding  utf = new UTF8Encoding();
        // convert to bytes with encoding
        string decodedString	= utf.GetString(byData);

		return decodedString;
	}
}
