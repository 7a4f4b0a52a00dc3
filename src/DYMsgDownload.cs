/*
 * Checks a message server for a picture to show and gets it ready as a texture. It builds a
 * "Check" request from GameID and LanID, encodes it and sends it as a URL query, then decodes the
 * reply into key/value properties. If the reply's version matches the one stored in PlayerPrefs
 * and the picture is still on disk, the cached file is loaded. Otherwise the picture is
 * downloaded, saved as PNG, and its version, file name and command are written to PlayerPrefs.
 * Init must run before DownloadThread so the save path and stored values are set. Other code reads
 * IsFinish, MsgTexture and Command.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

public class DYMsgDownload
{
    private static string ServerUrl = "http://gamedb.example/message";
    /// <summary>
    /// The encoded request goes into the query string as is; EncryptString emits only hex digits,
    /// so nothing needs escaping.
    /// </summary>
    private static string ServerMsgUrl = ServerUrl + "/Manager.aspx?data=";
    private static string ServerPicUrl = ServerUrl + "/data/";
    private static string PicSavePath = string.Empty;
    /// <summary>
    /// Both EncryptString and DecryptString reduce this modulo 127 to a single byte, so the request
    /// and the reply must use the same key.
    /// </summary>
    private static int DecodeKey = 1682;
    /// <summary>
    /// Set only once MsgTexture holds a loaded image, from the cache or a download.
    /// </summary>
    public static bool IsFinish = false;
    public static string GameID = "159";
    public static string LanID = "JPN";
    public static int Version = 0;
    public static string FileName = string.Empty;
    public static string Command = string.Empty;
    public static Texture2D MsgTexture = null;
    /// <summary>
    /// -1 means no check reply has been handled yet; any other value makes DownloadThread return at
    /// once.
    /// </summary>
    private static int mNewVersion = -1;
    private class PropertyList
    {
        private Dictionary<string, string> Propertys = new Dictionary<string, string>();

        public PropertyList()
        {
        }

        /// <summary>
        /// Parses lines of "key=value" split on '\n'. Keys are trimmed and upper-cased, so lookups
        /// ignore case. Lines with no '=' or that begin with '=' are skipped, and a key that
        /// appears twice makes Dictionary.Add throw.
        /// </summary>
        public PropertyList(string sData)
        {
            string[] aLine = sData.Split('\n');
            for (int i = 0; i < aLine.Length; ++i)
            {
                string sLine = aLine[i];
                sLine = sLine.Trim();
                int iIndex = sLine.IndexOf("=");
                if (iIndex > 0)
                {
                    string sKey = sLine.Substring(0, iIndex).Trim().ToUpper();
                    string sValue = sLine.Substring(iIndex + 1).Trim();
                    Propertys.Add(sKey, sValue);
                }
            }
        }

        public string GetData(string sKey)
        {
            sKey = sKey.ToUpper();
            if (Propertys.ContainsKey(sKey))
            {
                return Propertys[sKey];
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns 0 both when the key is missing and when its value is not an integer, e.g.
        /// "Status=abc" gives 0.
        /// </summary>
        public int GetInt(string sKey)
        {
            sKey = sKey.ToUpper();
            int ires = 0;
            if (Propertys.ContainsKey(sKey))
            {
                int.TryParse(Propertys[sKey], out ires);
            }
            return ires;
        }

        public long GetLong(string sKey)
        {
            sKey = sKey.ToUpper();
            long lres = 0;
            if (Propertys.ContainsKey(sKey))
            {
                long.TryParse(Propertys[sKey], out lres);
            }
            return lres;
        }

        /// <summary>
        /// Replaces any existing value, so unlike the parsing constructor, repeated keys never
        /// throw.
        /// </summary>
        public void SetData(string sKey, string sData)
        {
            sKey = sKey.ToUpper();
            if (Propertys.ContainsKey(sKey))
            {
                Propertys.Remove(sKey);
            }
            Propertys.Add(sKey, sData);
        }

        /// <summary>
        /// Writes "KEY=value" lines joined by '\n', the same format the parsing constructor reads.
        /// </summary>
        public override string ToString()
        {
            ArrayList list = new ArrayList();
            foreach (string sKey in Propertys.Keys)
            {
                list.Add(sKey + "=" + Propertys[sKey]);
            }
            string[] aLine = (string[])list.ToArray(typeof(string));
            return string.Join("\n", aLine);
        }

        /// <summary>
        /// XORs each UTF-8 byte with a random byte and the key byte, writes each result as two hex
        /// digits, then appends the random byte. "ab" gives 4 hex digits plus 2, so 6 characters.
        /// Because XOR is its own inverse, DecryptString reverses it with the same key.
        /// </summary>
        public static string EncryptString(int iKey, string sData)
        {
            if (sData == null) return string.Empty;

            System.Text.UTF8Encoding utf8Encoding = new System.Text.UTF8Encoding();
            byte bkey = (byte)(iKey % 127);
            System.Random rand = new System.Random();
            byte randvalue = (byte)rand.Next(125);

            byte[] apData = utf8Encoding.GetBytes(sData);
            string sresult = string.Empty;
            for (int i = 0; i < apData.Length; ++i)
            {
                apData[i] = (byte)(apData[i] ^ randvalue ^ bkey);
                sresult += Convert.ToString(apData[i], 16).PadLeft(2, '0');
            }
            sresult += Convert.ToString(randvalue, 16).PadLeft(2, '0');
            return sresult;
        }

        public static string DecryptString(int iKey, string sData)
        {
            byte bkey = (byte)(iKey % 127);

            if (sData == null) return string.Empty;
            if (sData.Length < 3) return string.Empty;
            // The last two hex digits hold the random byte, so a 6-character string yields 6/2-1 =
            // 2 data bytes. A pair that is not hex makes int.Parse throw.
            byte[] apData = new byte[sData.Length / 2 - 1];

            string hex = sData.Substring(sData.Length - 2, 2);
            byte randvalue = (byte)(int.Parse(hex, System.Globalization.NumberStyles.AllowHexSpecifier));
            for (int i = 0; i < apData.Length; ++i)
            {
                hex = sData.Substring(i * 2, 2);
                apData[i] = (byte)(int.Parse(hex, System.Globalization.NumberStyles.AllowHexSpecifier));
                apData[i] = (byte)(apData[i] ^ randvalue ^ bkey);
            }

            System.Text.UTF8Encoding utf8Encoding = new System.Text.UTF8Encoding();
            string sresult = utf8Encoding.GetString(apData);
            return sresult;
        }
    }

    /// <summary>
    /// Reads the last accepted version, file name and command, so an unchanged server version can
    /// be served from disk.
    /// </summary>
    public static void Init(string sGameID, string sLanID)
    {
        GameID = sGameID;
        LanID = sLanID;
        PicSavePath = Application.persistentDataPath + "/download/";
        Version = PlayerPrefs.GetInt("Version", 0);
        FileName = PlayerPrefs.GetString("FileName", string.Empty);
        Command = PlayerPrefs.GetString("Command", string.Empty);
    }

    /// <summary>
    /// Runs as a coroutine. If the check request fails, mNewVersion stays -1 and a later call can
    /// try again.
    /// </summary>
    public static IEnumerator DownloadThread()
    {
        // Once a reply has been handled, later calls do nothing, including when the server said
        // there is no message.
        if (mNewVersion != -1)
        {
            yield break;
        }

        Debug.Log("ServerProcess.RunCommand Start ...");
        PropertyList cmd = new PropertyList();
        cmd.SetData("Cmd", "Check");
        cmd.SetData("GameID", GameID);
        cmd.SetData("LanID", LanID);
        string sEncrypt = PropertyList.EncryptString(DecodeKey, cmd.ToString());
        string sUrl = ServerMsgUrl + sEncrypt;
        Debug.Log("URL : " + sUrl);
        WWW hs_post = new WWW(sUrl);
        yield return hs_post;
        if (hs_post.error != null)
        {
            Debug.LogError("WWW Error! " + hs_post.error);
            yield break;
        }
        string sRet = hs_post.text.Trim();
        string sDecrypt = PropertyList.DecryptString(DecodeKey, sRet);
        Debug.Log("URL Decrypt: " + sDecrypt);

        PropertyList Results = new PropertyList(sDecrypt);
        int NewStatus = Results.GetInt("Status");
        // Set before the status check, so a "no message" reply still blocks further checks.
        mNewVersion = Results.GetInt("Version");
        string NewFileName = Results.GetData("FileName");
        string NewCommand = Results.GetData("Command");
        // The file name comes from the server, so the full path is checked against the download
        // folder before any read or write.
        string ImgageFile = PicSavePath + NewFileName;
        if (NewStatus == 0)
        {
            Debug.LogWarning("Message Check : No Message!");
            yield break;
        }

        if (!IsInsideFolder(PicSavePath, ImgageFile))
        {
            Debug.LogError("Message Check : Invalid FileName " + NewFileName);
            yield break;
        }

        // Matching versions use the saved file; a missing file or one that fails to load falls
        // through to a fresh download.
        if (mNewVersion == Version)
        {
            Debug.Log("Read Cache Image  : " + ImgageFile);
            if (File.Exists(ImgageFile))
            {
                byte[] bytes = System.IO.File.ReadAllBytes(ImgageFile);
                MsgTexture = new Texture2D(1, 1);
                // A cache that does not load is downloaded again below.
                if (MsgTexture.LoadImage(bytes))
                {
                    IsFinish = true;
                    yield break;
                }
            }
        }
        string url = ServerPicUrl + NewFileName;
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.LogError("WWW Error! " + www.error);
            // Not finished, so a later call checks again.
            mNewVersion = -1;
            yield break;
        }
        if (!Directory.Exists(PicSavePath))
        {
            Directory.CreateDirectory(PicSavePath);
        }
        // The downloaded image is re-encoded as PNG before saving, whatever format the server
        // sent.
        MsgTexture = www.texture;
        byte[] pngData = MsgTexture.EncodeToPNG();
        File.WriteAllBytes(ImgageFile, pngData);
        // The new values are committed in memory, then persisted, so the next session can reuse
        // the cache.
        Version = mNewVersion;
        FileName = NewFileName;
        Command = NewCommand;
        if (MsgTexture != null)
        {
            IsFinish = true;
        }

        PlayerPrefs.SetInt("Version", mNewVersion);
        PlayerPrefs.SetString("FileName", NewFileName);
        PlayerPrefs.SetString("Command", NewCommand);
        Debug.Log("Message Version  : " + mNewVersion);
        Debug.Log("Message FileName  : " + FileName);
        Debug.Log("Message Command  : " + Command);
    }

    /// <summary>
    /// Resolves both paths and requires the file's full path to start with the folder's path. A
    /// separator is added to the folder first, so "/a/download" does not accept "/a/download2/x". A
    /// name like "../x.png" resolves outside the folder and returns false, as does any path that
    /// makes GetFullPath throw.
    /// </summary>
    private static bool IsInsideFolder(string sFolder, string sFile)
    {
        try
        {
            string sBase = Path.GetFullPath(string.IsNullOrEmpty(sFolder) ? "." : sFolder);
            if (!sBase.EndsWith(Path.DirectorySeparatorChar.ToString()) && !sBase.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                sBase += Path.DirectorySeparatorChar;
            }
            string sFull = Path.GetFullPath(sFile);
            return sFull.StartsWith(sBase, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }
}
