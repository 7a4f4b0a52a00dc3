/*
 * Holds an RPC addressed by three strings (attach, target, method) plus variant arguments. It
 * converts the RPC to and from CalbeviaNetByteBuffer bytes in a fixed order: three ASCII strings,
 * a one-byte argument count, then each argument written by the variant itself.
 */
using System.Net.Sockets;
using System.Collections.Generic;
using LitJson;

namespace BraroDor
{
	public class CalbeviaNetMessage
	{
		public CalbeviaNetMessage ()
		{
		}

		public string attach;
		public string target;
		public string method;

		public CalbeviaVariant[] args;

		public void SetTarget(string attach, string target, string method, params CalbeviaVariant[] args)
		{
			this.attach = attach;
			this.target = target;
			this.method = method;
			this.args = args;
		}

		public CalbeviaNetByteBuffer BuildMessage()
		{
			CalbeviaNetByteBuffer buffer = new CalbeviaNetByteBuffer();
			buffer.PushAString(attach);
			buffer.PushAString(target);
			buffer.PushAString(method);
			// The count is stored in a single byte, so the value written ranges from 0 to 255.
			buffer.Push((byte)args.Length);
			foreach (var a in args)
			{
				a.Write(buffer);
			}
			return buffer;
		}

		public bool ParseMessage(List<byte> bytes)
		{
			try
			{
				CalbeviaNetByteBuffer buffer = new CalbeviaNetByteBuffer(bytes);
				attach = buffer.ToAString();
				target = buffer.ToAString();
				method = buffer.ToAString();
				int count = buffer.ToByte();
				// With a count of zero, args keeps its earlier value, which is null for a new
				// message.
				if (count > 0)
				{
					args = new CalbeviaVariant[count];
					for (int i = 0; i < count; ++i)
					{
						args[i] = new CalbeviaVariant();
						args[i].Read(buffer);
					}
				}
				return true;
			}
			catch
			{
			}
			// Any read error, such as truncated bytes, ends up here as false instead of an
			// exception.
			return false;
		}
	}
}
