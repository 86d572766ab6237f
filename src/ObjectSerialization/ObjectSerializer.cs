/*
 * Turns an object graph into a flat byte sequence by reflection. WriteObject writes a one-byte
 * null flag, then either the value itself for a supported primitive or each public instance field
 * in the order GetFields returns them. Enums, arrays, generic lists, primitives and nested objects
 * are each sent to their own writer. Arrays and lists write a four-byte count, or -1 for null,
 * before their elements, and non-primitive elements recurse back into WriteObject, so every nested
 * object carries its own flag.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using BinaryWriting;

namespace ObjectSerialization
{
    /// <summary>
    /// 二进制写入类
    /// </summary>
    class ObjectSerializer : BinaryFieldWriter
    {
        public ObjectSerializer(Stream inputStream) : base(inputStream)
        {
            // The supported-type list is static, so the first serializer built fills it and later
            // ones share it.
            if (SupportedTypeNames == null) InitSupportedTypes();
        }


        /// <summary>
        /// 入口-把数据持久化到文件
        /// </summary>
        /// <param name="data"></param>
        public void WriteObject(Object data)
        {
            var notNull = BitConverter.GetBytes(data != null);
            baseStream.Write(notNull, 0, notNull.Length);
            if (data == null)
            {
                return;
            }

            Type type = data.GetType();

            if (IsPrimitiveType(type.FullName))
            {
                WritePrimitive(data, type.FullName);
            }
            else
            {
                // GetFields without binding flags returns public fields only, so private state is
                // not written. Fields carry no names or tags, so the layout rests entirely on
                // field order and type.
                foreach (var tempField in data.GetType().GetFields())
                {
	                if (tempField.IsNotSerialized || tempField.IsStatic)
		                continue;

	  
	                var tempType = tempField.FieldType;
					  
					string tempFieldFullName = tempType.FullName;
                    if (tempType.IsEnum)
                    {
	                    // Unboxing to int works only for enums whose underlying type is int; any
	                    // other underlying type throws InvalidCastException.
	                    var tempData = BitConverter.GetBytes((int)tempField.GetValue(data));
	                    baseStream.Write(tempData, 0, tempData.Length);
                    }
                    else if (tempType.IsArray&&tempType.ToString() != "System.String")
                    {
	                    WriteArray(data, tempField);
                    }
                    else if (tempFieldFullName.Contains("System.Collections.Generic.List`1"))
                    {
	                    WriteList(data, tempField, tempType);
                    }
                    else
                    {
	                    // A primitive field is written with no null flag, while an object field
	                    // goes through WriteObject and gets one.
	                    if (IsPrimitiveType(tempFieldFullName))
		                    WritePrimitive(tempField.GetValue(data), tempFieldFullName);
	                    else
		                    WriteObject(tempField.GetValue(data));
                    }
                }
            }
        }

        /// <summary>
        /// Maps a full type name to its fixed-width or length-prefixed writer. Any name outside the
        /// six supported ones throws.
        /// </summary>
        private void WritePrimitive(Object temp, String name)
        {
            switch (name)
            {
                case "System.Boolean":
                    WriteBool((bool)temp);
                    break;
                case "System.Int32":
                    WriteInt((int)temp);
                    break;
                case "System.Int64":
                    WriteLong((long)temp);
                    break;
                case "System.Single":
                    WriteFloat((float)temp);
                    break;
                case "System.String":
                    WriteString((String)temp);
                    break;
                case "System.Byte":
                    WriteByte((byte)temp);
                    break;
                default:
                    throw new Exception("不支持的数据格式！");
            }
        }

        private void WriteList(Object data, FieldInfo item, Type type)
        {
            var temp = item.GetValue(data);
            var tempData = temp as IList;
            if (tempData != null)
                buffer = BitConverter.GetBytes(tempData.Count);
            else
                buffer = BitConverter.GetBytes(-1);
            baseStream.Write(buffer, 0, buffer.Length);

            //array的长度如果为-1则表示它为null
            if (tempData == null) return;
            var tempCount = tempData.Count;
            for (var i = 0; i < tempCount; i++)
            {
                // Each element's runtime type picks its writer, so elements must be non-null; a
                // null element throws at GetType.
                var tempName = tempData[i].GetType().FullName;
                if (IsPrimitiveType(tempName))
                {
                    WritePrimitive(tempData[i], tempName);
                }
                else
                {
                    WriteObject(tempData[i]);
                }
            }
        }


        private void WriteArray(Object data, FieldInfo item)
        {
            var temp = item.GetValue(data);
            var tempData = temp as IList;
            if (tempData != null)
                buffer = BitConverter.GetBytes(tempData.Count);
            else
                buffer = BitConverter.GetBytes(-1);
            baseStream.Write(buffer, 0, buffer.Length);
            //array的长度如果为-1则表示它为null
            if (tempData == null) return;
            var tempCount = tempData.Count;
            // The element type name comes from dropping the trailing two characters of the array
            // type name. For example, System.Int32[] gives System.Int32, and each element is then
            // written as a four-byte int.
            var typename = tempData.GetType().ToString().Substring(0,
	            tempData.GetType().ToString().Length - 2);
            for (var i = 0; i < tempCount; i++)
            {
                if (IsPrimitiveType(typename))
                {
                    WritePrimitive(tempData[i], typename);
                }
                else
                {
                    WriteObject(tempData[i]);
                }
            }
        }
    }
}
