/*
 * Holds per-session state: a Guid created at construction and readable as a string, plus public
 * auth and ping fields.
 */
using System;
namespace BraroDor
{
	public class CalbeviaNetSession
	{
		private Guid sessionID = Guid.NewGuid();
		public bool isAuth;
		public int pingLastTime;
		
		public CalbeviaNetSession()
		{
			
		}

		public string GetSessionID()
		{
			return sessionID.ToString();
		}
	}
}
