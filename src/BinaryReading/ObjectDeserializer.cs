/*
 * Rebuilds an object from bytes by reflection, reading values in the same sequence the writer
 * produced them. ReadObject reads a presence flag, then either one primitive or each public
 * instance field in GetFields order: enums read an Int32, arrays and List<T> go to ReadList, the
 * scalar types go to ReadPrimitive, and other types recurse. Reads are strictly sequential, so one
 * mismatched field shifts every later value.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using BinaryStreamReaders;

namespace BinaryReading
{
    /// <summary>
    /// 二进制读取类，与ObjectSerializer的格式对应
    /// </summary>
    class ObjectDeserializer : StreamBinaryReader
    {
        public ObjectDeserializer(Stream stream) : base(stream)
        {
            if (SupportedTypeNames == null) InitSupportedTypes();
        }

        /// <summary>
        /// 入口-按模板对象的类型读出数据，空流读出null
        /// </summary>
        public Object ReadObject(Object template)
        {
            return ReadObject(template.GetType());
        }

        private Object ReadObject(Type type)
        {
            // A zero flag byte gives null. A stream already at its end gives null too, because the
            // unread one-byte buffer stays zero. Primitive fields read inside the loop below carry
            // no such flag.
            if (!ReadBoolean()) return null;
            if (IsPrimitiveType(type.FullName)) return ReadPrimitive(type.FullName);

            // Requires a public parameterless constructor.
            Object data = Activator.CreateInstance(type);
            foreach (var tempField in type.GetFields())
            {
                if (tempField.IsNotSerialized || tempField.IsStatic)
                    continue;

                // Example: a class with int a and then string b, saved non-null, is one flag byte,
                // four bytes of a, then b's Int32 length and its bytes.
                var tempType = tempField.FieldType;
                if (tempType.IsEnum)
                    tempField.SetValue(data, Enum.ToObject(tempType, ReadInt32()));
                else if (tempType.IsArray && tempType.ToString() != "System.String")
                    tempField.SetValue(data, ReadList(tempType, tempType.GetElementType()));
                else if (tempType.FullName.Contains("System.Collections.Generic.List`1"))
                    tempField.SetValue(data, ReadList(tempType, tempType.GetGenericArguments()[0]));
                else if (IsPrimitiveType(tempType.FullName))
                    tempField.SetValue(data, ReadPrimitive(tempType.FullName));
                else
                    tempField.SetValue(data, ReadObject(tempType));
            }
            return data;
        }

        private Object ReadPrimitive(String name)
        {
            switch (name)
            {
                case "System.Boolean":
                    return ReadBoolean();
                case "System.Int32":
                    return ReadInt32();
                case "System.Int64":
                    return ReadInt64();
                case "System.Single":
                    return ReadSingle();
                case "System.String":
                    return ReadString();
                case "System.Byte":
                    return ReadByte();
                default:
                    throw new Exception("不支持的数据格式！");
            }
        }

        /// <summary>
        /// 数组与List：长度为-1表示null
        /// </summary>
        private Object ReadList(Type type, Type elementType)
        {
            // A count of 0 gives an empty collection, not null.
            int count = ReadInt32();
            if (count < 0) return null;

            IList list = type.IsArray ? Array.CreateInstance(elementType, count) : (IList)Activator.CreateInstance(type);
            bool primitive = IsPrimitiveType(elementType.FullName);
            for (var i = 0; i < count; i++)
            {
                // Primitive elements are bare values, while object elements each begin with their
                // own presence flag.
                Object item = primitive ? ReadPrimitive(elementType.FullName) : ReadObject(elementType);
                if (type.IsArray) list[i] = item;
                else list.Add(item);
            }
            return list;
        }
    }
}
