/*
 * Provides the game server as a CalbeviaNetServer, taken from CalbeviaTcpServerAgent.Instance
 * under a fixed object name.
 */
using UnityEngine;
using BraroDor;


public class CalbeviaGameGlobal
{
	public const string DYGGAMESERVEROBJNAME = "CalbeviaGameServerAgentObject";
	public static CalbeviaNetServer CreateGameServer()
	{ 
		return CalbeviaTcpServerAgent.Instance(DYGGAMESERVEROBJNAME);
	}
}
