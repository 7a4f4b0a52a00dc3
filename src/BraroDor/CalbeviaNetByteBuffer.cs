/*
 * Serializes values into a growing byte list, and reads them back in the same order from a fixed
 * array with a moving cursor. The parameterless constructor sets up only writeData, and the list
 * constructor sets up only readData, so Push calls and To calls must match how the buffer was
 * made. Integers go through BitConverter and so use the host's byte order. Byte arrays, nested
 * buffers and strings are written as a four-byte length followed by their bytes.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Collections.Generic;

namespace BraroDor
{
	public class CalbeviaNetByteBuffer
	{
		public CalbeviaNetByteBuffer()
		{
			writeData = new List<byte>();
		}

		public CalbeviaNetByteBuffer(List<byte> buffer)
		{
			// The list is copied into an array, and reading starts at index 0.
			readData = buffer.ToArray();
			readPos = 0;
		}

		private static ASCIIEncoding asciiEncoding = new ASCIIEncoding();
		private static UTF8Encoding utf8Encoding = new UTF8Encoding();

		private List<byte> writeData;
		private byte[] readData;
		private int readPos;

		public List<byte> GetWriteBytes()
		{
			return writeData;
		}

		public int GetUnreadLength()
		{
			return readData.Length - readPos;
		}

		#region Push
		/// <summary>
		/// Only the low byte of the char is kept, which is the one byte that ToChar reads back.
		/// </summary>
		public bool Push(char val)
		{
			writeData.Add((byte)val);
			return true;
		}

		public bool Push(byte val)
		{
			writeData.Add(val);
			return true;
		}

		public bool Push(short val)
		{
			writeData.AddRange(BitConverter.GetBytes(val));
			return true;
		}

		public bool Push(int val)
		{
			writeData.AddRange(BitConverter.GetBytes(val));
			return true;
		}

		public bool Push(long val)
		{
			writeData.AddRange(BitConverter.GetBytes(val));
			return true;
		}

		/// <summary>
		/// The length prefix counts the bytes that follow, so a 3-byte array takes 7 bytes in
		/// total.
		/// </summary>
		public bool Push(byte[] val)
		{
			writeData.AddRange(BitConverter.GetBytes(val.Length));
			writeData.AddRange(val);
			return true;
		}

		/// <summary>
		/// A null or empty buffer writes a length of 0 with no payload, and ToByteBuffer reads that
		/// back as null.
		/// </summary>
		public bool Push(CalbeviaNetByteBuffer buffer)
		{
			int count = 0;
			if (buffer != null)
			{
				count = buffer.GetWriteBytes().Count;
			}

			writeData.AddRange(BitConverter.GetBytes(count));

			if (count > 0)
			{
				writeData.AddRange(buffer.GetWriteBytes());
			}
			return true;
		}

		public bool PushAString(string val)
		{
			byte[] data = asciiEncoding.GetBytes(val);
			writeData.AddRange(BitConverter.GetBytes(data.Length));
			writeData.AddRange(data);
			return true;
		}

		/// <summary>
		/// The prefix counts encoded bytes, not characters: "é" is written as length 2 followed by
		/// two bytes.
		/// </summary>
		public bool PushWString(string val)
		{
			byte[] data = utf8Encoding.GetBytes(val);
			writeData.AddRange(BitConverter.GetBytes(data.Length));
			writeData.AddRange(data);
			return true;
		}
		#endregion

		#region Pop
		public char ToChar()
		{
			char ch = (char)readData[readPos];
			++readPos;
			return ch;
		}

		public byte ToByte()
		{
			byte val = readData[readPos];
			++readPos;
			return val;
		}

		public short ToShort()
		{
			short val = BitConverter.ToInt16(readData, readPos);
			readPos += 2;
			return val;
		}

		public int ToInt()
		{
			int val = BitConverter.ToInt32(readData, readPos);
			readPos += 4;
			return val;
		}

		public long ToLong()
		{
			long val = BitConverter.ToInt64(readData, readPos);
			readPos += 8;
			return val;
		}

		/// <summary>
		/// A length of zero or below returns null, so an empty array written by Push(byte[]) reads
		/// back as null, not as an empty array.
		/// </summary>
		public byte[] ToByteArray()
		{
			int len = BitConverter.ToInt32(readData, readPos);
			readPos += 4;
			if (len > 0)
			{
				byte[] data = new byte[len];
				Array.Copy(readData, readPos, data, 0, len);
				readPos += len;
				return data;
			}

			return null;
		}

		public CalbeviaNetByteBuffer ToByteBuffer()
		{
			int len = BitConverter.ToInt32(readData, readPos);
			readPos += 4;
			if (len > 0)
			{
				byte[] data = new byte[len];
				Array.Copy(readData, readPos, data, 0, len);
				readPos += len;
				return new CalbeviaNetByteBuffer(new List<byte>(data));
			}

			return null;
		}

		/// <summary>
		/// Reading past the end of readData throws. ParseMessage catches that and reports failure.
		/// </summary>
		public string ToAString()
		{
			int len = BitConverter.ToInt32(readData, readPos);
			readPos += 4;
			string val = asciiEncoding.GetString(readData, readPos, len);
			readPos += len;
			return val;
		}

		public string ToWString()
		{
			int len = BitConverter.ToInt32(readData, readPos);
			readPos += 4;
			string val = utf8Encoding.GetString(readData, readPos, len);
			readPos += len;
			return val;
		}
		#endregion
	}
}
