/*
 * Bundles a session and an argument array into one object, so that Unity SendMessage can pass both
 * to a forwarded RPC handler.
 */
namespace BraroDor
{
	using UnityEngine;

	public class CalbeviaNetSArgument
	{
		public CalbeviaNetSArgument(CalbeviaNetSession s, CalbeviaVariant[] a)
		{
			_session = s;
			_arguments = a;
		}

		#region dyn session interface
		public CalbeviaNetSession Session
		{
			get { return _session; }
		}
		#endregion

		#region getter
		public CalbeviaVariant[] Arguments
		{
			get { return _arguments; }
		}
		#endregion

		CalbeviaNetSession _session;
		CalbeviaVariant[] _arguments;
	}
}
