/*
 * Reads fixed-width values by filling a fresh byte array of the value's size from the stream and
 * decoding it with BitConverter in the machine's byte order.
 */
using System;
using System.IO;


namespace BinaryStreamReaders
{
	/// <summary>
	/// 二进制读取
	/// </summary>
	internal class StreamBinaryReader:SerializationBase.SerializerBase
	{
		//文件流
		protected Stream BaseStream;
		//临时数组
		protected byte[] ReadBuffer;

		public StreamBinaryReader(Stream stream)
		{
			if (stream == null) throw new Exception("文件流不能为空");

			BaseStream = stream;
		}

		protected bool ReadBoolean()
		{
			ReadBuffer = new byte[1];
			BaseStream.Read(ReadBuffer, 0, 1);
			// Any nonzero byte decodes as true.
			return BitConverter.ToBoolean(ReadBuffer, 0);
		}

		protected int ReadInt32()
		{
			ReadBuffer = new byte[4];
			BaseStream.Read(ReadBuffer, 0, 4);
			return BitConverter.ToInt32(ReadBuffer, 0);
		}

		protected long ReadInt64()
		{
			ReadBuffer = new byte[8];
			BaseStream.Read(ReadBuffer, 0, 8);
			return BitConverter.ToInt64(ReadBuffer, 0);
		}

		protected float ReadSingle()
		{
			ReadBuffer = new byte[4];
			BaseStream.Read(ReadBuffer, 0, 4);
			return BitConverter.ToSingle(ReadBuffer, 0);
		}

		protected string ReadString()
		{
			ReadBuffer = new byte[4];
			BaseStream.Read(ReadBuffer, 0, 4);
			int length = BitConverter.ToInt32(ReadBuffer, 0);

			// The length must not be negative and, on seekable streams, must fit in the remaining
			// bytes: length 5 at position 10 of a 12-byte stream throws. Non-seekable streams such
			// as CryptoStream only get the sign check.
			if (length < 0 || (BaseStream.CanSeek && length > BaseStream.Length - BaseStream.Position))
				throw new Exception("字符串长度无效");

			ReadBuffer = new byte[length];
			BaseStream.Read(ReadBuffer, 0, length);

			return System.Text.Encoding.Default.GetString(ReadBuffer);
		}

		protected byte ReadByte()
		{
			byte[] buffer = new byte[1];
			BaseStream.Read(buffer, 0, 1);
			return buffer[0];
		}

		public void Close()
        {
			ReadBuffer = null;
			// Closes the underlying stream, so it cannot be read again afterwards.
			BaseStream.Close();
			BaseStream.Dispose();
		}
	}
} // 命名空间的结束
