/*
 * Pairs a CalbeviaTcpClient with a CalbeviaVariant argument array. Both are set once in the
 * constructor and exposed read-only, without copying or null checks.
 */
using System.Net.Sockets;

namespace BraroDor
{
	public class CalbeviaNetCArgument
	{
		
		private CalbeviaTcpClient _client;
		private CalbeviaVariant[] _arguments;
		
		public CalbeviaNetCArgument(CalbeviaTcpClient c, CalbeviaVariant[] a)
		{
			_client = c;
			_arguments = a;
		}
		
		public CalbeviaTcpClient Client
		{
			get { return _client; }
		}
		
		public CalbeviaVariant[] Arguments
		{
			get { return _arguments; }
		}

	}
}
