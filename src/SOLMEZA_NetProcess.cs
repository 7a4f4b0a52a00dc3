/*
 * Holds static networking state shared across scenes, including the account cash, the player table
 * and the per-player lists parsed from it. g_PlayerList maps NetworkPlayer keys to comma-separated
 * records. ParsePlayerList rebuilds the parallel name, seat, character and avatar lists from that
 * table, so the table must be filled before it runs. GetNetPlayerName then finds a player's
 * position in the table's enumeration order and uses it to index g_NameList.
 */
using System;
using System.Collections;
using UnityEngine;

public class SOLMEZA_NetProcess : MonoBehaviour
{
    public static int g_AccountRemainCash = 0;
    public static string g_UserName = "VelnevoBoxer";

    public static int g_SeatIndex = 0;
    public static Hashtable g_PlayerList = new Hashtable();

    public static int g_NonePrefix = 1001;
    public static int g_LobbyPrefix = 1002;
    public static int g_RoomPrefix = 1003;
    public static int g_GamePrefix = 1004;

    public static ArrayList g_NameList = new ArrayList();
    public static ArrayList g_SeatList = new ArrayList();
    public static ArrayList g_CharacterList = new ArrayList();
    public static ArrayList g_AvatarList = new ArrayList();

    public static ArrayList g_Object1List = new ArrayList();
    public static ArrayList g_Object2List = new ArrayList();
    public static ArrayList g_Object3List = new ArrayList();

	void Awake () {
	    Debug.Log(Network.sendRate);
        // Each time this component wakes, the shared player table is emptied.
        g_PlayerList.Clear();
	}
	
	public static string GetUserName() {
        // Adds the first six characters of the local network guid to the base name. Substring
        // throws if the guid is shorter than six characters. Commas are replaced because
        // ParsePlayerList splits records on commas.
        string userName = g_UserName + Network.player.guid.Substring(0,6);
        return userName.Replace(",", ".");
    }

    public static void EnterLobby() {
	    SOLMEZA_LoadingProcess.LoadingStart(true);
	    SOLMEZA_GlobalProcess.ChangeLevel("SOLMEZA_NetLobby");
	}

    public static void EnterWaitRoom()
    {
        SOLMEZA_LoadingProcess.LoadingStart(true);
        SOLMEZA_GlobalProcess.ChangeLevel("SOLMEZA_NetRoom");
    }
	
	public static void ParsePlayerList() {
	    g_NameList.Clear();
	    g_SeatList.Clear();
        g_CharacterList.Clear();
        g_AvatarList.Clear();

        g_Object1List.Clear();
        g_Object2List.Clear();
        g_Object3List.Clear();

        IDictionaryEnumerator myEnumerator = g_PlayerList.GetEnumerator();
        while (myEnumerator.MoveNext())
        {
            // Record fields: 0 is the name, 1 the seat, 4 the character, and 5 to 10 six avatar
            // values; fields 2 and 3 are not read. Records with fewer than 11 fields are logged
            // and skipped.
            String[] strArray = myEnumerator.Value.ToString().Split(","[0]);
            if (strArray.Length < 11)
            {
                SOLMEZA_DebugProcess.AddLog(myEnumerator.Value.ToString());
                continue;
            }
            g_NameList.Add(strArray[0]);
            g_SeatList.Add(strArray[1]);
            
            // game elements
            g_CharacterList.Add(strArray[4]);
            String avatarInfo = string.Empty;
            // For example, avatar fields 10,11,12,13,14,15 are rejoined as "10,11,12,13,14,15,",
            // and the Substring below removes the trailing comma.
            for (int i = 0; i < 6; i++)
            {
                avatarInfo += (strArray[i + 5] + ",");                
            }
            avatarInfo = avatarInfo.Substring(0, avatarInfo.Length - 1);
            
            g_AvatarList.Add(avatarInfo);
            
            // debug info.
            SOLMEZA_DebugProcess.AddLog(myEnumerator.Value.ToString());
        }
	    
	}

    public static int GetNetPlayerIndex(NetworkPlayer player)
    {
        // Starting at -1 and adding 1 per entry gives the zero-based position in the Hashtable's
        // enumeration order, which is the same order ParsePlayerList uses to fill g_NameList.
        int playerIndex = -1;
        bool found = false;
        IDictionaryEnumerator myEnumerator = g_PlayerList.GetEnumerator();
        while (myEnumerator.MoveNext())
        {
            playerIndex++;
            NetworkPlayer key = (NetworkPlayer)myEnumerator.Key;

            if (key == player)
            {
                found = true;
                break;
            }
        }        
        return found ? playerIndex : -1;
    }
    
    public static string GetNetPlayerName(NetworkPlayer player)
    {
        int netPlayerIndex = GetNetPlayerIndex(player);
        
        // Guards against an unknown player and against a table entry with no matching name slot.
        if (netPlayerIndex == -1 || netPlayerIndex >= g_NameList.Count) return "null";

        return g_NameList[netPlayerIndex].ToString();
    }
}
