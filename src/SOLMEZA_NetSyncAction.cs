/*
 * Synchronises a load flag, an action index, a toggle and a NetworkPlayer through the network
 * view. The write and read branches serialize the same four fields in the same order, which must
 * stay matched. On the second update received, it names the object through SOLMEZA_NetPlayerInit
 * using the synced player.
 */
using UnityEngine;

public class SOLMEZA_NetSyncAction : MonoBehaviour
{
	
    private bool loadOver;
	private int actionIndex;
	private int syncCount;
	private NetworkPlayer netPlayer;
	
	/// <summary>
	/// Flips on every sendAction, so two sends of the same index still change the synced state.
	/// </summary>
	private bool pingPang = true;

    public bool IsLoadOver()
    {
        return loadOver;
    }
    
    public void setLoadOver(NetworkPlayer player)
    {
        loadOver = true;
        netPlayer = player;
    }

	public void sendAction(int index)
	{
		pingPang = !pingPang;
		actionIndex  = index;
	}

	void OnSerializeNetworkView(BitStream stream, NetworkMessageInfo info){
		if (stream.isWriting) {
			stream.Serialize(ref loadOver);
			stream.Serialize (ref pingPang);
			stream.Serialize (ref actionIndex);
			stream.Serialize(ref netPlayer);
		} else {
            Debug.Log(gameObject.name + " OnSerializeNetworkView");
			stream.Serialize(ref loadOver);
			stream.Serialize (ref pingPang);
			stream.Serialize (ref actionIndex);
			stream.Serialize(ref netPlayer);
			
			// Only the second received update calls initPlayer. Later updates stop counting at 2.
			if (syncCount < 2) {
				syncCount++;
                if (syncCount == 2)
                {
                    SOLMEZA_NetPlayerInit theScript = (SOLMEZA_NetPlayerInit)GetComponent("SOLMEZA_NetPlayerInit");
                    theScript.initPlayer(netPlayer);
                }
			}
		}
	}
    
}
