/*
 * Writes primitive values to a wrapped stream as raw bytes for the serializer subclass: bools and
 * bytes as one byte, ints and floats as four, longs as eight, and strings as a four-byte length
 * followed by their encoded bytes. Multi-byte values come from BitConverter, so their byte order
 * is the machine's. The shared buffer field holds a value's bytes only until the next write
 * replaces it.
 */
using System;
using System.IO;
using System.Text;
using SerializationBase;

namespace BinaryWriting
{
    /// <summary>
    /// 二进制写入共有部分类
    /// </summary>
    class BinaryFieldWriter : SerializerBase
    {
        protected Stream baseStream;
        protected byte[] buffer;
        protected byte[] stringBytes;

        /// <summary>
        /// The constructor rejects a null stream up front, so every later write can use baseStream
        /// without a check.
        /// </summary>
        public BinaryFieldWriter(Stream inputStream)
        {
            if (inputStream == null) throw new Exception("文件流不能为空");
            baseStream = inputStream;
        }


        protected void WriteBool(bool data)
        {
            buffer = BitConverter.GetBytes(data);
            baseStream.Write(buffer, 0, 1);
        }

        protected void WriteInt(int data)
        {
            buffer = BitConverter.GetBytes(data);
            baseStream.Write(buffer, 0, buffer.Length);
        }

        protected void WriteLong(long data)
        {
            buffer = BitConverter.GetBytes(data);
            baseStream.Write(buffer, 0, 8);
        }

        protected void WriteFloat(float data)
        {
            buffer = BitConverter.GetBytes(data);
            baseStream.Write(buffer, 0, buffer.Length);
        }


        protected void WriteString(String data)
        {
            // A null string writes length 0 and no bytes, which is the same output as an empty
            // string. stringBytes is refreshed only when data is non-null, and the byte count
            // follows whatever Encoding.Default gives on the running platform.
            buffer = BitConverter.GetBytes(data == null ? 0 : (stringBytes = Encoding.Default.GetBytes(data)).Length);
            baseStream.Write(buffer, 0, buffer.Length);
            if (data == null) return;
            baseStream.Write(stringBytes, 0, stringBytes.Length);
        }


        public void WriteByte(byte b)
        {
            byte[] temp = new byte[1];
            temp[0] = b;
            baseStream.Write(temp, 0, 1);
        }

        public void CloseStream()
        {
            buffer = null;
            baseStream.Close();
            baseStream.Dispose();
        }
    }
}
