using UnityEngine;

/// <summary>
/// Android 平台：由 Game Zone 啟動遊戲時，連上 Game Zone。
/// </summary>
public class SOLMEZA_PlatformManager : MonoBehaviour
{
	public static bool g_LaunchAiwi = false;

	public void LaunchGameZone()
	{
		SOLMEZA_GameFifo.InitGameFifo();
	}
}
