using UnityEngine;

/// <summary>
/// 上傳成績用的使用者資訊，由 Game Zone 的 "UserInfo:" 訊息取得。
/// </summary>
public class SOLMEZA_UploadScore
{
	public static string g_UserInfo = string.Empty;

	public static void SetUserInfo(string info)
	{
		g_UserInfo = info;
	}
}
