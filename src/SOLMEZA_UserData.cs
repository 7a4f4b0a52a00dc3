/*
 * A plain data holder for a user's session, login strings, privileges and remaining cash.
 */
using BraroDor;
using UnityEngine;

public class SOLMEZA_UserData
{
	public CalbeviaNetSession session;
    public string id = string.Empty;
    public string accessToken = string.Empty;
    public string accPrivilege = string.Empty;
    public string gamePrivilege = string.Empty;
    public int userReaminCash;
}
