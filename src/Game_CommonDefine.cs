/*
 * Holds static session settings shared across scenes for networked games: dedicated server and
 * public room flags, user name, player and room info, maximum players, seat index and a player
 * table. Its helpers report role: host is a dedicated server or Unity Network server, and the
 * special client is a client in seat 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game_CommonDefine : MonoBehaviour
{
    public static bool g_DedicatedServer = false;
    public static bool g_PublicRoom = false;
    public static bool g_IsResetLobbyFont = false;
    public static bool g_IsResetRoomFont = false;
    public static Game_ID_Enum g_GameID = Game_ID_Enum.None;

    public static string g_UserName = "VelnevoPlayer";
    public static string g_PlayerInfo = string.Empty;
    public static string g_RoomInfo = string.Empty;

    public static int g_MaxPlayer = 2;

    public static int g_SeatIndex = 0;

    static public Hashtable g_PlayerList = new Hashtable();

    public static string g_LobbyObjName = "CommonLobbyObject";
    public static string g_RoomObjName = "CommonRoomObject";

    /// <summary>
    /// g_DedicatedServer counts as host even when Network.isServer is false.
    /// </summary>
    public static bool IsHost()
    {
        if(g_DedicatedServer)
        {
            return true;
        }
        if (Network.isServer)
        {
            return true;
        }
        return false;
    }

    public static bool IsClient()
    {
        if (Network.isClient)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Seat 0 or a host never counts; only a network client with g_SeatIndex 1 does.
    /// </summary>
    public static bool IsSpecialClient()
    {
        if (Network.isClient && g_SeatIndex == 1)
        {
            return true;
        }

        return false;
    }
}
