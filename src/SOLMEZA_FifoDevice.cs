using UnityEngine;

/// <summary>
/// Game Zone 的一個控制器 (1P 或 2P)：最後收到的訊息 (不含 1P_/2P_ 前綴)、連線狀態、場景與配對用的 QR 圖。
/// </summary>
public class SOLMEZA_FifoDevice
{
	public string FifoMessage = string.Empty;
	public enumDeviceStatus Status = enumDeviceStatus.Disconnected;
	public int FifoScene = 0;
	public Texture2D QREncodeTexture = null;
}
