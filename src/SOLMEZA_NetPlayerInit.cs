/*
 * Names a network-instantiated player object and turns its sync script on for remote copies and
 * off for the local owner. An object whose name matches the local user name is registered through
 * InitSelf in Start.
 */
using UnityEngine;

public class SOLMEZA_NetPlayerInit : MonoBehaviour
{

	void OnNetworkInstantiate (NetworkMessageInfo info) {
		Debug.Log("New object instantiated by " + info.sender);
	    // The owner's copy only sends through this script's serialization, while remote copies
	    // turn it on.
	    MonoBehaviour theScript = (MonoBehaviour)GetComponent("SOLMEZA_NetSyncAction");

		if (networkView.isMine) {
			name = SOLMEZA_NetProcess.GetUserName();
			theScript.enabled = false;
		} else {
		    theScript.enabled = true;
		}
	}
	
	public void initPlayer(NetworkPlayer player)
	{
	    // Returns the string "null" when the player cannot be found in the parsed list.
	    name = SOLMEZA_NetProcess.GetNetPlayerName(player);
	}

	// Use this for initialization
	void Start () {
	    if (name == SOLMEZA_NetProcess.GetUserName())
	    {
	        SOLMEZA_NetGameProcess.InitSelf(gameObject);    
	    }
	}
}
