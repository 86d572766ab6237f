/*
 * Holds the static list of six type names that the serializers treat as primitives, and the lookup
 * against it. InitSupportedTypes must fill the list before IsPrimitiveType is called. Matching
 * uses exact full type names, so System.Int16 or nullable types do not count as primitive here.
 */
using System;
using System.Collections.Generic;
using TripleDesStreams;
using UnityEngine;
using Object = System.Object;

namespace SerializationBase
{
    /// <summary>
    /// 二进制序列化方法
    /// </summary>
    class SerializerBase
    {
        /// <summary>
        /// 基础可处理的数据类型的列表
        /// </summary>
        protected static List<String> SupportedTypeNames;

        /// <summary>
        /// 初始换基础可处理的数据类型的列表
        /// </summary>
        protected void InitSupportedTypes()
        {
            SupportedTypeNames = new List<String>();
            SupportedTypeNames.Add("System.Boolean");
            SupportedTypeNames.Add("System.Int32");
            SupportedTypeNames.Add("System.Int64");
            SupportedTypeNames.Add("System.Single");
            SupportedTypeNames.Add("System.String");
            SupportedTypeNames.Add("System.Byte");
        }

        /// <summary>
        /// 是不是基础数据类型
        /// </summary>
        protected bool IsPrimitiveType(String str)
        {
            return SupportedTypeNames.Contains(str);
        }
    }
}
