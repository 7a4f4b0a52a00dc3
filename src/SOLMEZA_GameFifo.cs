/*
 * Connects over TCP to the Game Zone and starts a background thread that reads lines into incoming
 * under a lock. The game-thread readers all call Advance. Once per Time.frameCount, Advance passes
 * incoming through Receive into msgQueue and the per-player queues, then pops one entry from each
 * as that frame's message. SwitchGameResult lines skip the queues and go into
 * sSwitchGameResultMessage. StopConnect or a new InitGameFifo replaces client, and the old reader
 * thread sees that and stops.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// 與 Game Zone (啟動遊戲的平台程式) 的連線：每行一個訊息。Game Zone 告知使用者、授權與控制器，
/// 轉送玩家在控制器上的按鍵，並關閉或切換遊戲。連線位址由設定 GAMEZONE_ENDPOINT ("host:port") 指定，
/// 預設為本機 127.0.0.1:7788。
/// 收到的訊息排入佇列，每個畫格取出一個，同一畫格內的呼叫者看到同一個訊息。
/// </summary>
public class SOLMEZA_GameFifo
{
	public static bool EnableFifo = false;
	public static bool DebugMode = false;
	public static int ControlDevice1 = 0;
	public static int ControlDevice2 = 0;
	public static int DeviceStatus1 = 0;
	public static int DeviceStatus2 = 0;
	public static string sSwitchGameResultMessage = string.Empty;
	public static List<string> FiFoLogs = new List<string>();
	/// <summary>
	/// Receive only fills index 1 or 2; SetScene and GetScene accept any index from 0 to 2.
	/// </summary>
	public static SOLMEZA_FifoDevice[] Devices = { new SOLMEZA_FifoDevice(), new SOLMEZA_FifoDevice(), new SOLMEZA_FifoDevice() };

	private const int MAX_LOGS = 20;

	private static TcpClient client = null;
	private static StreamWriter writer = null;
	private static Queue<string> incoming = new Queue<string>();
	private static Queue<string> msgQueue = new Queue<string>();
	/// <summary>
	/// Index 0 is null: only players 1 and 2 have queues, and ClearMsg and Advance touch only those
	/// two.
	/// </summary>
	private static Queue<string>[] playerQueues = { null, new Queue<string>(), new Queue<string>() };
	private static string curMsg = string.Empty;
	private static string[] curPlayerMsg = { string.Empty, string.Empty, string.Empty };
	private static int curFrame = -1;

	public static void InitGameFifo()
	{
		// Closes any earlier connection first, so its reader thread finds tcp != client and stops
		// enqueueing.
		StopConnect();
		ClearMsg();
		string endpoint = Environment.GetEnvironmentVariable("GAMEZONE_ENDPOINT");
		if (string.IsNullOrEmpty(endpoint))
		{
			endpoint = "127.0.0.1:7788";
		}
		// A value without ':' makes hostPort[1] throw inside the try, leaving EnableFifo false.
		string[] hostPort = endpoint.Split(':');
		try
		{
			TcpClient tcp = new TcpClient();
			// Waits at most one second for the connection; on a timeout it throws an IOException,
			// which the catch logs.
			if (!tcp.ConnectAsync(hostPort[0], int.Parse(hostPort[1])).Wait(1000))
			{
				throw new IOException("timeout");
			}
			client = tcp;
			writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false));
			writer.AutoFlush = true;
			StreamReader reader = new StreamReader(tcp.GetStream(), Encoding.UTF8);
			// The thread keeps its own tcp so it can tell later whether it is still the current
			// connection.
			Thread thread = new Thread(() => ReadLoop(tcp, reader));
			thread.IsBackground = true;
			thread.Start();
			EnableFifo = true;
		}
		catch (Exception e)
		{
			AddLog("Game Zone not reached at " + endpoint + ": " + e.GetBaseException().Message);
			EnableFifo = false;
		}
	}

	private static void ReadLoop(TcpClient tcp, StreamReader reader)
	{
		try
		{
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				lock (incoming)
				{
					// Checked under the lock, so once StopConnect or a reconnect has replaced
					// client, no further lines from this old socket are queued.
					if (tcp != client)
					{
						break;
					}
					if (line.StartsWith("SwitchGameResult\t"))
					{
						// Read directly by DYMsgManager, which waits for it.
						sSwitchGameResultMessage = line.Substring(17);
						// The prefix "SwitchGameResult\t" is 17 characters long, so
						// "SwitchGameResult\t0" stores "0".
						continue;
					}
					incoming.Enqueue(line);
				}
			}
		}
		catch (Exception)
		{
		}
		// Only the current connection clears EnableFifo; a replaced one leaves the new
		// connection's state alone.
		if (tcp == client)
		{
			EnableFifo = false;
		}
	}

	public static void StopConnect()
	{
		if (client != null)
		{
			client.Close();
			client = null;
			writer = null;
		}
		EnableFifo = false;
	}

	public static void SendMsg(string msg)
	{
		AddLog("Send: " + msg);
		if (writer == null)
		{
			return;
		}
		try
		{
			// Newlines become spaces because each line is one message.
			writer.WriteLine(msg.Replace("\n", " "));
		}
		catch (Exception)
		{
			// A failed write drops the connection and sets EnableFifo to false.
			StopConnect();
		}
	}

	/// <summary>
	/// 這一個畫格的訊息，沒有時為 string.Empty。useKeyBoard 時，鍵盤按鍵優先，轉成選單使用的 "Key:" 字串。
	/// </summary>
	public static string GetMsg(bool useKeyBoard)
	{
		Advance();
		return KeyOr(useKeyBoard, curMsg);
	}

	public static string GetMsg1P(bool useKeyBoard)
	{
		Advance();
		return KeyOr(useKeyBoard, curPlayerMsg[1]);
	}

	public static string GetMsg2P(bool useKeyBoard)
	{
		Advance();
		return curPlayerMsg[2];
	}

	public static string GetAllFifoMsg()
	{
		Advance();
		return curMsg;
	}

	public static void ClearMsg()
	{
		lock (incoming)
		{
			incoming.Clear();
		}
		msgQueue.Clear();
		playerQueues[1].Clear();
		playerQueues[2].Clear();
		curMsg = string.Empty;
		curPlayerMsg[1] = string.Empty;
		curPlayerMsg[2] = string.Empty;
	}

	public static bool DetectEnter()
	{
		Advance();
		// Every player line is also in msgQueue, so "1P_Key:Enter" counts here as well.
		return Input.GetKeyDown(KeyCode.Return) || curMsg.IndexOf("Key:Enter") >= 0;
	}

	public static string GetFifoStatus()
	{
		return EnableFifo ? "Connected" : "Disconnected";
	}

	public static void SetScene(int playID, int scene)
	{
		Devices[playID].FifoScene = scene;
		SendMsg("SetScene\t" + playID + "\t" + scene);
	}

	public static int GetScene(int playID)
	{
		return Devices[playID].FifoScene;
	}

	/// <summary>
	/// 向 Game Zone 要求玩家的配對字串；收到後 Devices[player].QREncodeTexture 為其 QR 圖。
	/// </summary>
	public static void GetQRString(int player)
	{
		SendMsg("GetQRString\t" + player);
	}

	private static string KeyOr(bool useKeyBoard, string msg)
	{
		string key = useKeyBoard ? GetKeyMsg() : string.Empty;
		return key != string.Empty ? key : msg;
	}

	private static string GetKeyMsg()
	{
		if (Input.GetKeyDown(KeyCode.LeftArrow)) return "Key:Left";
		if (Input.GetKeyDown(KeyCode.RightArrow)) return "Key:Right";
		if (Input.GetKeyDown(KeyCode.UpArrow)) return "Key:Up";
		if (Input.GetKeyDown(KeyCode.DownArrow)) return "Key:Down";
		if (Input.GetKeyDown(KeyCode.Return)) return "Key:Enter";
		if (Input.GetKeyDown(KeyCode.Escape)) return "Key:Esc";
		if (Input.GetKeyDown(KeyCode.X)) return "Key:X";
		return string.Empty;
	}

	/// <summary>
	/// 每個畫格一次：分類收到的行，再取出這個畫格的訊息。
	/// </summary>
	private static void Advance()
	{
		// Runs once per frame, so every reader in that frame sees the same messages.
		if (curFrame == Time.frameCount)
		{
			return;
		}
		curFrame = Time.frameCount;

		lock (incoming)
		{
			while (incoming.Count > 0)
			{
				Receive(incoming.Dequeue());
			}
		}
		// Only one message per frame: three lines that arrive together are delivered over three
		// frames.
		curMsg = msgQueue.Count > 0 ? msgQueue.Dequeue() : string.Empty;
		for (int i = 1; i <= 2; i++)
		{
			curPlayerMsg[i] = playerQueues[i].Count > 0 ? playerQueues[i].Dequeue() : string.Empty;
		}
	}

	private static void Receive(string line)
	{
		AddLog("Recv: " + line);
		if (line.StartsWith("QRString\t"))
		{
			// The split is limited to 3 parts, so a pairing string may itself contain tabs.
			string[] parts = line.Split(new char[] { '\t' }, 3);
			int player;
			if (parts.Length == 3 && int.TryParse(parts[1], out player) && (player == 1 || player == 2))
			{
				Devices[player].QREncodeTexture = MakeQRTexture(parts[2]);
			}
			return;
		}

		// A prefixed line goes both to its player's queue (with the prefix kept) and to msgQueue.
		// FifoMessage holds the line without the prefix: "1P_DevStat:0" stores "DevStat:0" and
		// sets Disconnected, while "1P_DevStat:1" sets Connected.
		int p = line.StartsWith("1P_") ? 1 : (line.StartsWith("2P_") ? 2 : 0);
		if (p > 0)
		{
			string payload = line.Substring(3);
			Devices[p].FifoMessage = payload;
			if (payload.StartsWith("DevStat:"))
			{
				Devices[p].Status = payload.StartsWith("DevStat:0") ? enumDeviceStatus.Disconnected : enumDeviceStatus.Connected;
			}
			playerQueues[p].Enqueue(line);
		}
		msgQueue.Enqueue(line);
	}

	private static Texture2D MakeQRTexture(string text)
	{
		QRCoder.QRCodeGenerator generator = new QRCoder.QRCodeGenerator();
		QRCoder.QRCodeData data = generator.CreateQrCode(text, QRCoder.QRCodeGenerator.ECCLevel.M);
		// 8 pixels per QR module.
		byte[] png = new QRCoder.PngByteQRCode(data).GetGraphic(8);
		// The 2x2 size is only initial; LoadImage resizes the texture to the PNG.
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(png);
		return texture;
	}

	private static void AddLog(string log)
	{
		FiFoLogs.Add(log);
		// Keeps only the newest 20 entries by dropping the oldest.
		if (FiFoLogs.Count > MAX_LOGS)
		{
			FiFoLogs.RemoveAt(0);
		}
	}
}
